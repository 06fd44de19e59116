/*
 * The editor's tag input panel: the tags that can be typed into a note, the values of the chosen
 * tag and its description; InputTag writes the chosen tag with its value into the editor whose
 * context number is the command parameter (as the editor's context menu does).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Behavior;
using Cydevex.RealNarrators.Tags;
using Unity;

namespace Cydevex.RealNarrators.ViewModels.Main
{
    internal class EditTagInputViewModel : IDisposable
    {
        private readonly CompositeDisposable d = new CompositeDisposable();

        [InjectionConstructor]
        public EditTagInputViewModel(TagList tagList) : this(tagList.GetInputTags().ToList())
        {
        }

        public EditTagInputViewModel() : this(new List<IVoiceTag>())
        {
        }

        private EditTagInputViewModel(IList<IVoiceTag> tags)
        {
            Tags = tags;
            SelectedTag = new ReactiveProperty<IVoiceTag>(tags.FirstOrDefault()).AddTo(d);
            TagValues = SelectedTag.Select(x => x?.Values ?? new VoiceTagValue[0]).ToReadOnlyReactiveProperty().AddTo(d);
            SelectedTagValue = TagValues.Select(x => x.FirstOrDefault()).ToReactiveProperty().AddTo(d);
            Description = SelectedTag.Select(x => x?.Description).ToReadOnlyReactiveProperty().AddTo(d);
            InputTag = SelectedTagValue.Select(x => x != null).ToReactiveCommand<object>()
                .WithSubscribe(context => EditMessageService.Raise(SelectedTag.Value, SelectedTagValue.Value, context as int? ?? 0, InputMethod.Replace))
                .AddTo(d);
        }

        public IList<IVoiceTag> Tags { get; }
        public ReactiveProperty<IVoiceTag> SelectedTag { get; }
        public ReadOnlyReactiveProperty<IReadOnlyList<VoiceTagValue>> TagValues { get; }
        public ReactiveProperty<VoiceTagValue> SelectedTagValue { get; }
        public ReadOnlyReactiveProperty<string> Description { get; }
        public ReactiveCommand<object> InputTag { get; }

        public void Dispose() => d.Dispose();
    }
}

/*
 * Bridges an AvalonEdit TextDocument and NoteEditService in both directions. Each text change in
 * the current document is pushed to SetCurrentText, and changes of the undo stack's IsOriginalFile
 * flag are pushed, inverted, to SetModified. In the other direction, each OriginalSlideText value
 * is moved onto the dispatcher thread and written into the document, which in turn fires the text
 * and flag handlers. All subscriptions live in one CompositeDisposable released by Dispose.
 */
using System;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ICSharpCode.AvalonEdit.Document;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Cydevex.RealNarrators.Edit;

namespace Cydevex.RealNarrators.ViewModels.Main
{
    internal sealed class EditViewShareDocumentHolder : System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        private readonly NoteEditService _noteEditService;
        private readonly ReactiveProperty<TextDocument> _document;
        private readonly DispatcherScheduler _scheduler;

        public EditViewShareDocumentHolder(NoteEditService noteEditService)
        {
            _noteEditService = noteEditService;
            _document = new ReactiveProperty<TextDocument>(new TextDocument()).AddTo(d);
            // Switch keeps only the latest document's TextChanged subscription, so if the
            // property's value were replaced, events from the old document would stop arriving.
            _document.Select(td =>
                {
                    return Observable.FromEventPattern(h => td.TextChanged += h, h => td.TextChanged -= h);
                })
                .Switch()
                .Subscribe(OnDocumentTextChanged)
                .AddTo(d);
            // The inner Switch follows whichever UndoStack the document currently holds and the
            // outer one follows the current document; ObserveProperty by default also emits the
            // current IsOriginalFile value on subscribe, so the service learns the initial state.
            _document.Select(x => x.ObserveProperty(td => td.UndoStack).Select(stack => stack.ObserveProperty(s => s.IsOriginalFile)).Switch())
                .Switch()
                .Subscribe(OnIsModifiedChanged)
                .AddTo(d);
            // Captures the dispatcher of the thread running the constructor; resets are marshalled
            // onto it because the TextDocument is written from there.
            _scheduler = DispatcherScheduler.Current;
            _noteEditService.OriginalSlideText
                .ObserveOn(_scheduler)
                .Subscribe(OnResetText)
                .AddTo(d);
        }

        private readonly NLog.ILogger _logger = NLog.LogManager.GetCurrentClassLogger();
        private readonly CompositeDisposable d = new CompositeDisposable();

        public IReadOnlyReactiveProperty<TextDocument> Document => _document;

        public void Dispose()
        {
            d?.Dispose();
        }

        ///<summary>テキストが変更されたときに呼ばれます。</summary>
        private void OnDocumentTextChanged(System.Reactive.EventPattern<object> obj)
        {
            if (obj.Sender is TextDocument document)
            {
                _noteEditService.SetCurrentText(document.Text);
            }
        }

        /// <summary>ドキュメントが編集されて保存されていないときと編集前に戻って保存されている状態で変更されます。</summary>
        private void OnIsModifiedChanged(bool isOriginal)
        {
            bool isModified = !isOriginal;
            _noteEditService.SetModified(isModified);
        }

        private void OnResetText(NoteEditService.ResetText resetText)
        {
            TextDocument document = Document.Value;
            if (resetText.Text != null)
            {
                document.Text = resetText.Text;
                // Undo history is dropped only when the slide changed, so a reset within the same
                // slide stays undoable.
                if (resetText.SlideChanged)
                {
                    document.UndoStack.ClearAll();
                }
                document.UndoStack.MarkAsOriginalFile();
            }
            else
            {
                if (resetText.SlideChanged)
                {
                    document.Text = string.Empty;
                    document.UndoStack.ClearAll();
                }
                // Clears the marker so IsOriginalFile is false and the text counts as modified,
                // even after the slide changed and the text was emptied.
                document.UndoStack.DiscardOriginalFileMarker();
            }
        }

        //INotifyPropertyChenged

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}

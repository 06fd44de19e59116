using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Runtime.CompilerServices;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Reactive.Bindings.Helpers;
using Cydevex.RealNarrators.Behavior;
using Cydevex.RealNarrators.Voices.Hitachi.Sign;
using Unity; // InjectionConstructorAttribute

namespace Cydevex.RealNarrators.ViewModels
{
    internal class HitachiSignViewModel : INotifyPropertyChanged
    {
        private readonly CompositeDisposable d = new CompositeDisposable();

        [InjectionConstructor]
        public HitachiSignViewModel(HitachiSign signs)
        {
            Sign = signs;

            NotRead = Sign.Signs.ToFilteredReadOnlyObservableCollection(x => x.Read == false);
            Read = Sign.Signs.ToFilteredReadOnlyObservableCollection(x => x.Read);

            SignGroupes = SignGroupeExtension.GetList();
            SelectedSignGroupe = new ReactiveProperty<NamedSignGroupe>(SignGroupes[0]);
            SelectedSignGroupe.Subscribe(OnNext);

            SetRead = new ReactiveCommand<IList>();
            SetRead.Subscribe(x => OnSetRead(x));

            SetNotRead = new ReactiveCommand<IList>();
            SetNotRead.Subscribe(x => OnSetNotRead(x));

            Reset = new ReactiveCommand().AddTo(d);
            Save = new ReactiveCommand().AddTo(d);
            Close = new ReactiveCommand().AddTo(d);

            Reset.Subscribe(OnReset);
            Save.Subscribe(OnOk).AddTo(d);
            Close.Subscribe(OnCancel).AddTo(d);
        }

        public HitachiSignViewModel()
        {
            Sign = new HitachiSign();

            NotRead = Sign.Signs.ToFilteredReadOnlyObservableCollection(x => x.Read == false);
            Read = Sign.Signs.ToFilteredReadOnlyObservableCollection(x => x.Read);

            SignGroupes = SignGroupeExtension.GetList();
            SelectedSignGroupe = new ReactiveProperty<NamedSignGroupe>(SignGroupes[0]);
        }

        public HitachiSign Sign { get; }

        public DialogCloseRequester DialogCloseRequester { get; } = new DialogCloseRequester();

        public System.Collections.Generic.IList<NamedSignGroupe> SignGroupes { get; }

        public ReactiveProperty<NamedSignGroupe> SelectedSignGroupe {get;}

        public IFilteredReadOnlyObservableCollection<SignItem> NotRead { get;}
        public IFilteredReadOnlyObservableCollection<SignItem> Read { get;}

        public ReactiveCommand<IList> SetRead { get; }

        public ReactiveCommand<IList> SetNotRead { get; }

        public ReactiveCommand Reset { get; }

        public ReactiveCommand Save { get; }

        public ReactiveCommand Close { get; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void OnNext(NamedSignGroupe obj)
        {
            if (obj.SignGroupe == SignGroupe.All)
            {
                NotRead.Refresh(x => x.Read == false);
                Read.Refresh(x => x.Read);
            }
            else
            {
                NotRead.Refresh(x => x.Read == false && x.Groupe == obj.SignGroupe);
                Read.Refresh(x => x.Read && x.Groupe == obj.SignGroupe);
            }
        }


        private void OnSetRead(IList x)
        {
            var array = x.OfType<SignItem>().ToArray();
            foreach (var item in array)
            {
                item.Read = true;
            }
        }

        private void OnSetNotRead(IList x)
        {
            var array = x.OfType<SignItem>().ToArray();
            foreach (var item in array)
            {
                item.Read = false;
            }
        }

        private void OnReset()
        {
            Sign.Default();
        }

        private void OnOk()
        {
            DialogCloseRequester.Request(true);
        }

        private void OnCancel()
        {
            DialogCloseRequester.Request(false);
        }
    }
}

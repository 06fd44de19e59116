/*
 * Stand-in for ReactiveProperty's WPF ObserveEveryValueChanged (absent from the served package):
 * reads the selected value once a rendered frame on the subscribing (UI) thread and emits it
 * when it differs from the last one. The first value is emitted at once. The source is held
 * weakly; the sequence completes when it has been collected.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Media;

namespace Reactive.Bindings.ObjectExtensions
{
    public static class ObserveEveryValueChangedExtensions
    {
        public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source, Func<TSource, TProperty> propertySelector)
            where TSource : class
        {
            var reference = new WeakReference<TSource>(source);
            return Observable.Create<TProperty>(observer =>
            {
                if (!reference.TryGetTarget(out var target))
                {
                    observer.OnCompleted();
                    return Disposable.Empty;
                }
                var last = propertySelector(target);
                target = null;
                observer.OnNext(last);
                EventHandler onRendering = null;
                onRendering = (s, e) =>
                {
                    if (!reference.TryGetTarget(out var current))
                    {
                        CompositionTarget.Rendering -= onRendering;
                        observer.OnCompleted();
                        return;
                    }
                    var value = propertySelector(current);
                    if (EqualityComparer<TProperty>.Default.Equals(value, last)) { return; }
                    last = value;
                    observer.OnNext(value);
                };
                CompositionTarget.Rendering += onRendering;
                return Disposable.Create(() => CompositionTarget.Rendering -= onRendering);
            });
        }
    }
}

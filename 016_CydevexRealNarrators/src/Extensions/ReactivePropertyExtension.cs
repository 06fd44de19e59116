/*
 * ToReadOnlyProperty: a value as a ReadOnlyReactiveProperty that holds it and never changes
 * (the view models' design-time and fixed properties).
 */
using System.Reactive.Linq;
using Reactive.Bindings;

namespace Cydevex.RealNarrators.Extensions
{
    public static class ReactivePropertyExtension
    {
        public static ReadOnlyReactiveProperty<T> ToReadOnlyProperty<T>(this T value)
        {
            return new ReadOnlyReactiveProperty<T>(Observable.Never<T>(), value);
        }
    }
}

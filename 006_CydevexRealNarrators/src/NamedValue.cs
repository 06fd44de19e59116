/*
 * A value paired with the display name that a name factory gives it, for binding lists.
 */
using System;

namespace Cydevex.RealNarrators
{
    public class NamedValue<T>
    {
        public NamedValue(T value, Func<T, string> nameFactory)
        {
            Value = value;
            Name  = nameFactory(value);
        }

        public T Value { get; }

        public string Name { get; }

        public override string ToString() => Name;
    }
}

/*
 * Renders an object graph as indented text, one line per value, by walking it with reflection for
 * debug output. Each Dump call makes a fresh instance, so the output buffer, the current depth and
 * the list of visited hash codes are never shared between calls. DumpObject writes a line for the
 * value. For a reference type it then recurses into public instance fields and properties inside
 * braces and, for an enumerable, into each item inside brackets; members and items re-enter
 * DumpObject one level deeper. Recursion stops at depth 8, and a value whose hash code was
 * recorded earlier is printed as a back-reference instead of being expanded again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using NLog;

namespace Cydevex.RealNarrators.PptApp
{
    public class ObjectDumper
    {
        /// <summary>
        /// Uses the compile-time type T, so Dump&lt;object&gt;(x) lists no members of x; pass the
        /// runtime type to the other overload to see them.
        /// </summary>
        public static string Dump<T>(T element, int indentSize = 4)
        {
            ObjectDumper instance = new ObjectDumper(indentSize);
            return instance.DumpElement(element, typeof(T));
        }

        public static string Dump(object element, Type t, int indentSize = 4)
        {
            ObjectDumper instance = new ObjectDumper(indentSize);
            return instance.DumpElement(element, t);
        }

        private readonly int _indentSize;
        private readonly StringBuilder _stringBuilder;
        /// <summary>
        /// Hash codes of reference-type elements whose dump has finished. They are compared by
        /// value, so two distinct objects with equal GetHashCode results count as the same.
        /// </summary>
        private readonly List<int> _hashListOfFoundElements;
        private int _level;
        private readonly ILogger _logger;
        /// <summary>
        /// Depth cap: DumpObject silently skips anything at level 8 or deeper, and DumpItem writes
        /// a marker line instead.
        /// </summary>
        private readonly int _maxNest = 8;

        private ObjectDumper(int indentSize)
        {
            _logger = LogManager.GetCurrentClassLogger();
            _indentSize = indentSize;
            _stringBuilder = new StringBuilder();
            _hashListOfFoundElements = new List<int>();
        }

        private string DumpElement(object element, Type t)
        {
            DumpObject(element, t, "object");
            return this._stringBuilder.ToString();
        }

        /// <summary>
        /// Name is the member name, the item index, or "object" for the root. Value types, strings
        /// and null end the recursion after their single line.
        /// </summary>
        private void DumpObject(object element, Type objectType, string name)
        {
            if (_level >= _maxNest)
            {
                return;
            }

            if (this.AlreadyTouched(element))
            {
                this.Write(objectType.FullName + " " + name + " <-- bidirectional reference found");
                return;
            }

            this.Write(objectType.FullName + " " + name + " = " + this.FormatValue(element));

            if (element is ValueType || element is string || element == null)
                return;

            this.DumpMembers(element, objectType);

            if (typeof(IEnumerable).IsAssignableFrom(objectType))
                this.DumpEnumerable(element, objectType);

            // The hash is recorded only after members and items are written, so a repeat is
            // recognised only once its first dump is complete. A reference back to an object still
            // being dumped is bounded by the depth cap instead.
            this._hashListOfFoundElements.Add(element.GetHashCode());
        }

        private void DumpMembers(object element, Type type)
        {
            // GetMembers also returns methods, constructors and events; DumpMember ignores
            // everything that is not a field or a property.
            var members = type.GetMembers(BindingFlags.Instance | BindingFlags.Public);

            this.Write("{");
            this._level++;

            foreach (var memberInfo in members)
            {
                this.DumpMember(element, memberInfo);
            }

            this._level--;
            this.Write("}");
        }
        private void DumpMember(object ownerElement, MemberInfo memberInfo)
        {
            // The declared field or property type drives the nested dump, not the value's runtime
            // type, so an object-typed member shows no inner members. When a value cannot be read,
            // a GetValueError line is printed and the remaining members continue.
            switch (memberInfo)
            {
                case FieldInfo fieldInfo:
                    if (!GetMemberType(memberInfo, fieldInfo, out Type fieldMemberType))
                    {
                        Write(memberInfo.Name + ": ");
                        break;
                    }
                    if (!GetMemberValue(ownerElement, memberInfo, fieldInfo, out object fieldMemberValue))
                    {
                        Write(fieldMemberType.FullName + " " + memberInfo.Name + " GetValueError");
                        break;
                    }
                    this.DumpObject(fieldMemberValue, fieldMemberType, memberInfo.Name);
                    break;
                case PropertyInfo propertyInfo:
                    if (!GetMemberType(memberInfo, propertyInfo, out Type propMemberType))
                    {
                        Write(memberInfo.Name + ": ");
                        break;
                    }
                    if (!GetMemberValue(ownerElement, memberInfo, propertyInfo, out object propMemberValue))
                    {
                        Write(propMemberType.FullName + " " + memberInfo.Name + " GetValueError");
                        break;
                    }
                    this.DumpObject(propMemberValue, propMemberType, memberInfo.Name);
                    break;
                default:
                    break;
            }
        }

        private bool GetMemberType(MemberInfo memberInfo, FieldInfo fieldInfo, out Type memberType)
        {
            try
            {
                memberType = fieldInfo.FieldType;
                return true;
            }
            catch (Exception e)
            {
                _logger.Debug(e);
                memberType = null;
                return false;
            }
        }

        private bool GetMemberType(MemberInfo memberInfo, PropertyInfo propertyInfo, out Type memberType)
        {
            try
            {
                memberType = propertyInfo.PropertyType;
                return true;
            }
            catch (Exception e)
            {
                _logger.Debug(e);
                memberType = null;
                return false;
            }
        }

        private bool GetMemberValue(object ownerElement, MemberInfo memberInfo, FieldInfo fieldInfo, out object memberValue)
        {
            try
            {
                memberValue = fieldInfo.GetValue(ownerElement);
                return true;
            }
            catch (Exception e)
            {
                _logger.Debug(e);
                memberValue = null;
                return false;
            }
        }

        /// <summary>
        /// Indexed properties such as this[int] need arguments, so they are reported as a failure,
        /// which prints GetValueError. A getter that throws is logged at Debug level and reported
        /// the same way.
        /// </summary>
        private bool GetMemberValue(object ownerElement, MemberInfo memberInfo, PropertyInfo propertyInfo, out object memberValue)
        {
            try
            {
                if (propertyInfo.GetIndexParameters().Length != 0)
                {
                    memberValue = null;
                    return false;
                }
                else
                {
                    memberValue = propertyInfo.GetValue(ownerElement, null);
                    return true;
                }
            }
            catch (Exception e)
            {
                _logger.Debug(e);
                memberValue = null;
                return false;
            }
        }

        private void DumpEnumerable(object enumerable, Type enumerableType)
        {
            if (enumerable == null) return;

            var t = GetEnumerableIndexType(enumerableType);
            Write("[");
            this._level++;

            // Running index, used as each item's printed name: 0, 1, 2 and so on.
            ulong count = 0;
            foreach (object item in (IEnumerable)enumerable)
            {
                this.DumpItem(item, t, count);
                count++;
            }
            this._level--;
            this.Write("]");
        }

        /// <summary>
        /// Picks one type for every item. For a sequence of key-value pairs it gives the pair type;
        /// otherwise it tries, in order, the return type of a public indexer
        /// taking one int, then one taking one string, then any indexer; for List&lt;Foo&gt; that
        /// gives Foo. Without an indexer, or if reflection throws, it falls back to object.
        /// </summary>
        private Type GetEnumerableIndexType(Type type)
        {
            try
            {
                var elementType = type.GetInterfaces().Concat(new[] { type })
                    .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))?.GetGenericArguments()[0];
                if (elementType != null && elementType.IsGenericType && elementType.GetGenericTypeDefinition() == typeof(KeyValuePair<,>))
                {
                    return elementType;
                }
                {
                    Type[] types = new[] { typeof(int) };
                    var indexType = type.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                        .FirstOrDefault(pp => pp.GetIndexParameters().Select(pr => pr.ParameterType).SequenceEqual(types))?.PropertyType;
                    if (indexType != null)
                    {
                        return indexType;
                    }
                }
                {
                    Type[] types = new[] { typeof(string) };
                    var strType = type.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                        .FirstOrDefault(pp => pp.GetIndexParameters().Select(pr => pr.ParameterType).SequenceEqual(types))?.PropertyType;
                    if (strType != null)
                    {
                        return strType;
                    }
                    var varadic = type.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                        .Where(p => p.GetIndexParameters().Length != 0).ToArray()?.FirstOrDefault()?.PropertyType;
                    return varadic ?? typeof(object);
                }
            }
            catch (Exception e)
            {
                _logger.Debug(e);
                return typeof(object);
            }
        }

        private void DumpItem(object item, Type t, ulong count)
        {
            if (_level >= _maxNest)
            {
                Write("MexDepth Skip...");
                return;
            }

            // Object means no useful element type was found, so the item's own runtime type is
            // used to list its members. Null items keep object and print as null.
            if (t == typeof(object) && item != null)
            {
                t = item.GetType();
            }

            DumpObject(item, t, count.ToString());
        }

        /// <summary>
        /// Null is never counted as seen, so every null member prints normally.
        /// </summary>
        private bool AlreadyTouched(object value)
        {
            if (value == null) return false;

            int hash = value.GetHashCode();
            return this._hashListOfFoundElements.Any(x => x == hash);
        }

        private void Write(string value)
        {
            // Example: level 2 with the default indent of 4 prefixes 8 spaces.
            string spaces = new string(' ', this._level * this._indentSize);
            this._stringBuilder.Append(spaces);
            this._stringBuilder.AppendLine(value);
        }

        /// <summary>
        /// Order matters: strings are IEnumerable, so they must match before the IEnumerable case.
        /// A char with code 0 prints as empty. Other reference types get a placeholder because
        /// their content follows as members.
        /// </summary>
        private string FormatValue(object o)
        {
            if (o == null) return "null";
            if (o is DateTime) return ((DateTime)o).ToShortDateString();
            if (o is string) return string.Format("\"{0}\"", o);
            if (o is char && (char)o == 0) return string.Empty;
            if (o is ValueType) return o.ToString();
            if (o is IEnumerable) return "...";
            return "{ }";
        }
    }
}

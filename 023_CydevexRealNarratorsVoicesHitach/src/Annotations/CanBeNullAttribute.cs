using System;
using System.Diagnostics.CodeAnalysis;

namespace Cydevex.RealNarrators.Voices.Hitachi.Annotations
{
    /// <summary>
    /// Indicates that the marked symbol could be <c>null</c>.
    /// <example>
    /// <code>
    /// [CanBeNull] object Test() => null;
    /// 
    /// void UseTest() {
    ///   var p = Test();
    ///   var s = p.ToString(); // Warning: Possible 'System.NullReferenceException'
    /// }
    /// </code>
    /// </example>
    /// </summary>
    [SuppressMessage("Design", "CA1019:Define accessors for attribute arguments")]
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter 
        | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface
        | AttributeTargets.Delegate | AttributeTargets.Class | AttributeTargets.GenericParameter)]
    public sealed class CanBeNullAttribute : Attribute
    { }

    /// <summary>
    /// Indicates that the marked symbol could not be <c>null</c>.
    /// <example>
    /// <code>
    /// [NotNull] object Foo() => null; // Error: Return value of the method marked with NotNullAttribute annotation can not be null
    /// 
    /// void Foo([NotNull] Test p = default) { // Error: Value of the parameter 'p' marked with NotNullAttribute should not be null
    ///   if (p != null) { // Warning: Expression is always true
    ///     var s = p.ToString();
    ///   }
    /// }
    /// </code>
    /// </example>
    /// </summary>
    [SuppressMessage("Design", "CA1019:Define accessors for attribute arguments")]
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter 
        | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface
        | AttributeTargets.Delegate | AttributeTargets.Class | AttributeTargets.GenericParameter)]
    public sealed class NotNullAttribute : Attribute
    { }
}

/*
 * Holds one named document or file property: a name, a category from PropertyType, a string value
 * that can be filled in after construction, and a description looked up from the category.
 */
namespace Cydevex.RealNarrators.PPTX;

public class Property
{
    public Property(string name, PropertyType t, string value) : this(name, t)
    {
        Value = value;
    }

    public Property(string name, PropertyType t)
    {
        Name = name;
        Type = t;
        // The description is looked up once from the type and stored; Type is read-only, so the
        // two cannot drift apart.
        Description = t.GetDescription();
    }

    /// <summary>
    /// Name取得
    /// </summary>
    public string Name { get; }
    /// <summary>
    /// Type取得
    /// </summary>
    public PropertyType Type { get; }
    /// <summary>
    /// Value取得または設定
    /// </summary>
    public string Value { get; set; }
    /// <summary>
    /// Description取得
    /// </summary>
    public string Description { get; }

    public override string ToString() => $"{nameof(Name)}: {Name}, {nameof(Type)}: {Type}, {nameof(Value)}: {Value}, {nameof(Description)}: {Description}";
}

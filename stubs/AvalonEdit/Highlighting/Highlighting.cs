/*
 * Stand-in for AvalonEdit's highlighting types (the library is not served here): the definition,
 * rule set, rule, colour and brush that 016 builds. The stand-in editor keeps a definition but
 * does not colour text with it.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Media;

namespace ICSharpCode.AvalonEdit.Highlighting
{
    public interface IHighlightingDefinition
    {
        string Name { get; }

        HighlightingRuleSet MainRuleSet { get; }

        IEnumerable<HighlightingColor> NamedHighlightingColors { get; }

        IDictionary<string, string> Properties { get; }

        HighlightingColor GetNamedColor(string name);

        HighlightingRuleSet GetNamedRuleSet(string name);
    }

    public class HighlightingRuleSet
    {
        public string Name { get; set; }

        public IList<HighlightingRule> Rules { get; } = new List<HighlightingRule>();
    }

    public class HighlightingRule
    {
        public Regex Regex { get; set; }

        public HighlightingColor Color { get; set; }
    }

    public class HighlightingColor
    {
        public string Name { get; set; }

        public HighlightingBrush Foreground { get; set; }
    }

    public abstract class HighlightingBrush
    {
    }

    public sealed class SimpleHighlightingBrush : HighlightingBrush
    {
        private readonly SolidColorBrush _brush;

        public SimpleHighlightingBrush(Color color)
        {
            _brush = new SolidColorBrush(color);
        }

        public override string ToString() => _brush.ToString();
    }
}

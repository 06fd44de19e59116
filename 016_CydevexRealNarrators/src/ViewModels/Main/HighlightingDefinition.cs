/*
 * Supplies AvalonEdit with a syntax-highlighting definition that colors voice tags in one chosen
 * color. The constructor builds a single named color and a "Main" rule set with one regex rule per
 * tag from the tag list. The editor then resolves colors and rule sets by name through the lookup
 * methods. Rules are built once at construction, so tags added to the list afterwards are not
 * highlighted.
 */
using ICSharpCode.AvalonEdit.Highlighting;
using Cydevex.RealNarrators.Tags;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace Cydevex.RealNarrators.ViewModels.Main
{
    internal class HighlightingDefinition : IHighlightingDefinition
    {
        public static readonly string StaticName = "RN3";

        private readonly TagList _tagList;
        private readonly List<HighlightingColor> _namedHighlightingColors;
        /// <summary>
        /// Stays empty, since nothing in this class adds properties.
        /// </summary>
        private readonly Dictionary<string, string> _properties = new Dictionary<string, string>();

        public HighlightingDefinition(TagList tagList, Color color)
        {
            _tagList = tagList;
            var highlightingColor = new HighlightingColor
            {
                Name = "Tag",
                Foreground = new SimpleHighlightingBrush(color)
            };
            _namedHighlightingColors = new List<HighlightingColor>
            {
                highlightingColor
            };
            MainRuleSet = new HighlightingRuleSet { Name = "Main" };
            // Each tag adds one rule sharing the same color object, so every tag match renders
            // identically, and rule order follows All().
            foreach (IVoiceTag tag in tagList.All())
            {
                MainRuleSet.Rules.Add(new HighlightingRule
                {
                    Regex = tag.HighlightRegex,
                    Color = highlightingColor,
                });
            }
        }

        public string Name => StaticName;

        public HighlightingRuleSet MainRuleSet { get; }

        public IEnumerable<HighlightingColor> NamedHighlightingColors => _namedHighlightingColors;

        public IDictionary<string, string> Properties => _properties;

        /// <summary>
        /// Returns null for any name other than "Tag", the only color registered.
        /// </summary>
        public HighlightingColor GetNamedColor(string name) => _namedHighlightingColors.FirstOrDefault(c => c.Name == name);

        public HighlightingRuleSet GetNamedRuleSet(string name)
        {
            // Only "Main" resolves, and any other rule-set name yields null.
            if (MainRuleSet.Name == name)
            {
                return MainRuleSet;
            }

            return null;
        }
    }
}

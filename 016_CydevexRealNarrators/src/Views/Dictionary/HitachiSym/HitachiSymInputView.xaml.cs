/*
 * Provides a picker that raises SymInput with the text of the button the user clicks. SymbolList
 * is a static jagged array in which each row holds five slots, with null marking an empty slot.
 * _Button_OnClick reads the clicked button's DataContext as a string and forwards it through
 * OnSymInput, and the table itself is exposed as a static property.
 */
using System;
using System.Windows;
using System.Windows.Controls;

// ReSharper disable InconsistentNaming

namespace Cydevex.RealNarrators.Views.Dictionary.HitachiSym
{
    /// <summary>
    /// HitachiSymInputView.xaml の相互作用ロジック
    /// </summary>
    public partial class HitachiSymInputView
    {
        public HitachiSymInputView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Carries the picked string itself as the event argument; subscribers receive nothing for
        /// clicks that are ignored.
        /// </summary>
        public event EventHandler<string> SymInput;

        /// <summary>
        /// 独自文字入力リスト
        /// </summary>
        public static string[][] SymbolList { get; } =
        {
            new[] { "|", "/", "'", ".", "?" },
            new[] { "ｰ", "ｯ", "ﾝ", null, null },
            new[] { "ｱ", "ｲ", "ｳ", "ｴ", "ｵ" },
            new[] { "ｶ", "ｷ", "ｸ", "ｹ", "ｺ" },
            new[] { null, "ｷ>", "ｸ>", null, null },
            new[] { "ｶﾞ", "ｷﾞ", "ｸﾞ", "ｹﾞ", "ｺﾞ" },
            new[] { "ｶﾟ", "ｷﾟ", "ｸﾟ", "ｹﾟ", "ｺﾟ" },
            new[] { "ｻ", "ｼ", "ｽ", "ｾ", "ｿ" },
            new[] { null, "ｼ>", "ｽ>", null, null },
            new[] { "ｻﾞ", "ｼﾞ", "ｽﾞ", "ｾﾞ", "ｿﾞ" },
            new[] { "ﾀ", "ﾁ", "ﾂ", "ﾃ", "ﾄ" },
            new[] { null, "ﾁ>", "ﾂ>", null, null },
            new[] { "ﾀﾞ", "ﾁﾞ", "ﾂﾞ", "ﾃﾞ", "ﾄﾞ" },
            new[] { "ﾅ", "ﾆ", "ﾇ", "ﾈ", "ﾉ" },
            new[] { "ﾊ", "ﾋ", "ﾌ", "ﾍ", "ﾎ" },
            new[] { null, "ﾋ>", "ﾌ>", null, null },
            new[] { "ﾊﾞ", "ﾋﾞ", "ﾌﾞ", "ﾍﾞ", "ﾎﾞ" },
            new[] { "ﾊﾟ", "ﾋﾟ", "ﾌﾟ", "ﾍﾟ", "ﾎﾟ" },
            new[] { null, "ﾋﾟ>", "ﾌﾟ>", null, null },
            new[] { "ﾏ", "ﾐ", "ﾑ", "ﾒ", "ﾓ" },
            new[] { "ﾔ", null, "ﾕ", "ｲｪ", "ﾖ" },
            new[] { "ﾗ", "ﾘ", "ﾙ", "ﾚ", "ﾛ" },
            new[] { "ﾜ", null, null, null, "ｦ" },
            new[] { "ｳｧ", "ｳｨ", null, "ｳｪ", "ｳｫ" },
            new[] { "ﾌｧ", "ﾌｨ", "ﾌｭ", "ﾌｪ", "ﾌｫ" },
            new[] { "ｳﾞｧ", "ｳﾞｨ", "ｳﾞ", "ｳﾞｪ", "ｳﾞｫ" },
            new[] { "ｷｬ", null, "ｷｭ", null, "ｷｮ" },
            new[] { "ｷﾞｬ", null, "ｷﾞｭ", null, "ｷﾞｮ" },
            new[] { "ｷﾟｬ", null, "ｷﾟｭ", null, "ｷﾟｮ" },
            new[] { "ｼｬ", null, "ｼｭ", "ｼｪ", "ｼｮ" },
            new[] { null, null, "ｼｭ>", null, null },
            new[] { "ｼﾞｬ", null, "ｼﾞｭ", "ｼﾞｪ", "ｼﾞｮ" },
            new[] { "ﾁｬ", null, "ﾁｭ", "ﾁｪ", "ﾁｮ" },
            new[] { "ﾂｧ", "ﾂｨ", null, "ﾂｪ", "ﾂｫ" },
            new[] { null, "ﾃｨ", "ﾃｭ", null, null },
            new[] { null, "ﾃﾞｨ", "ﾃﾞｭ", null, null },
            new[] { null, null, "ﾄｩ", null, null },
            new[] { null, null, "ﾄﾞｩ", null, null },
            new[] { "ﾆｬ", null, "ﾆｭ", null, "ﾆｮ" },
            new[] { "ﾋｬ", null, "ﾋｭ", "ﾋｪ", "ﾋｮ" },
            new[] { "ﾋﾞｬ", null, "ﾋﾞｭ", null, "ﾋﾞｮ" },
            new[] { "ﾋﾟｬ", null, "ﾋﾟｭ", null, "ﾋﾟｮ" },
            new[] { "ﾐｬ", null, "ﾐｭ", null, "ﾐｮ" },
            new[] { "ﾘｬ", null, "ﾘｭ", null, "ﾘｮ" },
            new[] { "ｸｧ", "ｸｨ", null, "ｸｪ", "ｸｫ" },
            new[] { "ｸﾞｧ", null, null, null, null },
            new[] { null, "ｽｨ", null, null, null },
            new[] { null, "ｽﾞｨ", null, null, null },
        };

        private void _Button_OnClick(object sender, RoutedEventArgs e)
        {
            // Only Button senders are handled; clicks routed from any other element are dropped.
            if (!(sender is Button button)) return;

            // A disabled button yields no input even if the handler is reached.
            if (!button.IsEnabled) return;

            // A DataContext that is not a string becomes null here rather than throwing.
            var s = button.DataContext as string;

            // Null, empty and whitespace-only strings stop here. So if a null SymbolList slot is a
            // button's DataContext, the click raises no event.
            if (string.IsNullOrWhiteSpace(s)) return;

            OnSymInput(s);
        }

        /// <summary>
        /// Being virtual, this method can be overridden by a derived view to change how picked text
        /// is raised.
        /// </summary>
        protected virtual void OnSymInput(string e)
        {
            // The null-conditional call makes a click with no subscribers a no-op.
            SymInput?.Invoke(this, e);
        }
    }
}

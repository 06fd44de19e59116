/*
 * Fills a ComboBox with the members of an enum type set through the EnumType attached property.
 * Each item pairs display text with the enum value. The text comes from EnumDisplayNameAttribute
 * when present, otherwise from the member name. The display and value paths point into that pair,
 * so SelectedValue carries the enum value itself.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Cydevex.RealNarrators.Behavior
{
    internal static class EnumComboBox
    {
        public static readonly DependencyProperty EnumTypeProperty =
            DependencyProperty.RegisterAttached("EnumType", typeof(Type), typeof(EnumComboBox),
                new FrameworkPropertyMetadata(null, EnumTypeChanged));

        public static void SetEnumType(DependencyObject element, Type value)
        {
            element.SetValue(EnumTypeProperty, value);
        }

        public static Type GetEnumType(DependencyObject element)
        {
            return (Type)element.GetValue(EnumTypeProperty);
        }

        private static void EnumTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ComboBox cb && e.NewValue is Type t)
            {
                Init(cb, t);
            }
        }

        private static void Init(ComboBox cb, Type t)
        {
            cb.DisplayMemberPath = "";
            cb.SelectedValuePath = "";
            // ItemsSource is cleared first because Items cannot be edited directly while an
            // ItemsSource is set.
            cb.ItemsSource = null;
            cb.Items.Clear();

            var values = from object value in Enum.GetValues(t)
                        let field = t.GetField(value.ToString())
                        let att = Attribute.GetCustomAttribute(field, typeof(EnumDisplayNameAttribute)) as EnumDisplayNameAttribute
                        select att != null ? Tuple.Create(att.DisplayName, value) : Tuple.Create(value.ToString(), value);

            foreach (var value in values)
                cb.Items.Add(value);

            // Item1 is the tuple's display text and Item2 its enum value.
            cb.DisplayMemberPath = "Item1";
            cb.SelectedValuePath = "Item2";
        }
    }
}

/*
 * Lets XAML route the standard Save command to a view-model ICommand through an attached property.
 * Setting PassThroughTarget on a FrameworkElement adds a CommandBinding for
 * ApplicationCommands.Save whose handlers defer to the given command. As a result, Ctrl+S or any
 * control bound to Save inside that element reaches the command.
 */
using System.Windows;
using System.Windows.Input;

namespace Cydevex.RealNarrators.Behavior
{
    internal class SaveCommandPassThrough
    {
        public static readonly DependencyProperty PassThroughTargetProperty =
            DependencyProperty.RegisterAttached("PassThroughTarget", typeof(ICommand), typeof(SaveCommandPassThrough), new PropertyMetadata(null, PropertyChangedCallback));

        private static readonly DependencyProperty PassThroughBindingProperty =
            DependencyProperty.RegisterAttached("PassThroughBinding", typeof(CommandBinding), typeof(SaveCommandPassThrough), new PropertyMetadata(null));

        public static void SetPassThroughTarget(DependencyObject element, ICommand value)
        {
            element.SetValue(PassThroughTargetProperty, value);
        }

        public static ICommand GetPassThroughTarget(DependencyObject element)
        {
            return (ICommand)element.GetValue(PassThroughTargetProperty);
        }

        private static void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FrameworkElement frameworkElement)
            {
                if (e.NewValue is ICommand command)
                    Add(frameworkElement, command);
                else
                    Remove(frameworkElement);
            }
        }

        private static void Add(FrameworkElement frameworkElement, ICommand command)
        {
            Remove(frameworkElement);
            var commandBinding = new CommandBinding(ApplicationCommands.Save,
                (s, e) =>
                {
                    // CanExecute is checked again at execution time, so a command that has become
                    // unavailable is skipped without error.
                    if (command.CanExecute(e.Parameter))
                    {
                        command.Execute(e.Parameter);
                    }
                },
                (s, e) =>
                {
                    e.CanExecute = command.CanExecute(e.Parameter);
                    // Marking the query handled ends the CanExecute route at this element, so this
                    // element's answer decides whether Save is enabled.
                    e.Handled = true;
                });
            frameworkElement.CommandBindings.Add(commandBinding);
            frameworkElement.SetValue(PassThroughBindingProperty, commandBinding);
        }

        private static void Remove(FrameworkElement frameworkElement)
        {
            if (frameworkElement.GetValue(PassThroughBindingProperty) is CommandBinding commandBinding)
            {
                frameworkElement.CommandBindings.Remove(commandBinding);
                frameworkElement.ClearValue(PassThroughBindingProperty);
            }
        }
    }
}

using System;
using System.Windows.Input;

namespace Cydevex.RealNarrators.ViewModels.Dictionary.HitachiSym
{
    /// <seealso cref="System.Windows.Input.ICommand" />
    public class MoraCommand : ICommand
    {
        readonly Action<MoraViewModel> _execute;

        /// <summary>
        /// Initializes a new instance of the <see cref="MoraCommand"/> class.
        /// </summary>
        /// <param name="execute">The execute.</param>
        public MoraCommand(Action<MoraViewModel> execute)
        {
            _execute = execute;
        }
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter)
        {
            if (parameter is MoraViewModel m)
            {
                _execute(m);
            }
        }
    }
}

/*
 * Command run on a word of a symbolic reading (the word's accent reset); the pattern of
 * MoraCommand, with the word given as the command parameter.
 */
using System;
using System.Windows.Input;

namespace Cydevex.RealNarrators.ViewModels.Dictionary.HitachiSym
{
    public class WordCommand : ICommand
    {
        readonly Action<WordViewModel> _execute;

        public WordCommand(Action<WordViewModel> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter)
        {
            if (parameter is WordViewModel w)
            {
                _execute(w);
            }
        }
    }
}

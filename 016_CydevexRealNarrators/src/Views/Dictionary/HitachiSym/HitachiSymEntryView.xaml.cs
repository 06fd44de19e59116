/*
 * Lets an entry window open a single companion symbol-input window, insert each string it sends
 * into Sym at the caret, and close that companion along with itself.
 */
using System.Windows;

namespace Cydevex.RealNarrators.Views.Dictionary.HitachiSym;

public partial class HitachiSymEntryView : Window
{
    /// <summary>
    /// Null whenever no companion window is open.
    /// </summary>
    private HitachiSymInputView _subView;

    public HitachiSymEntryView()
    {
        this.InitializeComponent();
    }

    private void Button_Click(object sender, RoutedEventArgs e)
    {
        if (this._subView != null)
        {
            // An open, enabled companion is restored and focused rather than opening a second one.
            if (this._subView.IsEnabled)
            {
                this._subView.WindowState = WindowState.Normal;
                this._subView.Focus();
                return;
            }

            this._subView.Close();
            this._subView = null;
        }

        this._subView = new HitachiSymInputView();
        this._subView.SymInput += this.SubViewOnSymInput;
        this._subView.Closed += this.SubViewOnClosed;
        this._subView.Owner = this;
        this._subView.Show();
    }

    private void SubViewOnSymInput(object sender, string e)
    {
        this.Sym.SelectedText =  e;
        // Moves the caret past the inserted text, e.g. from 3 to 5 for a two-character string.
        this.Sym.CaretIndex += e.Length;
    }

    private void SubViewOnClosed(object sender, System.EventArgs e)
    {
        // Only the current companion is unhooked, so another window's Closed event cannot clear
        // it.
        if (sender is HitachiSymInputView v && this._subView == v)
        {
            v.SymInput -= this.SubViewOnSymInput;
            v.Closed -= this.SubViewOnClosed;
            this._subView = null;
        }
    }

    private void Window_Closed(object sender, System.EventArgs e)
    {
        if (this._subView != null)
        {
            this._subView.Close();
            this._subView = null;
        }
    }
}

/*
 * Declares the confirmation prompts shown before changing file, changing slide or exiting, and the
 * three answers they return.
 */
using System.Windows;

namespace Cydevex.RealNarrators.Edit
{
    public interface IEditMessageBoxService
    {
        EditMessageBoxResult ConfirmOnFileChanging();
        EditMessageBoxResult ConfirmOnSlideChanging();
        EditMessageBoxResult ConfirmOnAppExiting();
    }

    public enum EditMessageBoxResult
    {
        SaveAndContinue,
        NotSaveAndContinue,
        NotSaveCancel,
    }
}

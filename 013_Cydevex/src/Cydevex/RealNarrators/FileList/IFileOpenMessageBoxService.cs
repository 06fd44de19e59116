/*
 * The questions the file list asks the user while files are opened or change on disk (the
 * application shows them as dialogs).
 */
namespace Cydevex.RealNarrators.FileList
{
    public interface IFileOpenMessageBoxService
    {
        /// <summary>Convert a .ppt file into a .pptx file beside it?</summary>
        bool ConfirmConvert();

        /// <summary>Open a writable copy of a read-only file?</summary>
        bool ConfirmCreateWritable();

        bool ConfirmDecrypt();

        string GetDecryptPassword();

        void FileDecryptFailed();

        /// <summary>The file changed on disk: read it again?</summary>
        bool ConfirmReload(RnFile file);

        /// <summary>A file was moved to this path: open it?</summary>
        bool ConfirmLoad(string file);

        /// <summary>The file was deleted: take it off the list?</summary>
        bool ConfirmRemove(RnFile file);
    }
}

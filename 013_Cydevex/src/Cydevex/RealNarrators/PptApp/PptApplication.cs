/*
 * The program's one PowerPoint application: created once, it tells whether PowerPoint could be
 * started (Available, Error), copies presentations through it, opens a file for the user and
 * closes a file the program is about to overwrite.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using NLog;

namespace Cydevex.RealNarrators.PptApp
{
    public class PptApplication
    {
        static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        public PptApplication()
        {
            try
            {
                Application = new ApplicationClass();
                Available = true;
            }
            catch (Exception e)
            {
                _logger.Error(e);
                Error = e.Message;
            }
        }

        public Application Application { get; }

        public bool Available { get; }

        public string Error { get; }

        /// <summary>
        /// Writes a copy of the presentation at <paramref name="src"/> to <paramref name="dest"/>
        /// in the default format; a presentation already open is copied as it stands.
        /// </summary>
        public void Copy(string src, string dest)
        {
            var open = Application.Find(src);
            var presentation = open ?? Application.Presentations.Open(src, MsoTriState.msoTrue, MsoTriState.msoFalse, MsoTriState.msoFalse);
            try
            {
                presentation.SaveCopyAs(dest);
            }
            finally
            {
                if (open == null)
                {
                    presentation.Close();
                }
            }
        }

        public void EnsureClose(string path)
        {
            var presentation = Application.Find(path);
            if (presentation != null)
            {
                presentation.Saved = MsoTriState.msoTrue;
                presentation.Close();
            }
        }

        public void OpenShow(string path)
        {
            Application.Presentations.Open(path, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoTrue);
        }
    }

    public static class ApplicationExtensions
    {
        /// <summary>
        /// The open presentation of that file, or null.
        /// </summary>
        public static Presentation Find(this Application application, string path)
        {
            var fullPath = Path.GetFullPath(path);
            return application.Presentations.OfType<Presentation>()
                .FirstOrDefault(x => string.Equals(x.FullName, fullPath, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The presentation of that file: the one already open, so that what was set on it is
        /// kept, else opened without a window.
        /// </summary>
        public static Presentation Open(this Application application, string path)
        {
            return application.Find(path)
                   ?? application.Presentations.Open(path, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoFalse);
        }
    }
}

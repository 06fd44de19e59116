/*
 * A presentation the program opened in PowerPoint (without a window) to read or edit: editors for
 * its slides and its show settings, save, and close without a prompt. Disposing closes it.
 */
using System;
using Cydevex.RealNarrators.PptApp.Edit;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace Cydevex.RealNarrators.PptApp.Context
{
    public class PptPresentation : IDisposable
    {
        readonly Presentation _presentation;
        bool _closed;

        public PptPresentation(string path, PptApplication app)
        {
            Path = path;
            Container = app;
            _presentation = app.Application.Open(path);
        }

        public string Path { get; }

        public PptApplication Container { get; }

        public void Save()
        {
            _presentation.Save();
        }

        public void SetSaved()
        {
            _presentation.Saved = MsoTriState.msoTrue;
        }

        public void Close()
        {
            if (_closed)
            {
                return;
            }

            _closed = true;
            SetSaved();
            _presentation.Close();
        }

        public SlideEditor GetSlideEditor(uint slideId)
        {
            return new SlideEditor(_presentation.Slides.FindBySlideID((int)slideId), _presentation);
        }

        public PresentationEditor GetPresentationEditor()
        {
            return new PresentationEditor(_presentation);
        }

        public void Dispose()
        {
            Close();
        }
    }
}

/*
 * Three get-only holders, each pairing a source with a destination: an RnFile with one output
 * file, an RnFile with a directory, and an RnSlideRange with one output file.
 */
namespace Cydevex.RealNarrators.AudioSaving
{
    using System.IO;

    public class AudioSave
    {
        public AudioSave(RnFile source, FileInfo destination)
        {
            Source = source;
            Destination = destination;
        }

        public RnFile Source { get; }

        public FileInfo Destination { get; }
    }

    /// <summary>
    /// Unlike AudioSave, the destination is a directory rather than a single file.
    /// </summary>
    public class AudioSavePerSlide
    {
        public AudioSavePerSlide(RnFile source, DirectoryInfo destination)
        {
            Source = source;
            Destination = destination;
        }

        public RnFile Source { get; }
        public DirectoryInfo Destination { get; }
    }

    public class AudioSaveRange
    {
        public AudioSaveRange(RnSlideRange source, FileInfo destination)
        {
            Source = source;
            Destination = destination;
        }

        public RnSlideRange Source { get; }
        public FileInfo Destination { get; }
    }
}

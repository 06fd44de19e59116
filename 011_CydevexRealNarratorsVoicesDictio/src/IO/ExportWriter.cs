/*
 * Writes dictionary entries as comma-separated text, one line per entry. Each static Write
 * overload creates or overwrites the target file and passes the entries to the instance Write.
 * That method dispatches on each entry's runtime type to the CreateString overload for that kind.
 * The instance takes ownership of the TextWriter it is given and disposes it in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Cydevex.RealNarrators.KnownLanguages.Dictionaries;
using Cydevex.RealNarrators.Voices.Hitachi.Dictionary;
using Cydevex.RealNarrators.Voices.Hitachi.Expert;
using Cydevex.RealNarrators.Voices.Mute;

namespace Cydevex.RealNarrators.Voices.Dictionary.IO
{
    public class ExportWriter : IDisposable
    {
        /// <summary>
        /// Fields are joined with this character exactly as they are, with no quoting or escaping.
        /// </summary>
        protected static readonly char cSeparater = ',';
        protected static readonly char cSeparater_old = ' ';
        private readonly TextWriter _writer;

        /// <summary>
        /// The typed sequence converts to IEnumerable&lt;object&gt; through covariance.
        /// File.CreateText writes UTF-8 text and replaces any existing file at that path.
        /// </summary>
        public static void Write(string file, IEnumerable<HitachiEntry> objects)
        {
            using (var s = File.CreateText(file))
            {
                using (var writer = new ExportWriter(s))
                {
                    writer.Write(objects);
                }
            }
        }

        public static void Write(string file, IEnumerable<SymEntry> objects)
        {
            using (var s = File.CreateText(file))
            {
                using (var writer = new ExportWriter(s))
                {
                    writer.Write(objects);
                }
            }
        }

        public static void Write(string file, IEnumerable<MuteEntry> objects)
        {
            using (var s = File.CreateText(file))
            {
                using (var writer = new ExportWriter(s))
                {
                    writer.Write(objects);
                }
            }
        }

        public static void Write(string file, IEnumerable<SimpleEntry> objects)
        {
            using (var s = File.CreateText(file))
            {
                using (var writer = new ExportWriter(s))
                {
                    writer.Write(objects);
                }
            }
        }

        public ExportWriter(TextWriter writer)
        {
            _writer = writer;
        }

        /// <summary>
        /// Entries of any other type are skipped without writing a line, and an empty sequence
        /// writes nothing.
        /// </summary>
        public void Write(IEnumerable<object> objects)
        {
            foreach (var obj in objects)
                switch (obj)
                {
                    case HitachiEntry ee:
                    {
                        var line = CreateString(ee);
                        _writer.WriteLine(line);
                        break;
                    }

                    case SymEntry ee:
                    {
                        var line = CreateString(ee);
                        _writer.WriteLine(line);
                        break;
                    }

                    case SimpleEntry ee:
                    {
                        var line = CreateString(ee);
                        _writer.WriteLine(line);
                        break;
                    }

                    case MuteEntry ee:
                    {
                        var line = CreateString(ee);
                        _writer.WriteLine(line);
                        break;
                    }
                }
        }

        /// <summary>
        /// Writes four fields: word, reading, Hinshi as an integer, and a fixed 0. A word "abc"
        /// with reading "xyz" and a Hinshi value of 3 becomes "abc,xyz,3,0".
        /// </summary>
        private string CreateString(HitachiEntry e)
        {
            var sb = new StringBuilder();
            sb.Append(e.Word);
            sb.Append(cSeparater);
            sb.Append(e.Reading);
            sb.Append(cSeparater);
            sb.Append(e.Hinshi.ToInt());
            sb.Append(cSeparater);
            sb.Append(0);
            return sb.ToString();
        }

        private string CreateString(SymEntry e)
        {
            var sb = new StringBuilder();
            sb.Append(e.Word);
            sb.Append(cSeparater);
            sb.Append(e.Sym);

            return sb.ToString();
        }

        /// <summary>
        /// Language is not written, so entries for the same word in different languages produce
        /// identical lines.
        /// </summary>
        private string CreateString(SimpleEntry e)
        {
            var sb = new StringBuilder();
            sb.Append(e.Word);
            sb.Append(cSeparater);
            sb.Append(e.Reading);

            return sb.ToString();
        }

        /// <summary>
        /// Produces the word followed by one trailing separator, as in "abc,".
        /// </summary>
        private string CreateString(MuteEntry e)
        {
            var sb = new StringBuilder();
            sb.Append(e.Word);
            // The empty reading keeps the line importable (a line without one is skipped).
            sb.Append(cSeparater);

            return sb.ToString();
        }

        /// <summary>
        /// Closes the underlying writer. The static Write methods dispose that writer again through
        /// their outer using.
        /// </summary>
        public void Dispose()
        {
            _writer.Dispose();
        }
    }
}

/*
 * Parses a text of pronunciation entries into ImportEntry objects. Read opens a file, decodes it
 * with ReadAsText and hands the text to an instance. That instance's GetEntries splits it into
 * lines, and FromLine picks each line's separator. Create then fills word, reading, kind and
 * option, returning null for unusable lines, which are filtered out. Part-of-speech names are
 * matched against a table loaded once in the static constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cydevex.RealNarrators.Extensions.IO;
using Cydevex.RealNarrators.Voices.Hitachi.Dictionary;

namespace Cydevex.RealNarrators.Voices.Dictionary.IO
{
  public class ImportReader : IDisposable
  {
    protected static readonly char cSeparater;

    protected static readonly char cSeparater_old;

    private static readonly IList<NamedHinshi> Hinshis;

    private readonly TextReader reader;

    private bool disposedValue;

    public static IEnumerable<ImportEntry> Read(string file)
    {
      using (var fs = File.OpenRead(file))
      using (var s = new StringReader(fs.ReadAsText()))
      using (var importReader = new ImportReader(s))
      {
        // GetEntries reads the whole text before it returns, so the deferred query only walks an
        // array and still works after the using blocks dispose the readers.
        return importReader.GetEntries();
      }
    }

    static ImportReader()
    {
      cSeparater = ',';
      cSeparater_old = ' ';
      Hinshis = HitVoiceHinshiExtension.GetArray();
    }
    public ImportReader(TextReader tr)
    {
      reader = tr;
    }
    public IEnumerable<ImportEntry> GetEntries()
    {
      // Lines are split on CRLF, LF or CR and empty lines are dropped; FromLine returns null
      // for bad lines, which the Where removes.
      return (from s in reader.ReadToEnd().Split(new string[3] { "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries)
              select FromLine(s)).Where(delegate (ImportEntry e)
              {
                return e != null;
              });
    }
    protected virtual void Dispose(bool disposing)
    {
      if (!disposedValue)
      {
        if (disposing && reader != null)
        {
          reader.Dispose();
        }
        disposedValue = true;
      }
    }
    private ImportEntry FromLine(string line)
    {
      string[] array;
      ImportEntry result;
      try
      {
        // Any comma makes the whole line comma-separated, so "word,reading,3,1" gives four tokens;
        // otherwise single spaces separate the fields.
        if (line.Contains(","))
        {
          array = line.Split(new char[1] { cSeparater });
          result = Create(array);
        }
        else
        {
          array = line.Split(new char[1] { cSeparater_old });
          result = Create(array);
        }
      }
      catch (Exception)
      {
        // Any exception while parsing turns the line into null, so one bad line never stops the
        // import.
        result = null;
      }
      return result;
    }
    private ImportEntry Create(string[] sTokens)
    {
      ImportEntry importEntry = new ImportEntry();
      if (sTokens.Count() > 0)
      {
        importEntry.Word = sTokens[0];
      }
      // An empty or whitespace-only word rejects the line, and so does a missing reading, but an
      // empty reading such as in "word," is kept.
      if (string.IsNullOrWhiteSpace(importEntry.Word))
      {
        return null;
      }
      if (sTokens.Count() > 1)
      {
        importEntry.Reading = sTokens[1];
      }
      if (importEntry.Reading == null)
      {
        return null;
      }
      if (sTokens.Count() > 2)
      {
        importEntry.Kind = GetKind(sTokens[2]);
      }
      if (sTokens.Count() > 3)
      {
        importEntry.Option = GetOption(sTokens[3]);
      }
      return importEntry;
    }
    private int GetKind(string sKind)
    {
      int result = 0;
      // A number is taken as is; otherwise the token must exactly equal a NamedHinshi name, and an
      // unknown name gives 0.
      if (int.TryParse(sKind, out result))
      {
        return result;
      }
      NamedHinshi namedHinshi = Hinshis.FirstOrDefault((NamedHinshi x) => x.Name.Equals(sKind, StringComparison.InvariantCulture));
      if (namedHinshi != null)
      {
        return (int)namedHinshi.Value;
      }
      return 0;
    }
    private int GetOption(string sOpt)
    {
      // A non-numeric option gives 0.
      if (int.TryParse(sOpt, out var result))
      {
        return result;
      }
      return 0;
    }
    ~ImportReader()
    {
      Dispose(disposing: false);
    }
    public void Dispose()
    {
      Dispose(disposing: true);
      GC.SuppressFinalize(this);
    }
  }
}

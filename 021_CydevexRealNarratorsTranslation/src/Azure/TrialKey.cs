/*
 * Holds an encrypted Azure translation key, read with its endpoint URLs from a "TrialKey" XML file
 * beside the executable, and meters how many characters have been sent with it. The constructor
 * loads the file once, while Key decrypts the stored bytes on every read. Callers check
 * IsTrialKeyUsable before a request and report each sent text through Used. Both take one lock and
 * work on a four-byte running total in the machine-level isolated store, so the count survives
 * restarts.
 */
namespace Cydevex.RealNarrators.Translation.Azure
{
    using System;
    using System.IO;
    using System.IO.IsolatedStorage;
    using System.Linq;
    using System.Text;
    using System.Xml.Linq;
    using Unity;

    /// <summary>
    ///     The trial key allows limited use without a key of your own.
    /// </summary>
    public class TrialKey
    {
        private const string PATH = "used";
        /// <summary>
        /// Guards the read-modify-write of the usage counter, but only for callers that share this
        /// instance.
        /// </summary>
        private readonly object _lock;
        private readonly string _passSource;
        private readonly string _ivSource;
        private readonly byte[] _iv;
        private readonly byte[] _pass;
        private readonly byte[] _dat;

        /// <summary>
        /// Default constructor.
        /// </summary>
        [InjectionConstructor]
        public TrialKey()
        {
            _lock = new object();
            _passSource = "<PASS-SOURCE-PLACEHOLDER>";
            _ivSource = "<IV-SOURCE-PLACEHOLDER>";

            // The limit is set before the try, so it keeps its value even when loading the file
            // fails.
            TrialKeyLimit = 30000;
            try
            {
                // Only the first child element of the XML root is read, and its Key,
                // TranslateBaseUrl and TokenBaseUrl children supply the values; a missing element
                // yields an empty string rather than an exception.
                var configFile = Path.Combine(DirectoryService.ExeDirectory.FullName, "TrialKey");
                var content = File.ReadAllText(configFile, new UTF8Encoding(false));
                var x = XDocument.Parse(content);
                var e = x.Root?.Elements().FirstOrDefault();
                var l = e?.Element(XNamespace.None.GetName("Key"));
                _iv = KeyEncryption.GetIv(_ivSource).ToArray();
                _pass = KeyEncryption.GetPass(_passSource).ToArray();
                _dat = Convert.FromBase64String(l?.Value ?? "");
                Region = "global";
                TranslateBaseUrl = e?.Element(XNamespace.None.GetName("TranslateBaseUrl"))?.Value ?? "";
                TokenBaseUrl = e?.Element(XNamespace.None.GetName("TokenBaseUrl"))?.Value ?? "";
            }
            catch (Exception e)
            {
                Logger.Error(e);
                _iv = new byte[0];
                _pass = new byte[0];
                _dat = new byte[0];
                TranslateBaseUrl = "";
                TokenBaseUrl = "";
            }
        }

        /// <summary>
        /// The trial key.
        /// </summary>
        public string Key
        {
            get
            {
                try
                {
                    // Decryption runs on every access instead of being cached, so the plain key is
                    // never held in a field; any failure is logged and an empty string is
                    // returned.
                    var buffer = KeyEncryption.Decrypt(_dat, _pass, _iv);
                    return new UTF8Encoding().GetString(buffer);
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                    return "";
                }
            }
        }

        /// <summary>
        /// The location that the request is targeted. Example = westus2, westus, or global (for non-regional resources).
        /// </summary>
        public string Region { get; }

        /// <summary>
        /// The API base endpoint url.
        /// </summary>
        public string TranslateBaseUrl { get; }

        /// <summary>
        /// The token endpoint base url.
        /// </summary>
        public string TokenBaseUrl { get; }

        /// <summary>
        /// The number of characters the trial key may be used for.
        /// </summary>
        public int TrialKeyLimit { get; }

        /// <summary>
        ///     This method must be called before using the trial key.
        /// </summary>
        public bool IsTrialKeyUsable()
        {
            lock (_lock)
            {
                var count = ReadUsedCount();
                Logger.Info($"Count = {count}, Limit = {TrialKeyLimit}.");
                // The test uses <=, so the key stays usable while the total equals the limit. For
                // example, with 29,990 used it returns true, a following 50-character text raises
                // the total to 30,040, and the next check returns false; the last request can
                // therefore exceed the limit.
                return count <= TrialKeyLimit;
            }
        }

        /// <summary>
        ///    Call this for each piece of text sent to Azure.
        /// </summary>
        /// <param name="used"> The text that was send for translation to Azure.</param>
        public void Used(string used)
        {
            lock (_lock)
            {
                // The length counts UTF-16 chars. A null argument throws NullReferenceException
                // inside the lock before anything is written, so the stored total is unchanged.
                var total = ReadUsedCount() + used.Length;
                // The full text that was sent is written at Trace level.
                Logger.Trace("Send Text = "+used);
                Logger.Info($"Used = {used.Length}, Total Used = {total}, Limit = {TrialKeyLimit}.");
                WriteUsedCount(total);
            }
        }
        
        /// <summary>
        /// An empty or newly created file reads as zero; otherwise the first four bytes are read as
        /// a little-endian Int32, and a file shorter than that makes ReadInt32 throw.
        /// </summary>
        private int ReadUsedCount()
        {
            using (var isf = IsolatedStorageFile.GetMachineStoreForDomain())
            {
                using (var s = OpenOrCreateFile(isf))
                {
                    using (var r = new BinaryReader(s))
                    {
                        if (s.Length <= 0)
                        {
                            Logger.Debug("No Data.");
                            return 0;
                        }
                        var x = r.ReadInt32();
                        Logger.Info($"Read Used Count : {x}");
                        return x;
                    }
                }
            }
        }

        /// <summary>
        /// Truncating first means the file holds exactly the four bytes of the new total, so the
        /// next read sees only the latest value.
        /// </summary>
        private void WriteUsedCount(int x)
        {
            using (var isf = IsolatedStorageFile.GetMachineStoreForDomain())
            {
                using (var s = TruncateOrCreateFile(isf))
                {
                    using (var w = new BinaryWriter(s))
                    {
                        Logger.Info($"Write Used Count : {x}");
                        w.Write(x);
                    }
                }
            }
        }

        /// <summary>
        /// An existing file is opened without truncation so its total can be read; a newly created
        /// one is empty, which ReadUsedCount treats as zero.
        /// </summary>
        private static IsolatedStorageFileStream OpenOrCreateFile(IsolatedStorageFile isf)
        {
            if (!isf.FileExists(PATH))
            {
                Logger.Debug("Creating IsolatedStorageFile.");
                return isf.CreateFile(PATH);
            }
            Logger.Debug("Open IsolatedStorageFile.");
            return isf.OpenFile(PATH, FileMode.Open);
        }

        /// <summary>
        /// Matches OpenOrCreateFile, except that an existing file is cut to zero length before the
        /// new total is written.
        /// </summary>
        private static IsolatedStorageFileStream TruncateOrCreateFile(IsolatedStorageFile isf)
        {
            if (!isf.FileExists(PATH))
            {
                Logger.Debug("Creating IsolatedStorageFile.");
                return isf.CreateFile(PATH);
            }
            Logger.Debug("Truncate IsolatedStorageFile.");
            return isf.OpenFile(PATH, FileMode.Truncate);
        }

        private static readonly NLog.ILogger Logger = NLog.LogManager.GetCurrentClassLogger();
    }
}

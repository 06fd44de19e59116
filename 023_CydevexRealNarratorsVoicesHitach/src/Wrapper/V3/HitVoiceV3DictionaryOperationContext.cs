/*
 * Runs one editing session on the user dictionary through the native DLL. A static one-slot
 * semaphore allows only one session at a time: the constructor takes the slot without waiting,
 * makes sure the user dictionary file exists and opens it, and Dispose closes the dictionary,
 * refreshes the user dictionary and gives the slot back. Registering an existing word or deleting
 * a missing one is logged at debug level and ignored, while other DLL errors throw. Each method
 * ending in 2 uses the DLL call that also carries a kanagaki value when HVDic2Supported is true,
 * and otherwise falls back to the matching call without it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using NLog;
using Cydevex.RealNarrators.Voices.Hitachi.Dictionary;
using Cydevex.RealNarrators.Voices.Hitachi.Wrapper.Types;

namespace Cydevex.RealNarrators.Voices.Hitachi.Wrapper.V3
{
    internal class HitVoiceV3DictionaryOperationContext : IHitVoiceDictionaryOperationContext
    {
        private readonly HitVoiceV3Dll _dll;
        private readonly string _dataFolderPath;

        public HitVoiceV3DictionaryOperationContext(HitVoiceV3Dll hitVoiceV3Dll, string dataFolderPath)
        {
            // Wait(0) returns at once, so a second concurrent session fails immediately with
            // InvalidOperationException instead of blocking.
            if (!SemaphoreSlim.Wait(0))
            {
                throw new InvalidOperationException("複数の" + GetType().Name +
                                                    "を同時に作成することはできません。");
            }
            _dll = hitVoiceV3Dll;
            _dataFolderPath = dataFolderPath;
            try
            {
                // The file is created before HVDicOpen, so opening works on a data folder that has
                // no user dictionary yet.
                HitVoiceUserDicFile.CreateIfNotExists(_dataFolderPath);
                _dll.HVDicOpen(_dataFolderPath).ThrowIfError();
            }
            catch
            {
                // A failed open releases the slot again, so later sessions are not locked out.
                SemaphoreSlim.Release();
                throw;
            }
        }


        public void Dispose()
        {
            try
            {
                // Closes with argument 1 before checking the file and updating; if this throws,
                // the update is skipped but the slot is still released.
                _dll.HVDicClose(1).ThrowIfError();
                // A missing file after closing is only logged as an error, and HVUpdateUserDic
                // still runs.
                if (!HitVoiceUserDicFile.Exists(_dataFolderPath))
                {
                    _logger.Error(_dataFolderPath+ " フォルダ内に辞書ファイルが見つかりません。不正な項目により、辞書ファイルが破損している可能性があります。");
                }
                _dll.HVUpdateUserDic().ThrowIfError();
            }
            finally
            {
                // Call Dispose once per successful construction; a second Release would exceed the
                // semaphore's maximum of 1 and throw SemaphoreFullException.
                SemaphoreSlim.Release();
            }


        }
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        public void RegWord(DictionaryWord dictionaryWord)
        {
            
            var result = _dll.HVDicRegWord(dictionaryWord.Hyoki,
                dictionaryWord.Yomi, dictionaryWord.AccMae, dictionaryWord.AccAto);
            // An already registered word is not an error here, so bulk imports can repeat entries
            // without failing.
            if (result.AsV3Error() == HitVoiceV3Error.HVERR_EXISTWORD)
            {
                _logger.Debug("{0} はすでに登録されています。",dictionaryWord.Hyoki);
                return;
            }
            result.ThrowIfError();
        }

        public DictionaryWord GetWord(string hyoki)
        {

            // The reading is read into a 64-character buffer; Kanagaki is left null because this
            // DLL call does not return it.
            var yomi = new StringBuilder(64);
            _dll.HVDicGetWord(hyoki, yomi, out var accMae, out var accAto).ThrowIfError();
            return new DictionaryWord()
            {
                Hyoki = hyoki,
                Yomi = yomi.ToString(),
                AccMae = accMae,
                AccAto = accAto,
                Kanagaki = null
            };
        }

        /// <summary>
        /// recNo is a zero-based record index, as ListWordsEx uses it from 0 up to CountWords()
        /// minus 1.
        /// </summary>
        public DictionaryWord ListWord(int recNo)
        {
            var hyoki = new StringBuilder(32);
            var yomi = new StringBuilder(64);
            _dll.HVDicListWord(recNo, hyoki, yomi, out var accMae, out var accAto).ThrowIfError();
            return new DictionaryWord()
            {
                Hyoki = hyoki.ToString(),
                Yomi = yomi.ToString(),
                AccMae = accMae,
                AccAto = accAto,
                Kanagaki = null
            };
        }

        public void DeleteWord(string hyoki)
        {
            var result = _dll.HVDicDelWord(hyoki);
            // Deleting a word that is not registered is logged and treated as done.
            if (result.AsV3Error() == HitVoiceV3Error.HVERR_NOTFOUND)
            {
                _logger.Debug("{0} は登録されていません。", hyoki);
                return;
            }
            result.ThrowIfError();
        }

        public int CountWords()
        {
            _dll.HVDicGetCount(out var count).ThrowIfError();
            return count;
        }


        public void RegWordEx(HitachiEntry dictionaryWord)
        {

            var option = dictionaryWord.WordOption;
           var result= _dll.HVDicRegWordEx(dictionaryWord.Word,
                dictionaryWord.Reading, dictionaryWord.Hinshi.ToInt(), option);
            if (result.AsV3Error() == HitVoiceV3Error.HVERR_EXISTWORD)
            {
                _logger.Debug("{0} はすでに登録されています。", dictionaryWord.Word);
                return;
            }
            result.ThrowIfError();
        }

        public HitachiEntry ListWordEx(int recNo)
        {
            var hyoki = new StringBuilder(32);
            var yomi = new StringBuilder(64);
            var option = new WordOption();
            _dll.HVDicListWordEx(recNo, hyoki, yomi, out var hinshi, option).ThrowIfError();
            return new HitachiEntry()
            {
                Word = hyoki.ToString(),
                Reading = yomi.ToString(),
                Hinshi = hinshi.ToHitVoiceHinshi(),
                WordOption = option
            };
        }



        /// <summary>
        /// Shared by all instances, so the one-session limit holds across every HitVoiceV3Context
        /// in the process.
        /// </summary>
        private static readonly SemaphoreSlim SemaphoreSlim = new SemaphoreSlim(1, 1);

        public void RegWord2(DictionaryWord dictionaryWord)
        {
            // Without DLL support the word is registered with the plain call and its Kanagaki
            // value is dropped.
            if (!_dll.HVDic2Supported)
            {
                RegWord(dictionaryWord);
                return;
            }
            var result = _dll.HVDicRegWord2(dictionaryWord.Hyoki, 
                dictionaryWord.Yomi, dictionaryWord.AccMae, dictionaryWord.AccAto, dictionaryWord.Kanagaki??0);
            if (result.AsV3Error() == HitVoiceV3Error.HVERR_EXISTWORD)
            {
                _logger.Debug("{0} はすでに登録されています。", dictionaryWord.Hyoki);
                return;
            }
            result.ThrowIfError();
        }

        public DictionaryWord GetWord2(string hyoki)
        {
            if (!_dll.HVDic2Supported)
            {
                return GetWord(hyoki);
            }
            var yomi = new StringBuilder(64);
            _dll.HVDicGetWord2(hyoki, yomi, out var accMae, out var accAto, out var kanagaki).ThrowIfError();
            return new DictionaryWord()
            {
                Hyoki = hyoki,
                Yomi = yomi.ToString(),
                AccMae = accMae,
                AccAto = accAto,
                Kanagaki = kanagaki
            };
        }

        public DictionaryWord ListWord2(int recNo)
        {
            if (!_dll.HVDic2Supported)
            {
                return ListWord(recNo);
            }
            var hyoki = new StringBuilder(32);
            var yomi = new StringBuilder(64);
            _dll.HVDicListWord2(recNo, hyoki, yomi, out var accMae, out var accAto,out var kanagaki).ThrowIfError();
            return new DictionaryWord()
            {
                Hyoki = hyoki.ToString(),
                Yomi = yomi.ToString(),
                AccMae = accMae,
                AccAto = accAto,
                Kanagaki = kanagaki
            };
        }

        public void RegWordEx2(HitachiEntry dictionaryWord, int kanagaki)
        {
            // Without DLL support the kanagaki argument is not used.
            if (!_dll.HVDic2Supported)
            {
                RegWordEx(dictionaryWord);
                return;
            }

            var option = dictionaryWord.WordOption;
            var result = _dll.HVDicRegWordEx2(dictionaryWord.Word,
                dictionaryWord.Reading, dictionaryWord.Hinshi.ToInt(), option,kanagaki);
            if (result.AsV3Error() == HitVoiceV3Error.HVERR_EXISTWORD)
            {
                _logger.Debug("{0} はすでに登録されています。", dictionaryWord.Word);
                return;
            }
            result.ThrowIfError();
        }

        public HitachiEntry ListWordEx2(int recNo, out int kanagaki)
        {
            if (!_dll.HVDic2Supported)
            {
                // The fallback reports kanagaki as 0, the same value RegWord2 sends for a missing
                // Kanagaki.
                kanagaki = 0;
                return ListWordEx(recNo);
            }
            var hyoki = new StringBuilder(32);
            var yomi = new StringBuilder(64);
            var option = new WordOption();
            _dll.HVDicListWordEx2(recNo, hyoki, yomi, out var hinshi, option,out kanagaki).ThrowIfError();
            return new HitachiEntry()
            {
                Word = hyoki.ToString(),
                Reading = yomi.ToString(),
                Hinshi = hinshi.ToHitVoiceHinshi(),
                WordOption = option
            };
        }

        public IEnumerable<HitachiEntry> ListWordsEx()
        {
            // The count is read once when enumeration starts and records are fetched lazily, so
            // the session must stay open until enumeration ends.
            var count = CountWords();
            for (int i = 0; i < count; i++)
            {
                yield return ListWordEx(i);
            }
        }
    }
}

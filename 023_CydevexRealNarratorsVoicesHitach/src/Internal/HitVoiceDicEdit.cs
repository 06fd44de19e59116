/*
 * Combines two speech-engine wrappers, V3 and V4, into one user-dictionary editor that sends each
 * open, register, delete, list and close call to both engines. The constructor opens the
 * dictionaries at once, so an instance is ready on creation and must be disposed to close them
 * with saving and run UpdateUserDic on both. Per-engine query results come back side by side in
 * Switcher result objects, while integer status codes from the two engines are merged with bitwise
 * OR.
 */
using Cydevex.RealNarrators.Voices.Hitachi.Dictionary;
using Cydevex.RealNarrators.Voices.Hitachi.Wrapper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cydevex.RealNarrators.Voices.Hitachi.Internal
{
    public class HitVoiceDicEdit : System.IDisposable
    {
        #region Fields

        private bool disposedValue;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// The methods that call V3 and V4 directly need both arguments to be non-null; pass a
        /// NullHitVoiceWrapper for an engine that is not in use, since its calls do nothing and
        /// return zero.
        /// </summary>
        public HitVoiceDicEdit(
            Cydevex.RealNarrators.Voices.Hitachi.Wrapper.IHitVoiceWrapper v3,
            Cydevex.RealNarrators.Voices.Hitachi.Wrapper.IHitVoiceWrapper v4)
        {
            V3 = v3;
            V4 = v4;
            DicOpen();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Yields V4 before V3 and leaves out null slots and NullHitVoiceWrapper instances, so
        /// DicOpen and DicClose reach only real engines; with neither present it yields nothing and
        /// both return 0.
        /// </summary>
        public IEnumerable<IHitVoiceWrapper> ALL
        {
            get
            {
                if (V4 != null && !(V4 is NullHitVoiceWrapper))
                    yield return V4;
                if (V3 != null && !(V3 is NullHitVoiceWrapper))
                    yield return V3;
            }
        }

        public IHitVoiceWrapper V3 { get; }
        public IHitVoiceWrapper V4 { get; }

        #endregion Properties

        #region Methods

        public HitVoiceSwitcherDicGetCountResult DicGetCount()
        {
            var v3 = V3.DicGetCount();
            var v4 = V4.DicGetCount();

            return new HitVoiceSwitcherDicGetCountResult() { V3Result = v3, V4Result = v4 };
        }

        public HitVoiceSwitcherDicListWordResult DicListWord(int recno)
        {
            var v3 = V3.DicListWord(recno);
            var v4 = V4.DicListWord(recno);

            return new HitVoiceSwitcherDicListWordResult() { V3Result = v3, V4Result = v4 };
        }

        public HitVoiceSwitcherDicListWordExResult DicListWordEx(int recno)
        {
            var v3 = V3.DicListWordEx(recno);
            var v4 = V4.DicListWordEx(recno);

            return new HitVoiceSwitcherDicListWordExResult() { V3Result = v3, V4Result = v4 };
        }

        /// <summary>
        /// Both engines are called even when V3 fails. The OR is zero only if both succeed and
        /// mixes codes when both fail: 0 | 5 gives 5, but 3 | 5 gives 7, a value neither engine
        /// returned.
        /// </summary>
        public int DicRegWord(string w, string r, int mae, int ato)
        {
            var v3 = V3.DicRegWord(w, r, mae, ato);
            var v4 = V4.DicRegWord(w, r, mae, ato);

            return v3 | v4;
        }

        /// <summary>
        /// 辞書に登録する
        /// </summary>
        /// <param name="w"></param>
        /// <param name="r"></param>
        /// <param name="hin"></param>
        /// <param name="wo"></param>
        /// <returns></returns>
        public int DicRegWordEx(string w, string r, int hin, WordOption wo)
        {
            var v3 = V3.DicRegWordEx(w, r, hin, wo);
            var v4 = V4.DicRegWordEx(w, r, hin, wo);

            return v3 | v4;
        }

        public int DicDelWord(string word)
        {
            var v3 = V3.DicDelWord(word);
            var v4 = V4.DicDelWord(word);

            return v3 | v4;
        }

        /// <summary>
        /// 指定されたすべてのエントリーを登録する
        /// </summary>
        /// <param name="es"></param>
        public void SaveEntries(IEnumerable<HitachiEntry> es)
        {
            // Return codes of DicRegWordEx are dropped, so a failed registration neither stops the
            // loop nor reaches the caller.
            foreach (var e in es)
            {
                this.DicRegWordEx(e.Word, e.Reading, e.Hinshi.ToInt(), e.WordOption);
            }
        }

        /// <summary>
        /// すべてのエントリーをクリアする
        /// </summary>
        public void ClearEntries()
        {
            // Each engine deletes only the words listed in its own dictionary; records whose read
            // reported an error are skipped.
            foreach (var e in V3.ReadDict().Where(r => !r.HasError))
            {
                V3.DicDelWord(e.Word);
            }
            foreach (var e in V4.ReadDict().Where(r => !r.HasError))
            {
                V4.DicDelWord(e.Word);
            }
        }

        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを 'Dispose(bool disposing)' メソッドに記述します
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes a second Dispose do nothing. Dictionaries are closed with saving
            // before UpdateUserDic runs on both engines.
            if (!disposedValue)
            {
                DicClose(true);
                UpdateUserDic();
                disposedValue = true;
            }
        }

        private int DicOpen()
        {
            int result = 0;

            foreach (var w in ALL)
            {
                result |= w.DicOpen();
            }

            return result;
        }

        private IEnumerable<HitachiEntry> GetEntries()
        {
            var v3list = V3.ReadDict().Where(r => !r.HasError);

            // V4 records come first, so where ListWordExResultComparer treats a V4 and a V3 record
            // as equal, Distinct keeps the V4 one. ToArray reads both dictionaries at once; the
            // mapping to HitachiEntry then runs again each time the result is enumerated.
            return V4.ReadDict()
                .Where(r => !r.HasError)
                .Concat(v3list)
                .Distinct(new ListWordExResultComparer())
                .ToArray()
                .Select(arg => new HitachiEntry()
                {
                    Word = arg.Word,
                    Reading = arg.Reading,
                    Hinshi = arg.Hinshi.ToHitVoiceHinshi(),
                    WordOption = arg.Option
                });
        }

        private int DicClose(bool save)
        {
            int result = 0;

            foreach (var w in ALL)
            {
                result |= w.DicClose(save);
            }
            return result;
        }

        private int UpdateUserDic()
        {
            var v3 = V3.UpdateUserDic();
            var v4 = V4.UpdateUserDic();

            return v3 | v4;
        }

        #endregion Methods
    }
}

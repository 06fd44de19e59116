/*
 * Result containers for the voice-engine wrapper calls: each engine result carries an integer
 * ErrorCode whose nonzero value sets HasError, plus the data the call returned, while the Switcher
 * classes pair a V3 and a V4 result as HitVoiceDicEdit returns them. None of these types checks
 * its values when they are set.
 */
namespace Cydevex.RealNarrators.Voices.Hitachi.Wrapper
{
    /// <summary>
    /// As a struct its default value has ErrorCode 0, so an uninitialized result reports success.
    /// </summary>
    public struct HitVoiceResult : IHitvoiceResult
    {
        public int ErrorCode { get; set; }

        public bool HasError => ErrorCode != 0;
    }

    /// <summary>
    /// A new instance with nothing set has ErrorCode 0 and Count 0, which is what
    /// NullHitVoiceWrapper returns.
    /// </summary>
    public class HitVoiceDicGetCountResult : IHitvoiceResult
    {
        public int Count { get; set; }
        public int ErrorCode { get; set; }
        public bool HasError => ErrorCode != 0;
    }

    public class HitVoiceDicListWordExResult : IHitvoiceResult
    {
        public int Hinshi { get; set; }
        public Dictionary.WordOption Option { get; set; }
        public string Reading { get; set; }
        public string Word { get; set; }
        public int ErrorCode { get; set; }
        public bool HasError => ErrorCode != 0;
    }

    public class HitVoiceDicListWordResult : IHitvoiceResult
    {
        public int AccAto { get; set; }
        public int AccMae { get; set; }
        public string Reading { get; set; }
        public string Word { get; set; }
        public int ErrorCode { get; set; }
        public bool HasError => ErrorCode != 0;
    }

    public class HitVoiceGetReadSignResult : IHitvoiceResult
    {
        public int Type { get; set; }
        public int ErrorCode { get; set; }
        public bool HasError => ErrorCode != 0;
    }

    /// <summary>
    /// Either member stays null until set; HitVoiceDicEdit sets both from its two engines.
    /// </summary>
    public class HitVoiceSwitcherDicGetCountResult
    {
        public HitVoiceDicGetCountResult V3Result { get; set; }
        public HitVoiceDicGetCountResult V4Result { get; set; }
    }

    public class HitVoiceSwitcherDicListWordExResult
    {
        public HitVoiceDicListWordExResult V3Result { get; set; }
        public HitVoiceDicListWordExResult V4Result { get; set; }
    }

    public class HitVoiceSwitcherDicListWordResult
    {
        public HitVoiceDicListWordResult V3Result { get; set; }
        public HitVoiceDicListWordResult V4Result { get; set; }
    }

    public class HitVoiceSwitcherGetReadSignResult
    {
        public HitVoiceGetReadSignResult V3Result { get; set; }
        public HitVoiceGetReadSignResult V4Result { get; set; }
    }

    public class HitVoiceSynthResult : IHitvoiceResult
    {
        /// <summary>
        /// The buffer reference is stored as passed; NullHitVoiceWrapper passes an empty array with
        /// code 0.
        /// </summary>
        public HitVoiceSynthResult(int ec, byte[] buf)
        {
            ErrorCode = ec;
            Buffer = buf;
        }

        public byte[] Buffer { get; set; }
        public int ErrorCode { get; set; }
        public bool HasError => ErrorCode != 0;
    }

    public class HitVoiceWaveOutResult : IHitvoiceResult
    {
        /// <summary>
        /// WaveSize is stored apart from Buffer.Length, and nothing here keeps the two consistent.
        /// </summary>
        public HitVoiceWaveOutResult(int ec, byte[] buf, int size, bool end)
        {
            ErrorCode = ec;
            Buffer = buf;
            WaveSize = size;
            EndFlag = end;
        }

        public byte[] Buffer { get; set; }
        public bool EndFlag { get; set; }
        public int WaveSize { get; set; }
        public int ErrorCode { get; set; }
        public bool HasError => ErrorCode != 0;
    }
}

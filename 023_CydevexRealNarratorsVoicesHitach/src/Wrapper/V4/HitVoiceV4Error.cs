namespace Cydevex.RealNarrators.Voices.Hitachi.Wrapper.V4
{
    /// <summary>
    ///     An error code enumeration for Hitachi Voices Engines SDK 4.x
    /// </summary>
    public enum HitVoiceV4Error
    {
        /// <summary>
        ///     No error
        /// </summary>
        HVERR_NO = 0,

        /// <summary>
        ///     Invalid parameter
        /// </summary>
        HVERR_PARAM = 101,

        /// <summary>
        ///     Invalid data
        /// </summary>
        HVERR_DAXDAT = 102,

        /// <summary>
        ///     Too large data
        /// </summary>
        HVERR_PCXDAT = 103,

        /// <summary>
        ///     Invalid user dictionary
        /// </summary>
        HVERR_DICUSR = 104,

        /// <summary>
        ///     Too long data
        /// </summary>
        HVERR_TOOLONG = 105,

        /// <summary>
        ///     Buffer is over limit
        /// </summary>
        HVERR_BUFFULL = 106,

        /// <summary>
        ///     File input/output error
        /// </summary>
        HVERR_FILEIO = 107,

        /// <summary>
        ///     Memory allocation is failed
        /// </summary>
        HVERR_MEMORY = 108,

        /// <summary>
        ///     Invalid character exist
        /// </summary>
        HVERR_INVALSYM = 109,

        /// <summary>
        ///     Insufficient buffer size
        /// </summary>
        HVERR_NOTBUFSIZE = 201,

        /// <summary>
        ///     No speech initialized
        /// </summary>
        HVERR_NOTINIT = 202,

        /// <summary>
        ///     No text
        /// </summary>
        HVERR_NOTTEXT = 203,

        /// <summary>
        ///     No speech waveform
        /// </summary>
        HVERR_WAVEND = 204,

        /// <summary>
        ///     Speech conversion is in progress
        /// </summary>
        HVERR_BUSY = 205,

        /// <summary>
        ///     Engine initialization failed
        /// </summary>
        HVERR_INITHTTS = 301,

        /// <summary>
        ///     Analysis processing error
        /// </summary>
        HVERR_LAAPI = 302,

        /// <summary>
        ///     TTS motor processing error
        /// </summary>
        HVERR_TTSAPI = 303,

        /// <summary>
        ///     Control of the parameters error
        /// </summary>
        HVERR_GETOPT = 304,

        /// <summary>
        ///     Set of the parameters error
        /// </summary>
        HVERR_SETOPT = 305,

        /// <summary>
        ///     Updating the user dictionary error
        /// </summary>
        HVERR_UPDATEDIC = 306,

        /// <summary>
        ///     Device open error
        /// </summary>
        HVERR_DEVOPEN = 401,

        /// <summary>
        ///     No user dictionary open
        /// </summary>
        HVERR_DICNOTOPEN = 501,

        /// <summary>
        ///     User dictionary reading error
        /// </summary>
        HVERR_READDIC = 502,

        /// <summary>
        ///     User dictionary writing error
        /// </summary>
        HVERR_WRITEDIC = 503,

        /// <summary>
        ///     Notation is invalid
        /// </summary>
        HVERR_HYOKI = 504,

        /// <summary>
        ///     Phonogram is invalid
        /// </summary>
        HVERR_YOMI = 505,

        /// <summary>
        ///     Accent is invalid
        /// </summary>
        HVERR_ACCENT = 506,

        /// <summary>
        ///     Words exceeded
        /// </summary>
        HVERR_MAXWORD = 507,

        /// <summary>
        ///     There are same words
        /// </summary>
        HVERR_EXISTWORD = 508,

        /// <summary>
        ///     Words not found
        /// </summary>
        HVERR_NOTFOUND = 509,

        /// <summary>
        ///     Other system error
        /// </summary>
        HVERR_SYSTEM = 901
    }
}

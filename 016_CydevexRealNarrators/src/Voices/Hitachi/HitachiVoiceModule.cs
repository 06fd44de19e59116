/*
 * Holds compile-time settings for the Hitachi voice module: its GUID and the V4 and V3 voice
 * option constants. In each option enum, None is zero and every other value equals the number in
 * its member name.
 */
using System;
using Cydevex.RealNarrators.Core;
using Cydevex.RealNarrators.Voices.Dictionary;
using Cydevex.RealNarrators.Voices.Hitachi;
using Cydevex.RealNarrators.Voices.Hitachi.Api;
using Unity;

namespace Cydevex.RealNarrators.Voices.Hitachi
{
    static class HitachiVoiceModule
    {
        #region モジュール属性
        public const string Guid = "{D5EBF88E-1C1A-4F5A-9E85-C156D93B25C3}";
        #endregion

        #region オプション(存在しない場合はNone)

        public const HitachiV4VoiceOption V4VoiceOption = HitachiV4VoiceOption.Use2;
        internal enum HitachiV4VoiceOption
        {
            None = 0,
            Use2 = 2,
        }

        /// <summary>
        /// Use10 has the value 10, so casting V3VoiceOption to int gives 10.
        /// </summary>
        public const HitachiV3VoiceOption V3VoiceOption = HitachiV3VoiceOption.Use10;
        internal enum HitachiV3VoiceOption
        {
            None = 0,
            Use2 = 2,
            Use10 = 10
        }
        #endregion
    }
}

/*
 * Holds the Hitachi voice module's fixed identifier and its compile-time voice-option constants;
 * nothing in this file runs at run time.
 */
using System;

using NLog;

namespace Cydevex.RealNarrators.Voices.Hitachi
{
    static class HitachiVoiceModule
    {
        public const string Guid = "{D5EBF88E-1C1A-4F5A-9E85-C156D93B25C3}";

        internal enum HitachiV3VoiceOption
        {
            /// <summary>
            /// None is 0, so these members are 0, 2 and 10.
            /// </summary>
            None, Use2 = 2, Use10 = 10, 
        }

        internal enum HitachiV4VoiceOption
        {
            None, Use2 = 2, 
        }

        public const HitachiV4VoiceOption V4VoiceOption = HitachiV4VoiceOption.Use2;
        public const HitachiV3VoiceOption V3VoiceOption = HitachiV3VoiceOption.Use10;
    }
}

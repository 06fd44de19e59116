/*
 * Hitachi engine setting values. The numbers are handed to the engine as they are (the inline
 * tags <VE n>/<VF n> give them as plain ints).
 */
using System;

namespace Cydevex.RealNarrators.Voices.Hitachi
{
    public enum HitachiEmotion
    {
        Normal,
        Happy,
        Angry,
        Sad,
    }

    public enum HitachiEffect
    {
        NoUse,
        Effect1,
        Effect2,
    }

    public enum HitachiReadAlpha
    {
        Word,
        Alphabet,
    }

    public enum HitachiReadNum
    {
        Number,
        Digit,
    }

    /// <summary>
    /// One bit per engine delimiter index 0..7.
    /// </summary>
    [Flags]
    public enum HitachiDelimiters
    {
        None = 0,
        Period = 1,
        Comma = 2,
        Question = 4,
        Exclamation = 8,
        Colon = 16,
        Semicolon = 32,
        Space = 64,
        NewLine = 128,
    }
}

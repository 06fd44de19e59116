/*
 * Carries the outcome of the voice selection dialog: whether startup goes on and, if so, whether
 * it runs without voices.
 */
namespace Cydevex.RealNarrators.ViewModels
{
    public readonly struct HitachiVoiceLaunchOption
    {
        /// <summary>
        /// 起動を継続するかどうか。falseの場合、終了する。
        /// </summary>
        public readonly bool Continue;

        public readonly bool NoVoice;

        public HitachiVoiceLaunchOption(bool @continue, bool noVoice)
        {
            this.Continue = @continue;
            this.NoVoice = noVoice;
        }
    }
}

/*
 * Carries the engine's int status code in a four-byte struct that matches the native return value.
 * Code 0 counts as success, and any other code is logged at Error level and thrown.
 */
using Cydevex.RealNarrators.Extensions;
using System.Runtime.InteropServices;

#pragma warning disable CA1401 // P/Invokes は COM で表示する必要があります

namespace Cydevex.RealNarrators.Voices.Hitachi.Wrapper.V4
{
    [StructLayout(LayoutKind.Sequential, Pack = 1, Size = 4)]
    public readonly struct HitVoiceV4Result
    {
        public readonly int code;

        public void ThrowIfError([System.Runtime.CompilerServices.CallerMemberName]string? name = null)
        {
            if (code == 0) return;
            // With name filled in by CallerMemberName, code 7 from a member named Load logs "Error
            // on Load. code: 7, error: " followed by the text from AsV4Error, or by nothing when
            // AsV4Error returns null.
            var message = string.Format("Error on {0}. code: {1}, error: {2}", name, code, AsV4Error()?.Pipe(x => x.ToString()) ?? "");
            NLog.LogManager.GetCurrentClassLogger().Error(message);
            throw new System.InvalidOperationException(message);
        }

        public HitVoiceV4Error? AsV4Error() => code.SafeCast<HitVoiceV4Error>();
    }
}

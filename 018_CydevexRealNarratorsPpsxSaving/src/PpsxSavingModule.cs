/*
 * Holds module-wide constants: the identifying GUID and a feature switch.
 */
namespace Cydevex.RealNarrators.PpsxSaving
{
    internal static class PpsxSavingModule
    {
        public const string Guid = "{11DDFD81-CFD2-4333-86DB-C2F63F0D5197}";

        public const bool EnablePpsxSave = true;
    }
}

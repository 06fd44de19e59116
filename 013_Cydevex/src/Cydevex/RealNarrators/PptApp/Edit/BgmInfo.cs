/*
 * Background music to embed or play: the sound file, its volume (0 to 100) and where it starts.
 * An mp3 file is resampled after embedding, as narrations are.
 */
using System;

namespace Cydevex.RealNarrators.PptApp.Edit
{
    public class BgmInfo
    {
        BgmInfo(string fileName, int volume, BgmOption option)
        {
            FileName = fileName;
            Volume = volume;
            Option = option;
            Resample = fileName?.EndsWith(".mp3", StringComparison.InvariantCultureIgnoreCase) ?? false;
        }

        public static BgmInfo Create(string fileName, int volume, BgmOption option)
        {
            return new BgmInfo(fileName, volume, option);
        }

        public string FileName { get; }
        public int Volume { get; }
        public BgmOption Option { get; }
        public bool Resample { get; }

        public override string ToString()
        {
            return $"{nameof(FileName)}: {FileName}, {nameof(Volume)}: {Volume}, {nameof(Option)}: {Option}";
        }
    }
}

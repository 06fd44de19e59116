/*
 * A presentation in the file list: its path, its slides as read when it was opened, and the
 * per-file settings kept in the playlist (language, slide duration, BGM and its volume, enabled).
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;

namespace Cydevex.RealNarrators
{
    public class RnFile : INotifyPropertyChanged
    {
        public static int DefaultBgmVolume => 50;
        public static TimeSpan DefaultDuration => DefaultDurationSource();

        /// <summary>Where new files and a Reset take the slide duration from; the program points it at its setting.</summary>
        public static Func<TimeSpan> DefaultDurationSource { get; set; } = () => TimeSpan.FromSeconds(5);
        public static KnownLanguage DefaultLanguage => KnownLanguage.日本語;

        private KnownLanguage _language = DefaultLanguage;
        private TimeSpan _duration = DefaultDuration;
        private string _bgmPath = "";
        private int _bgmVolume = DefaultBgmVolume;
        private bool _enable = true;

        public RnFile(string path)
        {
            FullPath = Path.GetFullPath(path);
            Name = Path.GetFileName(FullPath);
        }

        public string FullPath { get; }

        /// <summary>The file name with its extension.</summary>
        public string Name { get; }

        public ObservableCollection<RnSlide> RnSlides { get; } = new ObservableCollection<RnSlide>();

        public KnownLanguage Language
        {
            get => _language;
            set => Set(ref _language, value);
        }

        /// <summary>How long a slide without narration is shown.</summary>
        public TimeSpan Duration
        {
            get => _duration;
            set => Set(ref _duration, value);
        }

        public string BgmPath
        {
            get => _bgmPath;
            set => Set(ref _bgmPath, value);
        }

        /// <summary>0 to 100.</summary>
        public int BgmVolume
        {
            get => _bgmVolume;
            set => Set(ref _bgmVolume, value);
        }

        /// <summary>False leaves the file out when all files are played.</summary>
        public bool Enable
        {
            get => _enable;
            set => Set(ref _enable, value);
        }

        /// <summary>The write time the program's own last save left on the file: the file watcher does not ask about it.</summary>
        public DateTime SavedWriteTimeUtc { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(field, value)) return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public override string ToString() => FullPath;
    }

    /// <summary>Two entries of the same file (by full path, case ignored) are one.</summary>
    public class RnfileEqualityComparer : System.Collections.Generic.IEqualityComparer<RnFile>
    {
        public static RnfileEqualityComparer Default { get; } = new RnfileEqualityComparer();

        public bool Equals(RnFile x, RnFile y) => string.Equals(x?.FullPath, y?.FullPath, StringComparison.OrdinalIgnoreCase);

        public int GetHashCode(RnFile obj) => StringComparer.OrdinalIgnoreCase.GetHashCode(obj.FullPath);
    }
}

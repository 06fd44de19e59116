/*
 * Lists output device names for the WASAPI, DirectSound and WaveOut back ends, and maps a chosen
 * name back to what each back end needs to open it. Each list starts with a fixed default label,
 * followed by the names the system reports, and is built once when the class is first used. Each
 * lookup treats null, empty, the default label and a name not found the same way: it falls back to
 * the system default. That default is the console render endpoint, DSDEVID_DefaultPlayback or
 * device number -1. Names are matched exactly, so with duplicate names the first match wins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NAudio.CoreAudioApi;
using NAudio.Wave;
using NLog;

namespace Cydevex.RealNarrators.Audio.Player
{
    public static class PlayerDevice
    {
        /// <summary>
        /// These labels head the name lists and are recognised again by the lookups; passing a
        /// string equal to one of them selects the system default device.
        /// </summary>
        public static readonly string WasapiDefault = "既定のWasapi出力デバイス";
        public static readonly string DirectSoundDefault = "既定のDirectSound出力デバイス";
        public static readonly string WaveOutDefault = "既定のWaveOut出力デバイス";

        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// ToList drains the iterator during type initialization, so devices attached or removed
        /// later do not appear in this list.
        /// </summary>
        public static IReadOnlyList<string> WasapiDeviceNames { get; } = GetWasapiDeviceNames().ToList().AsReadOnly();

        private static IEnumerable<string> GetWasapiDeviceNames()
        {
            try
            {
                // The default label is yielded before any device enumeration, so it always sits at
                // index 0. The finally block logs once the list has been fully drained.
                yield return WasapiDefault;

                using var enumerator = new MMDeviceEnumerator();
                foreach (var d in enumerator.EnumerateAudioEndPoints(DataFlow.Render, DeviceState.Active))
                {
                    _logger.Debug($"Wasapiデバイス: Name={d.DeviceFriendlyName}");
                    yield return d.DeviceFriendlyName;
                }
            }
            finally
            {
                _logger.Trace($"WasapiOut音声出力デバイス初期化完了");
            }
        }

        /// <summary>
        /// Captured once, like the WASAPI list; each entry is a DirectSound device Description, the
        /// same text GetDirectSoundDeviceId matches against.
        /// </summary>
        public static IReadOnlyList<string> DirectSoundDeviceNames { get; } = GetDirectSoundDeviceNames().ToList().AsReadOnly();

        private static IEnumerable<string> GetDirectSoundDeviceNames()
        {
            try
            {
                yield return DirectSoundDefault;

                foreach (var d in DirectSoundOut.Devices)
                {
                    _logger.Debug($"DirectSoundデバイス: Description={d.Description}, GUID={d.Guid}");
                    yield return d.Description;
                }
            }
            finally
            {
                _logger.Trace($"DirectSound音声出力デバイス初期化完了");
            }
        }

        public static IReadOnlyList<string> WaveOutDeviceNames { get; } = GetWaveOutDeviceNames().ToList().AsReadOnly();

        private static IEnumerable<string> GetWaveOutDeviceNames()
        {
            try
            {
                yield return WaveOutDefault;
                // Device i appears at list position i + 1, because the default label occupies
                // position 0.
                for (var i = 0; i < WaveOut.DeviceCount; i++)
                {
                    var capabilities = WaveOut.GetCapabilities(i);
                    _logger.Debug($"WaveOutデバイス: Name={capabilities.ProductName}, Index={i}");
                    yield return capabilities.ProductName;
                }
            }
            finally
            {
                _logger.Trace("WaveOut音声出力デバイス初期化完了");
            }
        }

        /// <summary>
        /// Looks only at active render endpoints, matching on DeviceFriendlyName, the same text the
        /// WASAPI name list shows.
        /// </summary>
        public static MMDevice GetWasapiDevice(string wasapiDeviceName)
        {
            using var enumerator = new MMDeviceEnumerator();
            if (string.IsNullOrEmpty(wasapiDeviceName))
            {
                _logger.Debug("wasapiDeviceName == null");
                return enumerator.GetDefaultAudioEndpoint(DataFlow.Render, Role.Console);
            }

            if (wasapiDeviceName == WasapiDefault)
            {
                _logger.Debug("wasapiDeviceName == WasapiDefault");
                return enumerator.GetDefaultAudioEndpoint(DataFlow.Render, Role.Console);
            }

            // Takes the first active endpoint whose friendly name equals the given name; if there
            // is none, it falls through to the default endpoint below.
            var device = enumerator.EnumerateAudioEndPoints(DataFlow.Render, DeviceState.Active)
                .FirstOrDefault(e => e.DeviceFriendlyName == wasapiDeviceName);
            if (device != null)
            {
                _logger.Debug($"wasapiDeviceName => {device.DeviceFriendlyName}");
                return device;
            }

            _logger.Debug("wasapiDeviceName => GetDefaultAudioEndpoint(DataFlow.Render, Role.Console)");
            var defWasapiDevice = enumerator.GetDefaultAudioEndpoint(DataFlow.Render, Role.Console);
            return defWasapiDevice;
        }

        /// <summary>
        /// Resolves a Description from the DirectSound list to its device GUID; any name that does
        /// not match maps to DSDEVID_DefaultPlayback.
        /// </summary>
        public static Guid GetDirectSoundDeviceId(string directSoundDeviceName)
        {
            if (string.IsNullOrEmpty(directSoundDeviceName))
            {
                _logger.Debug("directSoundDeviceName == null");
                return DirectSoundOut.DSDEVID_DefaultPlayback;
            }

            if (directSoundDeviceName == DirectSoundDefault)
            {
                _logger.Debug("directSoundDeviceName == DirectSoundDefault");
                return DirectSoundOut.DSDEVID_DefaultPlayback;
            }

            var device = DirectSoundOut.Devices.FirstOrDefault(e => e.Description == directSoundDeviceName);
            if (device != null)
            {
                _logger.Debug($"{nameof(directSoundDeviceName)} == {device.Guid}");
                return device.Guid;
            }

            _logger.Debug("directSoundDeviceName == DSDEVID_DefaultPlayback");
            return DirectSoundOut.DSDEVID_DefaultPlayback;
        }

        /// <summary>
        /// Returns the WaveOut device index whose ProductName matches, for example 1 for the second
        /// device reported. -1 asks WaveOut for the default device and is returned for null, empty,
        /// the default label or no match.
        /// </summary>
        public static int GetWaveOutDeviceNumber(string waveDeviceName)
        {
            if (string.IsNullOrEmpty(waveDeviceName))
            {
                _logger.Debug("waveDeviceName == null");
                return -1;
            }

            if (waveDeviceName == WaveOutDefault)
            {
                _logger.Debug("waveDeviceName == WaveOutDefault");
                return -1;
            }

            var mmCnt = WaveOut.DeviceCount;
            for (var i = 0; i < mmCnt; i++)
            {
                var capabilities = WaveOut.GetCapabilities(i);
                if (capabilities.ProductName == waveDeviceName)
                {
                    _logger.Debug($"{nameof(waveDeviceName)}  => {i}");
                    return i;
                }
            }

            _logger.Debug($"{nameof(waveDeviceName)}  => {-1}");
            return -1;
        }
    }
}

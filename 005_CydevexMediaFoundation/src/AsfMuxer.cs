/*
 * Merges an audio-only ASF file and a video-only ASF file into one ASF file with two streams:
 * video as stream 1 and audio as stream 2. Mux reads each input's header, builds an output profile
 * from the first video and first audio stream configurations, and gives each input to its own
 * splitter. CompositeReader pulls samples from two AsfSplitterWrapper instances and hands them to
 * the multiplexer in timestamp order. The multiplexer's packets are collected in a temporary file.
 * SaveAsf then writes a freshly generated header followed by that file's contents to the output
 * path.
 */
using System;
using System.IO;
using MediaFoundation;
using MediaFoundation.Interop;
using MediaFoundation.Misc;
using Microsoft.Extensions.Logging;

namespace Cydevex.MediaFoundation
{
    public static class AsfMuxer
    {
        /// <summary>
        /// Shared by every method in the class for error, information, debug and trace messages.
        /// </summary>
        public static ILogger _logger = LogManager.GetLogger(nameof(AsfMuxer));

        /// <summary>
        /// Both inputs must exist; a missing one is logged and raised as FileNotFoundException
        /// before any Media Foundation work starts. An existing output file is only logged, because
        /// SaveAsf opens the output with DeleteIfExist.
        /// </summary>
        public static void Mux(string audio, string video, string output)
        {

            if (!File.Exists(audio))
            {
                _logger.LogError("Input file {0} not available. ", audio);
                throw new FileNotFoundException(null, audio);
            }
            if (!File.Exists(video))
            {
                _logger.LogError("Input file {0} not available. ", video);
                throw new FileNotFoundException(null, video);
            }
            if (File.Exists(output))
            {
                _logger.LogInformation("output file {0} already exists.", output);
            }

            _logger.LogDebug("Audio Input: {0} Video Input: {1} => Output: {2}", audio, video, output);

            // The temporary file sits next to the output and has a .tmp extension, so an output of
            // C:\v\out.asf uses C:\v\out.tmp.
            var dirName = Path.GetDirectoryName(output);
            var fileName = Path.GetFileNameWithoutExtension(output);
            var tmpFileName = Path.Combine(dirName!, fileName + ".tmp");

            try
            {

                // Startup must come before every Media Foundation call below, and the outer
                // finally pairs it with Shutdown even if a later step throws.
                MF.Startup();

                IMFByteStream audioStream = null!, videoStream = null!, tempFileStream = null!;
                IMFASFContentInfo audioContentInfo = null!, videoContentInfo = null!, destContentInfo = null!;
                IMFASFProfile audioProfile = null!, videoProfile = null!, destProfile = null!;
                IMFASFSplitter audioSplitter = null!, videoSplitter = null!;
                IMFASFMultiplexer multiplexer = null!;

                try
                {
                audioStream = OpenFile(audio);
                videoStream = OpenFile(video);

                // Each call leaves its byte stream just past the ASF header; the media data
                // offsets from GetMediaData are used later to seek explicitly.
                audioContentInfo = ReadAsfContentInfo(audioStream);
                videoContentInfo = ReadAsfContentInfo(videoStream);

                audioContentInfo.GetProfile(out audioProfile);
                videoContentInfo.GetProfile(out videoProfile);

                // These fixed numbers are both the stream numbers written into the output profile
                // and the numbers CompositeReader attaches to each sample, so the two uses must
                // stay equal.
                const short audioStreamNumber = 2;
                const short videoStreamNumber = 1;

                var (audioStart, audioLength) = audioContentInfo.GetMediaData();
                var (videoStart, videoLength) = videoContentInfo.GetMediaData();

                destProfile = CreateProfile(videoContentInfo, audioContentInfo, videoStreamNumber, audioStreamNumber);

                destContentInfo = CreateContentInfo(destProfile, videoContentInfo, audioContentInfo);

                audioSplitter = CreateSplitter(audioContentInfo);
                videoSplitter = CreateSplitter(videoContentInfo);

                // Each splitter is limited to one stream, the first audio or first video stream of
                // its file, so GetNextSample yields only that stream's samples.
                var audioStreamNum = audioProfile.GetFirstAudioStreamIndex();
                audioSplitter.SelectStreams(new[] { audioStreamNum }, (short)1);
                var videoStreamNum = videoProfile.GetFirstVideoStreamIndex();
                videoSplitter.SelectStreams(new []{ videoStreamNum }, (short)1);

                // The temporary file is opened read-write because SaveAsf later rewinds it and
                // copies it into the output.
                tempFileStream = CreateFile(tmpFileName);
                multiplexer = CreateMultiplexer(destContentInfo);

                    // The splitters are flushed before seeking each byte stream to the start of
                    // its media data, so parsing begins at the first data packet.
                    videoSplitter.Flush();
                    audioSplitter.Flush();

                    videoStream.SetCurrentPosition(videoStart);
                    audioStream.SetCurrentPosition(audioStart);

                    using var videoInput = new AsfSplitterWrapper(videoStream, videoSplitter, videoLength);
                    using var audioInput = new AsfSplitterWrapper(audioStream, audioSplitter, audioLength);

                    // The constructor already reads the first sample from each input.
                    var sampleReader = new CompositeReader(videoInput, videoStreamNumber, audioInput, audioStreamNumber);

                    // Each sample is passed on in the order CompositeReader chooses. The loop owns
                    // the returned sample and releases it after ProcessSample, even if
                    // ProcessSample throws.
                    while (sampleReader.Read(out var streamNum, out var sample, out var timeStamp))
                    {
                        try
                        {
                            multiplexer.ProcessSample(streamNum, sample, 0);
                        }
                        finally
                        {
                            ComClass.SafeRelease(ref sample);
                        }
                    }
                    // Packets the multiplexer already has are written first. Flush then makes it
                    // packetize whatever samples are still queued, and the second WriteTo writes
                    // those packets too.
                    multiplexer.WriteTo(tempFileStream);
                    multiplexer.Flush();
                    multiplexer.WriteTo(tempFileStream);

                    // End stores the final values, such as duration and packet count, in
                    // destContentInfo. It must run before SaveAsf because SaveAsf builds the
                    // output header from that object.
                    multiplexer.End(destContentInfo);

                    SaveAsf(destContentInfo, tempFileStream, output);
                }
                finally
                {
                    // Every COM object created above is released here, whether the copy succeeded
                    // or not.
                    ComClass.SafeRelease(ref multiplexer);
                    ComClass.SafeRelease(ref tempFileStream);
                    ComClass.SafeRelease(ref audioSplitter);
                    ComClass.SafeRelease(ref videoSplitter);
                    ComClass.SafeRelease(ref destContentInfo);
                    ComClass.SafeRelease(ref destProfile);
                    ComClass.SafeRelease(ref audioProfile);
                    ComClass.SafeRelease(ref videoProfile);
                    ComClass.SafeRelease(ref audioContentInfo);
                    ComClass.SafeRelease(ref videoContentInfo);
                    ComClass.SafeRelease(ref audioStream);
                    ComClass.SafeRelease(ref videoStream);
                    File.Delete(tmpFileName);
                }

            }
            finally
            {
                MF.Shutdown();
            }
        }

        private static IMFByteStream OpenFile(string path)
        {

            _logger.LogTrace("Opening file " + path + ".");
            // The input is opened read-only and must already exist.
            MF.CreateFile(path, MFFileAccessMode.Read, MFFileOpenMode.FailIfNotExist, MFFileFlags.None, out var stream);
            return stream;
        }

      
        private static IMFASFContentInfo ReadAsfContentInfo(IMFByteStream byteStream)
        {
            // Read first 30 bytes, to know #bytes to read for content info
            var contentInfo = MF.CreateASFContentInfo();
            // An ASF header object starts with a fixed 30-byte prefix that includes the header's
            // total size. GetHeaderSize needs only these bytes, and ParseHeader is given them at
            // offset 0.
            var buffer = MF.CreateMemoryBuffer(30);
            byteStream.ReadTo(buffer, 30);
            contentInfo.GetHeaderSize(buffer, out var headerSize);
            contentInfo.ParseHeader(buffer, 0);
            ComClass.SafeRelease(ref buffer);

            // The rest of the header is read in a second buffer and parsed at offset 30,
            // continuing where the first chunk ended. If the header is 5000 bytes, this reads 4970
            // more.
            var headerRemaining = (int)(headerSize - 30);
            buffer = MF.CreateMemoryBuffer(headerRemaining);
            byteStream.ReadTo(buffer, headerRemaining);

            contentInfo.ParseHeader(buffer, 30);

            ComClass.SafeRelease(ref buffer);

            return contentInfo;
        }

        private static IMFASFSplitter CreateSplitter(IMFASFContentInfo contentInfo)
        {
            // The splitter is initialized with the parsed header so it can turn the file's data
            // packets into samples.
            var splitter = MF.CreateASFSplitter();
            splitter.Initialize(contentInfo);
            return splitter;
        }

        // create IMFASFProfile for output ASF from videoSourceContentInfo and audioSourceContentInfo
        // Output stream numbers, of stream created from videoContentInfo and audioContentInfo,
        //   is videoStreamNumber, and also audioStreamNumber.
        private static IMFASFProfile CreateProfile(IMFASFContentInfo videoSourceContentInfo, IMFASFContentInfo audioSourceContentInfo, short videoStreamNumber, short audioStreamNumber)
        {
            // Stream configurations are cloned and renumbered, so the output can give the video
            // stream number 1 and the audio stream number 2 whatever numbers they had in their own
            // files.
            var profile = MF.CreateASFProfile();

            videoSourceContentInfo.GetProfile(out var videoProfile);
            var videoStreamConf = videoProfile.GetFirstVideoStream();
            videoStreamConf.GetPayloadExtensionCount(out short videoExtensionCount);
            videoStreamConf.GetMediaType(out var videoType);

            audioSourceContentInfo.GetProfile(out var audioProfile);
            // The audio source profile's mutual-exclusion objects are removed before its first
            // audio stream configuration is taken.
            audioProfile.RemoveMutexes();
            var audioStreamConf = audioProfile.GetFirstAudioStream();
            audioStreamConf.GetPayloadExtensionCount(out short audioExtensionCount);
            audioStreamConf.GetMediaType(out var audioType);

            videoStreamConf.Clone(out var outputVideoStreamConf);
            outputVideoStreamConf.SetStreamNumber(videoStreamNumber);

            // Video is added to the profile first, then audio.
            profile.SetStream(outputVideoStreamConf);

            audioStreamConf.Clone(out var outputAudioStreamConf);
            outputAudioStreamConf.SetStreamNumber(audioStreamNumber);

            profile.SetStream(outputAudioStreamConf);

            ComClass.SafeRelease(ref outputAudioStreamConf);
            ComClass.SafeRelease(ref outputVideoStreamConf);
            ComClass.SafeRelease(ref audioType);
            ComClass.SafeRelease(ref audioStreamConf);
            ComClass.SafeRelease(ref audioProfile);
            ComClass.SafeRelease(ref videoType);
            ComClass.SafeRelease(ref videoStreamConf);
            ComClass.SafeRelease(ref videoProfile);

            return profile;
        }

        /// <summary>
        /// Logs every attribute of the profile and then, through the overload below, every
        /// attribute of each stream configuration.
        /// </summary>
        private static void Probe(IMFASFProfile profile)
        {
            profile.GetCount(out var count);
            for (int i = 0; i < count; ++i)
            {
                profile.GetItemByIndex(i, out var guid, out var ptr);
                _logger.LogInformation("#{0} {1}={2}", i, guid, ptr);
            }

            profile.GetStreamCount(out var numStreams);
            for (int i = 0; i < numStreams; ++i)
            {
                profile.GetStream(i, out var streamNumber, out var streamConfig);
                Probe(streamConfig);
            }
        }

        private static void Probe(IMFASFStreamConfig config)
        {
            config.GetCount(out var count);
            for (int i = 0; i < count; ++i)
            {
                config.GetItemByIndex(i, out var guid, out var value);
                _logger.LogInformation("#{0} {1}={2}", i, guid, value);
            }
        }

        /// <summary>
        /// Only the profile shapes the new content info; the header values that End adds later
        /// complete it.
        /// </summary>
        private static IMFASFContentInfo CreateContentInfo(IMFASFProfile profile, IMFASFContentInfo video, IMFASFContentInfo audio)
        {
            var contentInfo = MF.CreateASFContentInfo();
            contentInfo.SetProfile(profile);

            return contentInfo;
        }

        private static IMFASFMultiplexer CreateMultiplexer(IMFASFContentInfo contentInfo)
        {

            var multiplexer = MF.CreateASFMultiplexer();
            multiplexer.Initialize(contentInfo);
            // With AutoAdjustBitrate, the multiplexer adjusts bitrate values when samples exceed
            // the configured ones, instead of failing.
            multiplexer.SetFlags(MFASFMultiplexerFlags.AutoAdjustBitrate);

            return multiplexer;
        }

        private static IMFByteStream CreateFile(string path)
        {
            // DeleteIfExist replaces any file left over from an earlier run.
            return MF.CreateFile(path, MFFileAccessMode.ReadWrite, MFFileOpenMode.DeleteIfExist, MFFileFlags.None);
        }

        /// <summary>
        /// The output is the generated header followed by the packets in the temporary file.
        /// </summary>
        private static void SaveAsf(IMFASFContentInfo contentInfo, IMFByteStream tempFileStream, string destPath)
        {
            var destFileStream = MF.CreateFile(destPath, MFFileAccessMode.ReadWrite, MFFileOpenMode.DeleteIfExist,
                MFFileFlags.None);

            // The first GenerateHeader call, with no buffer, only reports the required size. The
            // second call fills a buffer of exactly that size.
            contentInfo.GenerateHeader(null, out var headerSize);
            var buf = MF.CreateMemoryBuffer(headerSize);
            contentInfo.GenerateHeader(buf, out headerSize);

            buf.WriteTo(destFileStream);
            ComClass.SafeRelease(ref buf);

            // The temporary stream is rewound because its position is still at the end after the
            // multiplexer's writes.
            tempFileStream.SetCurrentPosition(0);
            tempFileStream.AppendTo(destFileStream);
            ComClass.SafeRelease(ref destFileStream);
        }

        /// <summary>
        /// Merges two sample sources into one sequence ordered by sample time, holding one sample
        /// from each source ahead of time.
        /// </summary>
        internal class CompositeReader
        {
            private readonly AsfSplitterWrapper _video;
            private readonly short _videoStreamNum;
            private readonly AsfSplitterWrapper _audio;
            private readonly short _audioStreamNum;

            public CompositeReader(AsfSplitterWrapper video, short videoStreamNum, AsfSplitterWrapper audio, short audioStreamNum)
            {
                _video = video;
                _videoStreamNum = videoStreamNum;
                _audio = audio;
                _audioStreamNum = audioStreamNum;

                // The lookahead samples are primed here, so the first Read can compare them at
                // once.
                ReadVideo();
                ReadAudio();
            }

            /// <summary>
            /// Wraps a sample with its time and duration, each set to -1 when the sample does not
            /// report it.
            /// </summary>
            class Sample
            {
                public Sample(IMFSample sample)
                {
                    MfSample = sample;
                    if (sample.GetSampleTime(out long time) == HResult.S_OK)
                    {
                        Time = time;
                    }
                    else Time = -1;

                    if (sample.GetSampleDuration(out long dur) == HResult.S_OK)
                    {
                        Duration = dur;
                    }
                    else Duration = -1;
                }

                public IMFSample MfSample { get; }

                public long Time { get; }
                public long Duration { get; }
            }

            private Sample LastVideoSample { get; set; }

            private Sample LastAudioSample { get; set; }

            /// <summary>
            /// Returns false once both lookaheads are null. Otherwise it hands out the held sample
            /// of the chosen stream and refills that stream's lookahead, so ownership of the
            /// returned sample passes to the caller.
            /// </summary>
            public bool Read(out short targetStreamNum, out IMFSample sample, out long timeStamp)
            {

                if (LastVideoSample == null && LastAudioSample == null)
                {
                    targetStreamNum = -1;
                    sample = null!;
                    timeStamp = 0;
                    return false; // both are nulls
                }
                
               
                // Once one input is exhausted, the other is drained on its own without comparing
                // times.
                if (LastVideoSample == null)
                { // Audio exists
                    targetStreamNum = _audioStreamNum;
                    sample = LastAudioSample.MfSample;
                    timeStamp = LastAudioSample.Time;
                    ReadAudio();
                    return true;
                }

                if (LastAudioSample == null)
                { // Video exists
                    targetStreamNum = _videoStreamNum;
                    sample = LastVideoSample.MfSample;
                    timeStamp = LastVideoSample.Time;
                    ReadVideo();
                    return true;
                }

                // The earlier time wins, and a tie goes to video. For example, video at 333666 and
                // audio at 232199 sends audio first. A sample whose time is -1 sorts before all
                // timed samples.
                if (LastVideoSample.Time <= LastAudioSample.Time)
                {
                    targetStreamNum = _videoStreamNum;
                    sample = LastVideoSample.MfSample;
                    timeStamp = LastVideoSample.Time;
                    ReadVideo();
                }
                else
                {
                    targetStreamNum = _audioStreamNum;
                    sample = LastAudioSample.MfSample;
                    timeStamp = LastAudioSample.Time;
                    ReadAudio();
                }

                return true;
            }

            private void ReadVideo()
            {
                var sample = _video.Read();
                if (sample == null)
                {
                    // A null lookahead marks this input as finished, and Read checks for it.
                    LastVideoSample = null!;
                    return;
                }
                LastVideoSample = new Sample(sample);
            }
            private void ReadAudio()
            {
                var sample = _audio.Read();
                if (sample == null)
                {
                    LastAudioSample = null!;
                    return;
                }
                LastAudioSample = new Sample(sample);
            }

        }

        /// <summary>
        /// Feeds one byte stream to its splitter in chunks, reading no more than the given media
        /// data length, and returns samples one at a time.
        /// </summary>
        internal class AsfSplitterWrapper : IDisposable
        {
            private readonly IMFByteStream _byteStream;
            private readonly IMFASFSplitter _splitter;
            private readonly long _length;
            private readonly int _bufferSize;
            private IMFMediaBuffer _buffer;

            /// <summary>
            /// The byte stream must already be positioned at the start of the media data; the
            /// wrapper reads onward from there.
            /// </summary>
            public AsfSplitterWrapper(IMFByteStream byteStream, IMFASFSplitter splitter, long length, int bufferSize = 1024 /* 1 KB */)
            {
                _byteStream = byteStream;
                _splitter = splitter;
                _length = length;
                _bufferSize = bufferSize;
                _buffer = MF.CreateMemoryBuffer(bufferSize);
            }

            /// <summary>
            /// Counts the bytes read so far, for comparison with the media data length.
            /// </summary>
            private int ReadSizeSum { get; set; } = 0;

            /// <summary>
            /// Returns a sample, or null when this input has no more.
            /// </summary>
            public IMFSample Read()
            {
                // Samples the splitter already has from earlier chunks are returned before more
                // data is read.
                _splitter.GetNextSample(out var flags, out var streamNum, out var sample);
                if (sample != null)
                    return sample;

                // Chunks are parsed until one yields a sample. A chunk may complete no sample, in
                // which case the next chunk is read.
                while (FillBuffer() > 0)
                {
                    _splitter.ParseData(_buffer, 0, 0);
                    _splitter.GetNextSample(out flags, out streamNum, out sample);
                    if (sample != null)
                        return sample;
                }
                
                // Once the media data is used up, the splitter is flushed and asked one last time.
                // A null here is how CompositeReader learns that this input has ended.
                _splitter.Flush();
                _splitter.GetNextSample(out flags, out streamNum, out sample);
                if (sample != null)
                    return sample;

                return null;
            }


            /// <summary>
            /// Releases only the chunk buffer; the byte stream and splitter are released by Mux.
            /// </summary>
            public void Dispose()
            {
                ComClass.SafeRelease(ref _buffer);
            }

            private int FillBuffer()
            {
                // With a length of 2500 and a buffer size of 1024, successive calls read 1024,
                // 1024 and 452 bytes, then return 0 with the buffer emptied.
                var remaining = _length - ReadSizeSum;
                if (remaining <= 0)
                {
                    _buffer.SetCurrentLength(0);
                    return 0;
                }

                var bufLen = (int)Math.Min(remaining, _bufferSize);
                var read = _byteStream.ReadTo(_buffer, bufLen);
                ReadSizeSum += read;
                return read;
            }
        }
    }
}

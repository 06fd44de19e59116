/*
 * Plays a list of WAV files back to back as one byte stream in a single fixed output format. Files
 * are opened lazily. When the open file runs dry, the next one is opened, resampled to WaveFormat
 * and wrapped in a DisposableWaveProvider that owns its reader and converter. Read keeps pulling
 * through Read2 until the caller's count is filled or the list is used up, so one call can span a
 * file boundary. Missing files and files that yield nothing are skipped, and at most one file is
 * open at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using NAudio.Wave;

using Cydevex.RealNarrators.Audio.Encoding;
using Cydevex.RealNarrators.Audio.Merging;


namespace Cydevex.RealNarrators.Audio.Wave
{

    public class ConcatFileWaveProvider : IWaveProvider, IDisposable
    {

        /// <summary>
        /// 
        /// WAVファイルのファイル名リストとそれらの音声データのフォーマットを指定してConcatFileWaveProviderオブジェクトを生成します。
        /// WAVファイル名リストの元ファイルとフォーマットが合わない場合は、自動で再サンプリングします。
        /// 
        /// </summary>
        /// <param name="wavFiles">WAVファイル名一覧</param>
        /// <param name="waveFormat">音声データフォーマット</param>
        public ConcatFileWaveProvider(IEnumerable<string> wavFiles, WaveFormat waveFormat)
        {
            WaveFormat = waveFormat;
            Files = wavFiles.ToList().AsReadOnly();
            // -1 means no file is open yet, so the first ReadNext moves to index 0.
            FileIndex = -1;

        }

        /// <summary>
        /// 
        /// WAVファイルのファイル名リストと、サンプリングレート、量子化ビット数、チャンネルを指定してConcatFileWaveProviderオブジェクトを生成します。
        /// WAVファイル名リストの元ファイルとフォーマットが合わない場合は、自動で再サンプリングします。
        /// 
        /// </summary>
        /// <param name="wavFiles">WAVファイル名リスト</param>
        /// <param name="samplingRate">サンプリングレート</param>
        /// <param name="bitDepth">量子化ビット数</param>
        /// <param name="channelCount">チャンネル数</param>
        public ConcatFileWaveProvider(IEnumerable<string> wavFiles, SamplingRate samplingRate, BitDepth bitDepth, ChannelCount channelCount)
        {
            WaveFormat = WaveFormatHelper.CreateWaveFormat(samplingRate, bitDepth, channelCount);
            Files = wavFiles.ToList().AsReadOnly();
            FileIndex = -1;
        }


        /// <summary>
        /// 読み込むWAVファイルのリスト
        /// </summary>
        public IList<string> Files { get; }

        /// <summary>
        /// 現在読み込んでいるWAVファイルのFiles上の添え字（インデックス）
        /// </summary>
        public int FileIndex { get; private set; }

        /// <summary>
        /// フォーマットが同じ音声群
        /// </summary>
        private DisposableWaveProvider? WaveProvider { get; set; }

        public WaveFormat WaveFormat { get; }


        public int Read(byte[] buffer, int offset, int count)
        {
            // Example: a request for 4096 bytes with 1000 bytes left in file A gets 1000 on the
            // first pass, then newStart moves on by 1000 and the next pass asks file B for 3096.
            var totalRead = 0;
            var newStart = offset;
            var newCount = count;

            while (true)
            {
                var read = Read2(buffer, newStart, newCount);

                // Zero from Read2 means every file is used up, so whatever has been gathered,
                // possibly 0, is returned.
                if (read <= 0)
                {
                    return totalRead;
                }

                totalRead += read;

                if (totalRead == count)
                {
                    return totalRead;
                }

                if (totalRead > count)
                {
                    // ここに来ることはないはず
                    return totalRead;
                }

                newCount = newCount - read;
                newStart = newStart + read;
            }

        }

        private int Read2(byte[] buffer, int offset, int count)
        {
            // A positive read from the open file is returned as is; 0 means that file is finished
            // or no file is open yet.
            if (ReadCurrent(buffer, offset, count, out var read))
            {
                return read;
            }

            // ReadNext returns false for a file that is missing or yields nothing, so this loop
            // keeps moving on until a file gives data or the list ends.
            while (!ReadNext(buffer, offset, count, out read))
            {
                // Do Nothing
            }

            return read;
        }


        private bool ReadCurrent(byte[] buffer, int offset, int count, out int read)
        {
            read = ReadCore(buffer, offset, count);
            return read > 0;
        }

        private bool ReadNext(byte[] buffer, int offset, int count, out int read)
        {
            // Once past the last file, this returns true with 0 bytes so that Read2 stops looping
            // and Read ends.
            if (FileIndex >= Files.Count)
            {
                read = 0;
                return true;
            }

            SelectNextWaveFile();

            read = ReadCore(buffer, offset, count);
            return read > 0;
        }

        private void SelectNextWaveFile()
        {
            // The previous file's reader and converter are released before the index moves on.
            if (WaveProvider != null)
            {
                WaveProvider.Dispose();
                WaveProvider = null;
            }

            FileIndex++;
            if (FileIndex >= Files.Count)
            {
                return;
            }

            var f = Files[FileIndex];
            // A missing file leaves WaveProvider null, so ReadCore returns 0 and ReadNext goes on
            // to the next entry.
            if (!File.Exists(f))
            {
                return;
            }

            // フォーマット統一ができるまで足し込む
            WaveProvider = new DisposableWaveProvider(new WaveFileReader(f)
                , w => new AacInterOperabilityResamplingWaveProvider(w, WaveFormat)
                );
        }

        private int ReadCore(byte[] buffer, int offset, int count)
        {
            // WaveProvider is null before the first file and after a missing one; returning 0 here
            // sends Read2 into ReadNext.
            if (WaveProvider == null)
            {
                return 0;
            }

            return WaveProvider.Read(buffer, offset, count);
        }

        /// <summary>
        /// Only the open file holds resources, because files not yet reached have no reader.
        /// </summary>
        public void Dispose()
        {
            WaveProvider?.Dispose();
            WaveProvider = null;
        }

    }

}

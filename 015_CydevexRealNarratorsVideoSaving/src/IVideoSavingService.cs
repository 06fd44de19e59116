using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using Cydevex.RealNarrators.Media;
using Cydevex.RealNarrators.Notification;
using Cydevex.RealNarrators.SlideEditing;

namespace Cydevex.RealNarrators.VideoSaving
{
    /// <summary>
    /// ビデオ保存の実装
    /// </summary>
    public interface IVideoSavingService
    {
        /// <summary>
        /// ビデオファイルの保存
        /// </summary>
        /// <param name="file">元ファイル</param>
        /// <param name="dest">保存先ファイル</param>
        /// <param name="videoSaveSettings">ビデオ保存設定</param>
        /// <param name="captionSettings">字幕設定情報</param>
        /// <param name="progress">プログレス通知</param>
        /// <param name="token">キャンセルトークン</param>
        Task<VideoSaveResult> SaveVideoPerFile(
            RnFile file,
            FileInfo dest,
            IVideoSaveSettings videoSaveSettings,
            ICaptionSettings captionSettings,
            IProgress<ProgressData> progress,
            CancellationToken token
        );

        /// <summary>
        /// ビデオファイルの保存
        /// </summary>
        /// <param name="file">元ファイル</param>
        /// <param name="dest">保存先ファイル</param>
        /// <param name="videoSaveSettings">ビデオ保存設定</param>
        /// <param name="captionSettings">字幕設定情報</param>
        /// <param name="progress">プログレス通知</param>
        /// <param name="token">キャンセルトークン</param>
        Task<VideoSaveResult> SaveVideoRange(
            RnSlideRange file,
            FileInfo dest,
            IVideoSaveSettings videoSaveSettings,
            ICaptionSettings captionSettings,
            IProgress<ProgressData> progress,
            CancellationToken token
        );

        /// <summary>
        /// ビデオファイルの保存
        /// </summary>
        /// <param name="file">元ファイル</param>
        /// <param name="dest">保存先ディレクトリ情報</param>
        /// <param name="videoSaveSettings">ビデオ保存設定</param>
        /// <param name="captionSettings">字幕設定情報</param>
        /// <param name="progress">プログレス通知</param>
        /// <param name="token">キャンセルトークン</param>
        Task<VideoSaveResult> SaveVideoPerSlide(
            RnFile file,
            DirectoryInfo dest,
            IVideoSaveSettings videoSaveSettings,
            ICaptionSettings captionSettings,
            IProgress<ProgressData> progress,
            CancellationToken token
        );
    }
}

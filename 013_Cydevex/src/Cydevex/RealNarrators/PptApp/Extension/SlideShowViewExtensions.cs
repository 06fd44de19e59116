using System;
using Microsoft.Office.Interop.PowerPoint;
using NLog;

namespace Cydevex.RealNarrators.PptApp.Extension
{
    /// <summary>
    /// SlideShowViewクラスの拡張メソッドを提供します。
    /// </summary>
    public static class SlideShowViewExtensions
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// スライドを取得します。
        /// null /　Comのnull -> null <br />
        /// 状態がスライドショー終了 -> null <br />
        /// SlideShowのSlideがnull /  Comのnull -> null <br />
        /// 取得成功 : スライド
        /// 例外 : null
        /// </summary>
        /// <param name="view">スライドショー</param>
        /// <returns>スライド</returns>
        public static Slide GetSlide(this SlideShowView view)
        {
            try
            {
                if (view.IsComNull())
                {
                    return null;
                }

                if (view.State == PpSlideShowState.ppSlideShowDone)
                {
                    return null;
                }

                if (view.Slide.IsComNull())
                {
                    return null;
                }

                return view.Slide;
            }
            catch (Exception e)
            {
                Logger.Error(e);
                return null;
            }
        }

        /// <summary>
        /// スライドショーが終了時にtrueを返します。
        /// null / Comのnull -> true
        /// LastSlideViewedがnull / Comのnull -> false
        /// Slideがnull / Comのnull -> true
        /// それ以外 -> false
        /// 例外 -> false
        /// </summary>
        /// <param name="view">スライドショー</param>
        /// <returns>判定結果</returns>
        public static bool IsEnd(this SlideShowView view)
        {
            try
            {
                if (view.IsComNull())
                {
                    return true;
                }

                if (view.LastSlideViewed.IsComNull())
                {
                    return false;
                }

                return view.Slide.IsComNull();
            }
            catch (Exception e)
            {
                Logger.Error(e);
                return false;
            }
        }
    }
}

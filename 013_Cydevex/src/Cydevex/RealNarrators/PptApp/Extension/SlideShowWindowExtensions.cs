/*
 * Guards access to a slide show window's View, so COM-null windows, COM-null views and exceptions
 * all become null, with exceptions logged.
 */
using System;
using Microsoft.Office.Interop.PowerPoint;
using NLog;

namespace Cydevex.RealNarrators.PptApp.Extension
{
    /// <summary>
    /// SlideShowWindowクラスの拡張メソッドを提供します。
    /// </summary>
    public static class SlideShowWindowExtensions
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Viewを取得します。<see cref="SlideShowWindow.View"/>
        /// nullもしくはComのnull -> null
        /// 取得成功 Viewオブジェクト
        /// 例外 null
        /// </summary>
        /// <param name="wn">ウィンドウオブジェクト</param>
        /// <returns>ビューオブジェクト</returns>
        public static SlideShowView GetView(this SlideShowWindow wn)
        {
            try
            {
                if (wn.IsComNull())
                {
                    return null;
                }

                // View is read here and again on return, and each read is a separate COM property
                // call.
                if (wn.View.IsComNull())
                {
                    return null;
                }

                return wn.View;
            }
            catch (Exception e)
            {
                // The error is logged, but callers only see null and cannot tell a failure from a
                // missing view.
                Logger.Error(e);
                return null;
            }
        }
    }
}

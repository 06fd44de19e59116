/*
 * Extension helpers that read a PowerPoint Slide's ID, its parent presentation and its animation
 * sequences. The ID and parent lookups log any exception and turn it, like a COM-null slide, into
 * a sentinel value of 0 or null. Sequence enumeration rethrows instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using NLog;

namespace Cydevex.RealNarrators.PptApp.Extension
{
    /// <summary>
    /// Slideクラスの拡張メソッドを提供します。
    /// </summary>
    public static class SlideExtensions
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// スライドIDを取得します。
        /// スライドIDはスライドごとにユニークなプロパティです。
        /// </summary>
        /// <param name="slide">スライド</param>
        /// <returns>取得成功時:スライドID 失敗時、引数がnull:0 取出し失敗時:0</returns>
        public static uint GetSlideId(this Slide slide)
        {
            try
            {
                // The null check runs first, so a slide that IsComNull reports as null returns 0
                // without its properties being read.
                if (slide.IsComNull())
                {
                    return 0;
                }

                // SlideID is an int, and unchecked reinterprets a negative value instead of
                // throwing, so -1 becomes 4294967295. Because 0 also signals failure, a returned 0
                // cannot be told apart from an ID of 0.
                return unchecked((uint)slide.SlideID);
            }
            catch (Exception e)
            {
                Logger.Error(e);
                return 0;
            }
        }

        /// <summary>
        /// スライドから親プレゼンテーションを取得します。
        /// </summary>
        /// <param name="slide">スライドスオブジェクト</param>
        /// <returns>パレゼンテーション</returns>
        public static Presentation GetParentPresentation(this Slide slide)
        {
            try
            {
                if (slide.IsComNull())
                {
                    return null;
                }

                // Parent is typed as object, and the pattern match yields null for any other
                // parent type instead of throwing a cast exception.
                if (slide.Parent is Presentation pp)
                {
                    return pp;
                }

                return null;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// スライドに含まれる全シーケンス<see cref="Sequence"/>を列挙します。
        /// </summary>
        /// <param name="slide">スライド</param>
        public static IEnumerable<Sequence> EnumerateSequences(this Slide slide)
        {
            try
            {
                // The main sequence comes first, followed by the interactive sequences; only
                // errors raised while building this are printed and rethrown.
                return EnumerableEx.Return(slide.TimeLine.MainSequence)
                    .Concat(slide.TimeLine.InteractiveSequences.AsEnumerable());
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }
    }
}

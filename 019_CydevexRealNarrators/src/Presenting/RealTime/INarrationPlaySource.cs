using Cydevex.RealNarrators.TextProcessing;
using System.Collections.Generic;

namespace Cydevex.RealNarrators.Presenting.RealTime
{
    /// <summary>
    /// 表情情報を読上げるための、読上げ情報を提供する。
    /// </summary>
    internal interface INarrationPlaySource
    {
        /// <summary>
        /// アニメーションの無い、読上げテキスト情報を取得する。
        /// </summary>
        IEnumerable<IReadingInfo> GetReadingInfos();

        /// <summary>
        /// このオブジェクトがGetReadingInfoで使用したテキスト情報を取得する。
        /// あらかじめGetReadingInfoを利用する必要がある。
        /// </summary>
        IEnumerable<IReadingInfo> GetPreviousReadingInfos();
    }

}

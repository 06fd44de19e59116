using Microsoft.Office.Interop.PowerPoint;

namespace Cydevex.RealNarrators.PptApp.Edit
{
    /// <summary>
    /// 字幕とその字幕の見た目を定義する情報を表現します。
    /// </summary>
    public class Caption : IEffectSource
    {
        /// <summary>
        /// 字幕の配置方法を定義する、<see cref="Edit.CaptionMode"/>を取得または設定します。
        /// </summary>
        public CaptionMode CaptionMode { get; set; }

        /// <summary>
        /// 字幕文字列を取得又は設定します。既定値は空白です。
        /// </summary>
        /// <value>既定値は空白です。</value>
        public string CaptionValue { get; set; } = "";

        /// <summary>
        /// 字幕の不透明度を取得又は設定します。
        /// </summary>
        /// <value>既定値は0.75です。</value>
        public float CaptionOpacity { get; set; } = 0.75f;

        /// <summary>
        /// 字幕の幅（百分率記法）を取得又は設定します。
        /// </summary>
        /// <value>既定値は20です。</value>
        public int CaptionWidthPercent { get; set; } = 20;

        /// <summary>
        /// 字幕の高さ（百分率記法）を取得又は設定します。
        /// </summary>
        /// <value>既定値は20です。</value>
        public int CaptionHeightPercent { get; set; } = 20;

        /// <summary>
        /// 字幕のフォント名を取得又は設定します。
        /// </summary>
        public string CaptionFontName { get; set; }

        /// <summary>
        /// 字幕のフォントサイズを取得又は設定します。
        /// </summary>
        /// <value>既定値は12です。</value>
        public float CaptionFontSize { get; set; } = 12f;

        /// <summary>
        /// 字幕のフォントの色を取得又は設定します。
        /// </summary>
        /// <value>既定値は白(16777215)です。</value>
        public int CaptionFontColor { get; set; } = 16777215;

        /// <summary>
        /// 字幕のフォントを斜体にするか取得又は設定します。既定値は<c>false</c>です。
        /// </summary>
        /// <value>既定値は<c>false</c>です。</value>
        public bool CaptionFontItalic { get; set; }

        /// <summary>
        /// 字幕のフォントを太字にするか取得又は設定します。
        /// </summary>
        /// <value>既定値は<c>false</c>です。</value>
        public bool CaptionFontBold { get; set; }

        /// <summary>
        /// 字幕の背景色を取得又は設定します。
        /// </summary>
        public int CaptionBackColor { get; set; }

        /// <summary>
        /// 字幕のオーソサイジングを有効にするかを取得又は設定します。
        /// </summary>
        /// <value>既定値は<c>true</c>です。</value>
        public bool AutoSize { get; set; } = true;
    }
}

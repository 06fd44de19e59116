/*
 * Kinds of line break: System, plus the explicit CR, LF and CRLF forms.
 */
namespace Cydevex.RealNarrators.Extensions
{
    /// <summary>
    /// 改行文字の種類
    /// </summary>
    public enum NewLine
    {
        System,
        Cr,
        Lf,
        Crlf
    }
}

/*
 * Holds only the name of a chapter for which an effect is to be added.
 */
namespace Cydevex.RealNarrators.SlideEditing
{
    /// <summary>
    /// chapter 追加用のエフェクト情報
    /// </summary>
    public class ChapterInfo
    {
        public ChapterInfo(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}

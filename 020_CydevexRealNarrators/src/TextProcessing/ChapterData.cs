/*
 * Keeps a chapter name fixed after construction; null passes through unchecked.
 */
namespace Cydevex.RealNarrators.TextProcessing
{
	internal class ChapterData
	{
		public ChapterData(string name)
		{
			Name = name;
		}

		public string Name { get; }
	}
}

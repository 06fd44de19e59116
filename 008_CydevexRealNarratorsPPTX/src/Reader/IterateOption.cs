/*
 * Names three iteration modes: None, Absolute and Percentage.
 */
namespace Cydevex.RealNarrators.PPTX.Reader
{
	public enum IterateOption
	{
		None,
		Absolute,
		Percentage
	}
}

/*
 * NotSet is explicitly 0, so it is the enum's default value; the other four follow as 1 to 4.
 */
namespace Cydevex.RealNarrators
{
    enum CompileOption
    {
        NotSet = 0,
        PremiumPlus,
        Premium,
        Express,
        Light
    }
}

/*
 * Stand-in for Dragablz's TabablzControl (the library is not served here): a plain WPF TabControl,
 * without tab tearing or reordering.
 */
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://dragablz.net/winfx/xaml/dragablz", "Dragablz")]

namespace Dragablz
{
    public class TabablzControl : TabControl
    {
    }
}

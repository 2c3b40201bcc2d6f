using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Styling;
using Daldevel.AvaloniaControls.Converters;

namespace Daldevel.AvaloniaTheme.MacOS.Internal;

/// <summary>
/// Named by x:Class in MacOsTheme.axaml; all styles come from that markup.
/// </summary>
internal class MacOsTheme : Styles
{
}

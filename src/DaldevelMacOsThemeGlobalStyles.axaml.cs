using Avalonia.Markup.Xaml;
using Avalonia.Styling;

namespace Daldevel.AvaloniaTheme.MacOS.Internal;

/// <summary>
/// The global (non-ControlTheme) styles of DaldevelMacOsThemeGlobalStyles.axaml, added after the base theme.
/// </summary>
internal class DaldevelMacOsThemeGlobalStyles : Styles
{
    public DaldevelMacOsThemeGlobalStyles()
    {
        AvaloniaXamlLoader.Load(this);
    }
}

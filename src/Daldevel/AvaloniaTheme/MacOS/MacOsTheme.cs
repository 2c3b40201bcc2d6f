using Avalonia.Styling;

namespace Daldevel.AvaloniaTheme.MacOS;

/// <summary>
/// The public way in: put it into Application.Styles after FluentTheme and the DataGrid's Fluent
/// theme, whose keys and control themes it reads.
/// </summary>
public class MacOsTheme : Styles
{
    public MacOsTheme()
    {
        Add(new Internal.MacOsThemeWithGlobalStyles());
    }
}

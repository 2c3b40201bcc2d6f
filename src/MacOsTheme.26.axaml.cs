using Avalonia;
using Avalonia.Markup.Xaml;
using Avalonia.Styling;

namespace Daldevel.AvaloniaTheme.MacOS.Internal;

partial class MacOsTheme : Styles
{
    /// <summary>
    /// Loads the paired .axaml markup into this Styles instance.
    /// </summary>
    public MacOsTheme()
    {
        AvaloniaXamlLoader.Load(this);
    }
}

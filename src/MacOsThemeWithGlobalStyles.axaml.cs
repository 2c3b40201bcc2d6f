/*
 * A style collection that loads its matching XAML markup into itself when it is constructed.
 */
using System;
using Avalonia.Markup.Xaml;
using Avalonia.Styling;

namespace Daldevel.AvaloniaTheme.MacOS.Internal;

internal partial class MacOsThemeWithGlobalStyles : Styles
{
    public MacOsThemeWithGlobalStyles(IServiceProvider? sp = null)
    {
        AvaloniaXamlLoader.Load(sp, this);
    }
}

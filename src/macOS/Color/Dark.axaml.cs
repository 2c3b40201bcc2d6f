using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace macOS.Color;

/// <summary>
/// The dark colour set of the theme, registered as its Dark theme dictionary.
/// </summary>
internal class Dark : ResourceDictionary
{
    public Dark()
    {
        AvaloniaXamlLoader.Load(this);
    }
}

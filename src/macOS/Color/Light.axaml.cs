using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace macOS.Color;

/// <summary>
/// The light colour set of the theme, registered as its Light theme dictionary.
/// </summary>
internal class Light : ResourceDictionary
{
    public Light()
    {
        AvaloniaXamlLoader.Load(this);
    }
}

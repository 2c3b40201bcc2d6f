using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Styling;
// ReSharper disable once CheckNamespace
namespace Daldevel.AvaloniaTheme.MacOS.Internal;
// ReSharper disable once UnusedType.Global
internal partial class MacOsTheme: Styles
{
public override void Add(IStyle style)
{
// Fills the light and dark colour sets only once, on the first style added; later adds find them
// present and leave them as they are.
if (ThemeDictionaries.Count == 0)
{
ThemeDictionaries["Light"] = new macOS.Color.Light();
ThemeDictionaries["Dark"] = new macOS.Color.Dark();
}
base.Add(style);
}

private static Border BuildAdornerLayerBorder()
{
var border = new Border();
// Dynamic resource lookup lets the theme and rounding follow whichever theme variant is active.
border.Bind(StyledElement.ThemeProperty, new DynamicResourceExtension("AdornerLayerBorder"));
border.Bind(Border.CornerRadiusProperty, new DynamicResourceExtension("ToggleSwitchIndicatorCornerRadius"));
return border;
}
}

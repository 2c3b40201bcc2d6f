/*
 * Creates a Border whose theme and corner radius bind to named dynamic resources, so both follow
 * later resource changes.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Styling;
// ReSharper disable once CheckNamespace
namespace Daldevel.AvaloniaTheme.MacOS.Internal;
// ReSharper disable once UnusedType.Global
internal partial class MacOsTheme: Styles
{
private static Border BuildAdornerLayerBorder()
{
var border = new Border();
border.Bind(StyledElement.ThemeProperty, new DynamicResourceExtension("AdornerLayerBorder"));
// The radius comes from the toggle-switch indicator's resource key.
border.Bind(Border.CornerRadiusProperty, new DynamicResourceExtension("ToggleSwitchIndicatorCornerRadius"));
return border;
}
}

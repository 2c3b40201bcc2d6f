/*
 * Builds a ToggleButton control theme that starts from the "FluentTextBoxButton" theme and swaps
 * its template for one ContentPresenter that shows the button's background, content and padding.
 */
using Avalonia.Styling;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Media;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Media.Immutable;
using Avalonia.Layout;
using Avalonia.Media.Imaging;
using Avalonia.Controls.Presenters;

namespace Daldevel.AvaloniaTheme.MacOS.Internal;

internal partial class MacOsTheme : Styles
{
    private ControlTheme BuildTextBoxToggleButtonTheme()
    {
        // If the resource is not a ControlTheme, the `as` cast leaves BasedOn null, so the theme
        // has no base.
        var ct = new ControlTheme(typeof(ToggleButton))
        {
            BasedOn = FindStaticResource("FluentTextBoxButton") as ControlTheme,
        };
        // The template makes a new presenter for each button and registers it in that template's
        // name scope under PART_ContentPresenter.
        ct.Add(new Setter
        {
            Property = TemplatedControl.TemplateProperty,
            Value = new FuncControlTemplate<ToggleButton>((_, scope) => new ContentPresenter()
            {
                Name = "PART_ContentPresenter",
                [!ContentPresenter.BackgroundProperty] = new TemplateBinding(TemplatedControl.BackgroundProperty).ProvideValue(),
                [!ContentPresenter.ContentProperty] = new TemplateBinding(ContentControl.ContentProperty),
                [!ContentPresenter.PaddingProperty] = new TemplateBinding(TemplatedControl.PaddingProperty),
            }.RegisterInNameScope(scope)),
        });
        return ct;
    }
}

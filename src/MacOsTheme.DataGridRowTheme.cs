/*
 * Builds, in code, the control theme for DataGrid rows. The row background binds to the owning
 * grid's RowBackground, and the row's visual tree comes from a deferred template builder. Nested
 * styles then reach into that template to restyle Border#ItemBorder for alternating and selected
 * rows, and the InvalidVisualElement rectangle for invalid rows.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Styling;
using Daldevel.AvaloniaControls.MarkupExtensions;


namespace Daldevel.AvaloniaTheme.MacOS.Internal;

internal partial class MacOsTheme
{
    private static ControlTheme BuildDataGridRowTheme(IServiceProvider serviceProvider)
    {
        var theme = new ControlTheme { TargetType = typeof(DataGridRow) };

        // The reflection binding is resolved against the nearest DataGrid ancestor at runtime, so
        // each row follows whatever RowBackground its own grid sets.
        theme.Add(new Setter
        {
            Property = TemplatedControl.BackgroundProperty,
            Value = new ReflectionBindingExtension("$parent[DataGrid].RowBackground").ProvideValue(serviceProvider)
        });

        // The deferred factory builds a fresh control tree each time the template is applied, so
        // rows never share visuals.
        theme.Add(new Setter
        {
            Property = TemplatedControl.TemplateProperty,
            Value = new ControlTemplate
            {
                Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(XamlBuilders.BuildDataGridRowTemplate, serviceProvider)
            }
        });

        // Alternating rows: ^:nth-child(2n) /template/ Border#ItemBorder
        var alternatingStyle = new Style
        {
            Selector = Selectors.Name(
                Selectors.OfType(
                    Selectors.Template(Selectors.NthChild(Selectors.Nesting(null), 2, 0)),
                    typeof(Border)),
                "ItemBorder")
        };
        // NthChild(2, 0) matches positions 2, 4, 6 and so on, so every second row gets this
        // background. The dynamic resource tracks theme changes.
        alternatingStyle.Add(new Setter
        {
            Property = Border.BackgroundProperty,
            Value = new DynamicResourceExtension("DataGridItemBackgroundAlternating").ProvideValue(serviceProvider)
        });
        theme.Add(alternatingStyle);

        // ^:invalid
        var invalidStyle = new Style
        {
            Selector = Selectors.Class(Selectors.Nesting(null), ":invalid")
        };
        // Opacity drops to 0.4 only while the row carries the :invalid pseudo-class.
        var invalidElementStyle = new Style
        {
            Selector = Selectors.Name(
                Selectors.OfType(Selectors.Template(Selectors.Nesting(null)), typeof(Rectangle)),
                "InvalidVisualElement")
        };
        invalidElementStyle.Add(new Setter { Property = Visual.OpacityProperty, Value = 0.4 });
        invalidStyle.Add(invalidElementStyle);
        theme.Add(invalidStyle);

        // ^:selected /template/ Border#ItemBorder
        var selectedStyle = new Style
        {
            Selector = Selectors.Name(
                Selectors.OfType(
                    Selectors.Template(Selectors.Class(Selectors.Nesting(null), ":selected")),
                    typeof(Border)),
                "ItemBorder")
        };
        // The extension receives the selected-background key and a second key,
        // SelectionInInactiveWindow.
        selectedStyle.Add(new Setter
        {
            Property = Border.BackgroundProperty,
            Value = new WindowActiveResourceTogglerExtension("DataGridItemBackgroundSelected", "SelectionInInactiveWindow").ProvideValue(serviceProvider)
        });
        theme.Add(selectedStyle);

        // The theme is only returned here, not registered.
        return theme;
    }
}

/*
 * Builds the Avalonia control theme for EditableComboBoxItem and the code-built template that the
 * theme applies. The theme extends any theme already registered for the item type. It adds setters
 * for margin, padding, corner radius and template, plus nested styles that target the template
 * parts PART_Background, CheckMark and PART_Text. BuildEditableComboBoxItemTemplate registers
 * those names in the template's name scope, so the selectors and the template must keep the same
 * names. The selected state reveals the check mark, and pointer-over recolours the background,
 * check mark and text with accent brushes.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.LogicalTree;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Styling;
using Avalonia.Threading;
using Daldevel.AvaloniaControls.Controls;


namespace Daldevel.AvaloniaTheme.MacOS.Internal;

partial class MacOsTheme : Styles
{
    private ControlTheme BuildEditableComboBoxItemTheme()
    {
        // Looks up a theme keyed by the item type, first in these styles and then in the
        // application resources. If neither has one, baseTheme stays null.
        if (!TryGetResource(typeof(EditableComboBoxItem), null, out object? baseTheme))
        {
            Application.Current?.TryGetResource(typeof(EditableComboBoxItem), null, out baseTheme);
        }

        // The "as" cast leaves BasedOn null when nothing was found or the resource is not a
        // ControlTheme, so the theme then stands alone.
        var theme = new ControlTheme(typeof(EditableComboBoxItem))
        {
            BasedOn = baseTheme as ControlTheme,
        };

        theme.Add(new Setter(InputElement.IsHitTestVisibleProperty, true));
        theme.Add(new Setter(Layoutable.MarginProperty, new Thickness(4, 0, 4, 0)));
        // A dynamic resource keeps the radius in step when the resource changes, for example on a
        // theme variant switch.
        theme.Add(new Setter(TemplatedControl.CornerRadiusProperty, new DynamicResourceExtension("ControlCornerRadius")));
        theme.Add(new Setter(TemplatedControl.PaddingProperty, new Thickness(10, 0, 10, 0)));
        // FuncControlTemplate calls the builder for each templated item, so every item gets its
        // own Border, Path and text block.
        theme.Add(new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<EditableComboBoxItem>(BuildEditableComboBoxItemTemplate)));

        // Matches only the Border named PART_Background inside the item's own template, not
        // borders in nested content.
        var backgroundStyle = new Style
        {
            Selector = Selectors.Nesting(null).Template().OfType(typeof(Border)).Name("PART_Background"),
        };
        backgroundStyle.Add(new Setter(Border.CornerRadiusProperty, new DynamicResourceExtension("ControlCornerRadius")));
        theme.Add(backgroundStyle);

        // While IsSelected is true, the check mark is filled and the background forced
        // transparent. The template's default fill is transparent, so the mark stays hidden until
        // selection.
        var selectedStyle = new Style
        {
            Selector = Selectors.Nesting(null).PropertyEquals(EditableComboBoxItem.IsSelectedProperty, true),
        };
        var selectedCheckMarkStyle = new Style
        {
            Selector = Selectors.Nesting(null).Template().OfType(typeof(Path)).Name("CheckMark"),
        };
        selectedCheckMarkStyle.Add(new Setter(Shape.FillProperty, new DynamicResourceExtension("ForegroundHighBrush")));
        selectedStyle.Add(selectedCheckMarkStyle);
        var selectedBackgroundStyle = new Style
        {
            Selector = Selectors.Nesting(null).Template().OfType(typeof(Border)).Name("PART_Background"),
        };
        selectedBackgroundStyle.Add(new Setter(Border.BackgroundProperty, Brushes.Transparent));
        selectedStyle.Add(selectedBackgroundStyle);
        theme.Add(selectedStyle);

        // Added after the selected style, so for an item that is both selected and hovered, this
        // accent background takes precedence over the selected style's transparent one.
        var pointerOverStyle = new Style
        {
            Selector = Selectors.Nesting(null).Class(":pointerover"),
        };
        var pointerOverBackgroundStyle = new Style
        {
            Selector = Selectors.Nesting(null).Template().OfType(typeof(Border)).Name("PART_Background"),
        };
        pointerOverBackgroundStyle.Add(new Setter(Border.BackgroundProperty, new DynamicResourceExtension("ControlBackgroundAccentRaisedBrush")));
        pointerOverStyle.Add(pointerOverBackgroundStyle);
        // Also requires IsSelected, so hovering an unselected item keeps its check mark invisible.
        var pointerOverCheckMarkStyle = new Style
        {
            Selector = Selectors.Nesting(null).PropertyEquals(EditableComboBoxItem.IsSelectedProperty, true).Template().OfType(typeof(Path)).Name("CheckMark"),
        };
        pointerOverCheckMarkStyle.Add(new Setter(Shape.FillProperty, new DynamicResourceExtension("ControlForegroundAccentHighBrush")));
        pointerOverStyle.Add(pointerOverCheckMarkStyle);
        var pointerOverTextStyle = new Style
        {
            Selector = Selectors.Nesting(null).Template().OfType(typeof(SearchHighlightTextBlock)).Name("PART_Text"),
        };
        pointerOverTextStyle.Add(new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("ControlForegroundAccentHighBrush")));
        // Both the plain and the highlighted runs get the same accent brush, so highlighted
        // matches don't disappear against the accent background.
        pointerOverTextStyle.Add(new Setter(SearchHighlightTextBlock.HighlightForegroundProperty, new DynamicResourceExtension("ControlForegroundAccentHighBrush")));
        pointerOverStyle.Add(pointerOverTextStyle);
        theme.Add(pointerOverStyle);

        return theme;
    }

    private static Control BuildEditableComboBoxItemTemplate(EditableComboBoxItem item, INameScope scope)
    {
        var background = new Border { Name = "PART_Background" }.RegisterInNameScope(scope);
        // Forwards the item's Padding (10,0,10,0 from the theme) to the Border, so the content is
        // inset inside the hover background.
        background.Bind(Decorator.PaddingProperty, new TemplateBinding(TemplatedControl.PaddingProperty), BindingPriority.Template);

        var panel = new StackPanel();
        background.Child = panel;
        panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal, BindingPriority.Template);
        panel.SetValue(StackPanel.SpacingProperty, 5d, BindingPriority.Template);

        var checkMark = new Path { Name = "CheckMark" }.RegisterInNameScope(scope);
        panel.Children.Add(checkMark);
        checkMark.SetValue(Layoutable.WidthProperty, 10d, BindingPriority.Template);
        checkMark.SetValue(Layoutable.HeightProperty, 10d, BindingPriority.Template);
        checkMark.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center, BindingPriority.Template);
        checkMark.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
        // The geometry comes from the CheckMarkPath resource. With Stretch.Fill and the fixed
        // 10×10 size, it is scaled into that box whatever its native size.
        checkMark.Bind(Path.DataProperty, new DynamicResourceExtension("CheckMarkPath"));
        // Set at Template priority, so the selected and pointer-over style triggers can override
        // this transparent fill.
        checkMark.SetValue(Shape.FillProperty, Brushes.Transparent, BindingPriority.Template);
        // Pinned left-to-right so the check mark is not mirrored in right-to-left layouts.
        checkMark.SetValue(Visual.FlowDirectionProperty, FlowDirection.LeftToRight, BindingPriority.Template);
        checkMark.SetValue(Shape.StretchProperty, Stretch.Fill, BindingPriority.Template);

        var textPanel = new StackPanel();
        panel.Children.Add(textPanel);
        textPanel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal, BindingPriority.Template);
        textPanel.SetValue(StackPanel.SpacingProperty, 5d, BindingPriority.Template);
        textPanel.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.Template);

        var text = new SearchHighlightTextBlock { Name = "PART_Text" }.RegisterInNameScope(scope);
        textPanel.Children.Add(text);
        // Shows the item's Value and highlights the part matching FilterHighlightText, both
        // following the item through template bindings.
        text.Bind(SearchHighlightTextBlock.TextProperty, new TemplateBinding(EditableComboBoxItem.ValueProperty), BindingPriority.Template);
        text.Bind(SearchHighlightTextBlock.SearchProperty, new TemplateBinding(EditableComboBoxItem.FilterHighlightTextProperty), BindingPriority.Template);
        text.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);

        return background;
    }
}

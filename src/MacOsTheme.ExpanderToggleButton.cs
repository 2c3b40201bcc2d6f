/*
 * Builds the visual tree for an expander's header toggle button in code, along with control themes
 * that give that button an up, down or left chevron. BuildExpanderToggleButtonTemplate stacks a
 * background border, a bottom border and a focus border in one panel. It registers each named part
 * in the given name scope so styles can find them. CreateChevronToggleButtonTheme derives a
 * ToggleButton theme from the "ExpanderToggleButtonTheme" resource and styles the template's
 * chevron path with a geometry and a size. The three direction methods each call it, and the down
 * theme adds one more style.
 */
using System.Collections.Generic;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;
using Daldevel.AvaloniaControls.Converters;

namespace Daldevel.AvaloniaTheme.MacOS.Internal;

internal partial class MacOsTheme : Styles
{
    /// <summary>
    /// Applies a TemplateBinding through the Avalonia extension method, so every template binding
    /// here goes through one call.
    /// </summary>
    private static void BindTemplate(AvaloniaObject target, AvaloniaProperty property, TemplateBinding binding)
    {
        AvaloniaObjectExtensions.Bind(target, property, binding);
    }

    /// <summary>
    /// Children are added in paint order: the background first, the bottom border above it, and the
    /// focus border on top. Names must be registered in the given scope so that style selectors
    /// such as Name("ExpandCollapseChevron") can match them.
    /// </summary>
    private Panel BuildExpanderToggleButtonTemplate(INameScope nameScope)
    {
        var root = new Panel { Name = "ReservedSpaceForFocus" };
        nameScope.Register("ReservedSpaceForFocus", root);
        // A 1.5 margin on each side keeps room around the button for the focus border drawn over
        // it.
        root.SetValue(Layoutable.MarginProperty, new Thickness(1.5, 1.5, 1.5, 1.5), BindingPriority.Template);

        var background = new Border { Name = "ToggleButtonBackground" };
        root.Children.Add(background);
        nameScope.Register("ToggleButtonBackground", background);
        BindTemplate(background, Border.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty));
        BindTemplate(background, Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty));
        BindTemplate(background, Border.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty));
        // The converter gets a subset parameter, so the control's single BorderThickness feeds
        // this border with one subset and BottomBorder with another.
        BindTemplate(background, Border.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty)
        {
            Converter = DevoConverters.ThicknessExtractor,
            ConverterParameter = ThicknessSubset.FocusBorderPlusTopBorder,
        });

        var grid = new Grid { Name = "ToggleButtonGrid" };
        background.Child = grid;
        nameScope.Register("ToggleButtonGrid", grid);
        // "*,Auto" gives the content all remaining width, while the chevron column is only as wide
        // as the chevron needs.
        grid.ColumnDefinitions = new ColumnDefinitions("*,Auto");

        var contentPresenter = new ContentPresenter { Name = "PART_ContentPresenter" };
        grid.Children.Add(contentPresenter);
        nameScope.Register("PART_ContentPresenter", contentPresenter);
        BindTemplate(contentPresenter, ContentPresenter.ContentProperty, new TemplateBinding(ContentControl.ContentProperty));
        BindTemplate(contentPresenter, ContentPresenter.ContentTemplateProperty, new TemplateBinding(ContentControl.ContentTemplateProperty));
        BindTemplate(contentPresenter, ContentPresenter.HorizontalContentAlignmentProperty, new TemplateBinding(ContentControl.HorizontalContentAlignmentProperty));
        BindTemplate(contentPresenter, ContentPresenter.VerticalContentAlignmentProperty, new TemplateBinding(ContentControl.VerticalContentAlignmentProperty));
        BindTemplate(contentPresenter, ContentPresenter.ForegroundProperty, new TemplateBinding(TemplatedControl.ForegroundProperty));
        // The control's Padding becomes the presenter's margin, which insets the content inside
        // the background.
        BindTemplate(contentPresenter, Layoutable.MarginProperty, new TemplateBinding(TemplatedControl.PaddingProperty));

        var chevronHost = new Border();
        grid.Children.Add(chevronHost);
        chevronHost.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);
        // A dynamic resource updates the margin whenever the resource changes, unlike the static
        // lookups used for the focus border.
        chevronHost.Bind(Layoutable.MarginProperty, new DynamicResourceExtension("ExpanderChevronMargin"));

        var chevron = new Avalonia.Controls.Shapes.Path { Name = "ExpandCollapseChevron" };
        chevronHost.Child = chevron;
        nameScope.Register("ExpandCollapseChevron", chevron);
        chevron.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center, BindingPriority.Template);
        chevron.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
        chevron.SetValue(Shape.StretchProperty, Stretch.Uniform, BindingPriority.Template);
        // Centring the transform origin and setting an identity RotateTransform lets a style
        // change its angle so the chevron turns about its middle.
        chevron.SetValue(Visual.RenderTransformOriginProperty, new RelativePoint(0.5, 0.5, RelativeUnit.Relative), BindingPriority.Template);
        chevron.Bind(Shape.StrokeProperty, new DynamicResourceExtension("ControlBorderAccentColor"));
        chevron.SetValue(Shape.StrokeThicknessProperty, 2d, BindingPriority.Template);
        chevron.SetValue(Visual.RenderTransformProperty, new RotateTransform(), BindingPriority.Template);

        var bottomBorder = new Border { Name = "BottomBorder" };
        root.Children.Add(bottomBorder);
        nameScope.Register("BottomBorder", bottomBorder);
        BindTemplate(bottomBorder, Border.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty));
        BindTemplate(bottomBorder, Border.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty)
        {
            Converter = DevoConverters.ThicknessExtractor,
            ConverterParameter = ThicknessSubset.BottomBorder,
        });
        BindTemplate(bottomBorder, Border.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty));

        var focusBorder = new Border { Name = "FocusBorderElement" };
        root.Children.Add(focusBorder);
        nameScope.Register("FocusBorderElement", focusBorder);
        focusBorder.SetValue(Visual.ClipToBoundsProperty, false, BindingPriority.Template);
        // FindStaticResource is read once, when the template is built, so later changes to these
        // resources do not reach an existing template.
        focusBorder.SetValue(Layoutable.MarginProperty, FindStaticResource("FocusBorderMargin"), BindingPriority.Template);
        focusBorder.SetValue(Border.BorderThicknessProperty, FindStaticResource("FocusBorderThickness"), BindingPriority.Template);
        BindTemplate(focusBorder, Border.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty));

        return root;
    }

    /// <summary>
    /// sizeProperty picks Width or Height; with Uniform stretch, fixing one axis to
    /// "ExpanderChevronWidth" scales the other to keep the geometry's shape. The selector reaches
    /// into the button's template to the path named ExpandCollapseChevron.
    /// </summary>
    private ControlTheme CreateChevronToggleButtonTheme(string chevronData, AvaloniaProperty sizeProperty)
    {
        var theme = new ControlTheme(typeof(ToggleButton))
        {
            BasedOn = (ControlTheme?)FindStaticResource("ExpanderToggleButtonTheme"),
        };

        var chevronStyle = new Style(x => x.Nesting().Template().OfType<Avalonia.Controls.Shapes.Path>().Name("ExpandCollapseChevron"));
        chevronStyle.Add(new Setter(Avalonia.Controls.Shapes.Path.DataProperty, Geometry.Parse(chevronData)));
        chevronStyle.Add(new Setter(sizeProperty, new DynamicResourceExtension("ExpanderChevronWidth")));
        theme.Add(chevronStyle);

        return theme;
    }

    private ControlTheme CreateExpanderUpToggleButtonTheme()
    {
        // Points (0,7), (7,0) and (14,7) draw an upward caret 14 wide and 7 tall, so Width is the
        // axis that gets set.
        return CreateChevronToggleButtonTheme("M 0 7 L 7 0 L 14 7", Layoutable.WidthProperty);
    }

    private ControlTheme CreateExpanderDownToggleButtonTheme()
    {
        var theme = CreateChevronToggleButtonTheme("M 0 0 L 7 7 L 14 0", Layoutable.WidthProperty);

        // Applies only while Tag equals the exact string "expanded". It makes the bottom border's
        // brush fully transparent (alpha 0), so the header shows no line under it.
        var expandedBottomBorderStyle = new Style(x => x.Nesting().PropertyEquals(Control.TagProperty, "expanded").Template().OfType<Border>().Name("BottomBorder"));
        expandedBottomBorderStyle.Add(new Setter(Border.BorderBrushProperty, new ImmutableSolidColorBrush(0x00FFFFFFu)));
        theme.Add(expandedBottomBorderStyle);

        return theme;
    }

    private ControlTheme CreateExpanderLeftToggleButtonTheme()
    {
        // Points (7,0), (0,7) and (7,14) draw a left caret 7 wide and 14 tall, so Height is set
        // instead of Width.
        return CreateChevronToggleButtonTheme("M 7 0 L 0 7 L 7 14", Layoutable.HeightProperty);
    }
}

/*
 * Builds the check box's visual tree in code. The root is a panel whose margin reserves room for a
 * focus ring. It holds a three-column grid with a 14x14 bordered box in the first column and the
 * content presenter in the third, and the box stacks two marks that both start hidden: a check
 * path and an indeterminate bar. Each named element is registered in the name scope under the same
 * string as its Name, so it can be looked up by that name. Resource values go through
 * SetTemplateValue, which binds them or sets them depending on what the resource extension
 * returns, and both marks get their fill from ProvideMarkFill.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Documents;
using Avalonia.Controls.Embedding;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Presenters;
using Avalonia.Animation;
using Avalonia.Animation.Easings;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Media.Transformation;
using Avalonia.Styling;
using Avalonia.Metadata;
using Avalonia.Controls.Primitives.PopupPositioning;
using Avalonia.Controls.Selection;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Utilities;
using Daldevel.AvaloniaControls.MarkupExtensions;

namespace Daldevel.AvaloniaTheme.MacOS.Internal
{
    internal partial class MacOsTheme : Styles
    {
        /// <summary>
        /// Returns the root panel. serviceProvider resolves the resource and binding extensions,
        /// and nameScope receives every named part as it is created.
        /// </summary>
        private static Control BuildCheckBoxTemplate(IServiceProvider serviceProvider, INameScope nameScope)
        {
            var reservedSpaceForFocus = new Panel { Name = "ReservedSpaceForFocus" };
            nameScope.Register("ReservedSpaceForFocus", reservedSpaceForFocus);
            // A StaticResource is resolved once, here at build time, and may come back as either a
            // plain value or a binding, so SetTemplateValue decides how to apply it.
            SetTemplateValue(reservedSpaceForFocus, Layoutable.MarginProperty,
                new StaticResourceExtension("InputControlsSpaceForFocusBorder").ProvideValue(serviceProvider));

            // The Auto column sizes to the box, the 5-pixel column is a fixed gap, and the star
            // column takes the rest. For example, a 100-pixel-wide grid whose Auto column measures
            // 20 leaves 100 - 20 - 5 = 75 pixels for the content.
            var grid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions
                {
                    new ColumnDefinition(GridLength.Auto),
                    new ColumnDefinition(5d, GridUnitType.Pixel),
                    new ColumnDefinition(1d, GridUnitType.Star),
                },
            };
            reservedSpaceForFocus.Children.Add(grid);
            // MinHeight keeps the row at least 20 tall even when there is no content. Turning
            // clipping off lets children that draw beyond the grid's bounds stay visible.
            grid.SetValue(Layoutable.MinHeightProperty, 20d, BindingPriority.Template);
            grid.SetValue(Visual.ClipToBoundsProperty, false, BindingPriority.Template);

            // No Grid.Column is set, so the focus border sits in column 0 and wraps the box.
            var focusBorderElement = new Border { Name = "FocusBorderElement" };
            grid.Children.Add(focusBorderElement);
            nameScope.Register("FocusBorderElement", focusBorderElement);
            focusBorderElement.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
            SetTemplateValue(focusBorderElement, Layoutable.MarginProperty,
                new StaticResourceExtension("FocusBorderMargin").ProvideValue(serviceProvider));
            SetTemplateValue(focusBorderElement, Border.BorderThicknessProperty,
                new StaticResourceExtension("FocusBorderThickness").ProvideValue(serviceProvider));
            focusBorderElement.SetValue(Border.CornerRadiusProperty, new CornerRadius(5d), BindingPriority.Template);

            var controlBorder = new Border { Name = "ControlBorder" };
            focusBorderElement.Child = controlBorder;
            nameScope.Register("ControlBorder", controlBorder);
            // The box has a fixed size of 14 by 14. Its look comes from the CheckBox's own
            // Background, BorderBrush, BorderThickness and CornerRadius through template bindings.
            controlBorder.SetValue(Layoutable.WidthProperty, 14d, BindingPriority.Template);
            controlBorder.SetValue(Layoutable.HeightProperty, 14d, BindingPriority.Template);
            controlBorder.Bind(Layoutable.VerticalAlignmentProperty, new TemplateBinding(ContentControl.VerticalContentAlignmentProperty), BindingPriority.Template);
            controlBorder.Bind(Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty), BindingPriority.Template);
            controlBorder.Bind(Border.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty), BindingPriority.Template);
            controlBorder.Bind(Border.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty), BindingPriority.Template);
            controlBorder.Bind(Border.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty), BindingPriority.Template);
            // A dynamic resource is looked up again when resources change, unlike the static
            // lookups above.
            controlBorder.Bind(Border.BoxShadowProperty,
                new DynamicResourceExtension("ControlBackgroundRecessedShadow").ProvideValue(serviceProvider));

            // The marks share this unnamed panel, so they overlap in the same centred spot inside
            // the box.
            var markPanel = new Panel();
            controlBorder.Child = markPanel;

            var checkMark = new Path { Name = "CheckMark" };
            markPanel.Children.Add(checkMark);
            nameScope.Register("CheckMark", checkMark);
            checkMark.SetValue(Visual.IsVisibleProperty, false, BindingPriority.Template);
            checkMark.SetValue(Layoutable.WidthProperty, 9d, BindingPriority.Template);
            checkMark.SetValue(Layoutable.HeightProperty, 9d, BindingPriority.Template);
            checkMark.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center, BindingPriority.Template);
            checkMark.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
            // Stretch.Fill scales the resource geometry to exactly 9x9 whatever its own aspect
            // ratio. FlowDirection is pinned to left-to-right so the mark is not mirrored in
            // right-to-left layouts.
            checkMark.Bind(Path.DataProperty,
                new DynamicResourceExtension("CheckMarkPath").ProvideValue(serviceProvider));
            checkMark.SetValue(Visual.FlowDirectionProperty, FlowDirection.LeftToRight, BindingPriority.Template);
            checkMark.SetValue(Shape.StretchProperty, Stretch.Fill, BindingPriority.Template);
            SetTemplateValue(checkMark, Shape.FillProperty, ProvideMarkFill(serviceProvider));

            var indeterminateMark = new Rectangle { Name = "IndeterminateMark" };
            markPanel.Children.Add(indeterminateMark);
            nameScope.Register("IndeterminateMark", indeterminateMark);
            indeterminateMark.SetValue(Visual.IsVisibleProperty, false, BindingPriority.Template);
            indeterminateMark.SetValue(Layoutable.WidthProperty, 8d, BindingPriority.Template);
            indeterminateMark.SetValue(Layoutable.HeightProperty, 2d, BindingPriority.Template);
            indeterminateMark.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center, BindingPriority.Template);
            indeterminateMark.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
            // A uniform stretch keeps the 8x2 bar's proportions.
            indeterminateMark.SetValue(Shape.StretchProperty, Stretch.Uniform, BindingPriority.Template);
            SetTemplateValue(indeterminateMark, Shape.FillProperty, ProvideMarkFill(serviceProvider));

            // PART_ContentPresenter is the part name that Avalonia's ContentControl uses to host
            // its content.
            var contentPresenter = new ContentPresenter { Name = "PART_ContentPresenter" };
            grid.Children.Add(contentPresenter);
            nameScope.Register("PART_ContentPresenter", contentPresenter);
            // Column 2 skips the 5-pixel gap column. The control's Padding becomes the presenter's
            // margin.
            contentPresenter.SetValue(Grid.ColumnProperty, 2, BindingPriority.Template);
            contentPresenter.Bind(Layoutable.MarginProperty, new TemplateBinding(TemplatedControl.PaddingProperty), BindingPriority.Template);
            contentPresenter.Bind(Layoutable.HorizontalAlignmentProperty, new TemplateBinding(ContentControl.HorizontalContentAlignmentProperty), BindingPriority.Template);
            contentPresenter.Bind(Layoutable.VerticalAlignmentProperty, new TemplateBinding(ContentControl.VerticalContentAlignmentProperty), BindingPriority.Template);
            contentPresenter.Bind(ContentPresenter.ContentProperty, new TemplateBinding(ContentControl.ContentProperty), BindingPriority.Template);
            contentPresenter.Bind(ContentPresenter.ContentTemplateProperty, new TemplateBinding(ContentControl.ContentTemplateProperty), BindingPriority.Template);
            // When Content is null the presenter is hidden, so an unlabelled check box shows only
            // the box.
            contentPresenter.Bind(Visual.IsVisibleProperty,
                new TemplateBinding(ContentControl.ContentProperty) { Converter = ObjectConverters.IsNotNull }, BindingPriority.Template);
            // With access keys recognized, an underscore in text content marks a keyboard access
            // key. Text wraps within the star column.
            contentPresenter.SetValue(ContentPresenter.RecognizesAccessKeyProperty, true, BindingPriority.Template);
            contentPresenter.SetValue(ContentPresenter.TextWrappingProperty, TextWrapping.Wrap, BindingPriority.Template);
            contentPresenter.Bind(TextElement.ForegroundProperty, new TemplateBinding(TemplatedControl.ForegroundProperty), BindingPriority.Template);

            return reservedSpaceForFocus;
        }

        /// <summary>
        /// Builds the fill as nested toggles. Each inner toggler gets a binding to the nearest
        /// CheckBox ancestor's IsEnabled and two resource keys, and the outer toggler combines the
        /// two results against the window's active state. Both inner togglers share
        /// ForegroundLowBrush as their second key and differ only in the accent key.
        /// </summary>
        private static object ProvideMarkFill(IServiceProvider serviceProvider)
        {
            // $parent[CheckBox] walks up the tree to the closest CheckBox. Each toggler creates
            // its own binding instance.
            var activeFill = new DynamicResourceTogglerExtension(
                new ReflectionBindingExtension("$parent[CheckBox].IsEnabled").ProvideValue(serviceProvider),
                "ControlForegroundAccentHighBrush",
                "ForegroundLowBrush").ProvideValue(serviceProvider);
            var inactiveFill = new DynamicResourceTogglerExtension(
                new ReflectionBindingExtension("$parent[CheckBox].IsEnabled").ProvideValue(serviceProvider),
                "ControlForegroundAccentInactiveHighBrush",
                "ForegroundLowBrush").ProvideValue(serviceProvider);
            return new WindowActiveBindingTogglerExtension(activeFill, inactiveFill).ProvideValue(serviceProvider);
        }

        /// <summary>
        /// Lets callers pass whatever ProvideValue returned without checking its type first.
        /// </summary>
        private static void SetTemplateValue(AvaloniaObject target, AvaloniaProperty property, object value)
        {
            // A binding cannot be stored with SetValue, so it is attached with Bind at that
            // method's default priority. Plain values are set at Template priority.
            if (value is IBinding binding)
            {
                target.Bind(property, binding);
            }
            else
            {
                target.SetValue(property, value, BindingPriority.Template);
            }
        }
    }
}

/*
 * Builds, in code, the visual tree for a data-grid cell. A border that mirrors the cell's
 * background, border and corner properties wraps a two-column grid. The wide column stacks a
 * currency rectangle, a focus outline, the content presenter and an invalid-value outline, and the
 * narrow column holds a one-pixel grid line. Each named part is registered in the given name
 * scope, and every value is applied at template priority. The overlays start hidden, ignore hit
 * testing and take their brushes from theme resources.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;

namespace Daldevel.AvaloniaTheme.MacOS.Internal
{
    internal partial class MacOsTheme : Styles
    {
        /// <summary>
        /// Only nameScope is used in the body; the cell argument is never read, and the root border
        /// is returned to the caller.
        /// </summary>
        private static Control BuildDataGridCellTemplate(DataGridCell cell, INameScope nameScope)
        {
            var cellBorder = new Border { Name = "CellBorder" };
            nameScope.Register("CellBorder", cellBorder);
            // Template bindings copy the cell's own properties onto the border, so setting
            // Background or BorderBrush on the cell restyles this border.
            cellBorder.Bind(Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty), BindingPriority.Template);
            cellBorder.Bind(Border.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty), BindingPriority.Template);
            cellBorder.Bind(Border.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty), BindingPriority.Template);
            cellBorder.Bind(Border.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty), BindingPriority.Template);

            // The star column takes whatever width the auto column leaves. For example, a
            // 100-pixel cell gives 99 pixels to the content column and 1 to the grid-line column.
            var cellRoot = new Grid
            {
                Name = "PART_CellRoot",
                ColumnDefinitions = new ColumnDefinitions
                {
                    new ColumnDefinition(new GridLength(1, GridUnitType.Star)),
                    new ColumnDefinition(new GridLength(0, GridUnitType.Auto))
                }
            };
            cellBorder.Child = cellRoot;
            nameScope.Register("PART_CellRoot", cellRoot);

            // No Grid.Column is set here, so the rectangle falls in column 0 by default. As the
            // first child it is drawn beneath the later children.
            var currencyVisual = new Rectangle { Name = "CurrencyVisual" };
            cellRoot.Children.Add(currencyVisual);
            nameScope.Register("CurrencyVisual", currencyVisual);
            currencyVisual.SetValue(Visual.IsVisibleProperty, false, BindingPriority.Template);
            currencyVisual.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.Template);
            currencyVisual.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Stretch, BindingPriority.Template);
            // The fill is a fixed brush rather than a resource lookup, so it does not follow theme
            // changes the way the stroke does.
            currencyVisual.SetValue(Shape.FillProperty, new ImmutableSolidColorBrush(16777215u), BindingPriority.Template);
            currencyVisual.SetValue(InputElement.IsHitTestVisibleProperty, false, BindingPriority.Template);
            // The resource observable re-resolves the brush whenever the resource changes, for
            // example on a theme switch.
            currencyVisual.Bind(Shape.StrokeProperty, currencyVisual.GetResourceObservable("DataGridCurrencyVisualPrimaryBrush"), BindingPriority.Template);
            currencyVisual.SetValue(Shape.StrokeThicknessProperty, 1d, BindingPriority.Template);

            var focusVisual = new Border { Name = "FocusVisual" };
            cellRoot.Children.Add(focusVisual);
            focusVisual.SetValue(Grid.ColumnProperty, 0, BindingPriority.Template);
            nameScope.Register("FocusVisual", focusVisual);
            focusVisual.SetValue(InputElement.IsHitTestVisibleProperty, false, BindingPriority.Template);
            focusVisual.SetValue(Visual.IsVisibleProperty, false, BindingPriority.Template);
            focusVisual.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.Template);
            focusVisual.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Stretch, BindingPriority.Template);
            // The margin insets the rounded outline from the cell edges. A 100×24 column yields a
            // 94×20 outline.
            focusVisual.SetValue(Layoutable.MarginProperty, new Thickness(3, 2, 3, 2), BindingPriority.Template);
            focusVisual.Bind(Border.BorderBrushProperty, focusVisual.GetResourceObservable("DataGridCellBorderSelectedBrush"), BindingPriority.Template);
            focusVisual.SetValue(Border.BorderThicknessProperty, new Thickness(1, 1, 1, 1), BindingPriority.Template);
            focusVisual.SetValue(Border.CornerRadiusProperty, new CornerRadius(5, 5, 5, 5), BindingPriority.Template);

            var contentPresenter = new ContentPresenter();
            cellRoot.Children.Add(contentPresenter);
            contentPresenter.SetValue(Grid.ColumnProperty, 0, BindingPriority.Template);
            // The cell's Padding becomes the presenter's margin, which keeps the content clear of
            // the focus outline drawn beneath it.
            contentPresenter.Bind(Layoutable.MarginProperty, new TemplateBinding(TemplatedControl.PaddingProperty), BindingPriority.Template);
            contentPresenter.Bind(Layoutable.HorizontalAlignmentProperty, new TemplateBinding(ContentControl.HorizontalContentAlignmentProperty), BindingPriority.Template);
            contentPresenter.Bind(Layoutable.VerticalAlignmentProperty, new TemplateBinding(ContentControl.VerticalContentAlignmentProperty), BindingPriority.Template);
            contentPresenter.Bind(ContentPresenter.ContentProperty, new TemplateBinding(ContentControl.ContentProperty), BindingPriority.Template);
            contentPresenter.Bind(ContentPresenter.ContentTemplateProperty, new TemplateBinding(ContentControl.ContentTemplateProperty), BindingPriority.Template);
            contentPresenter.Bind(ContentPresenter.ForegroundProperty, new TemplateBinding(TemplatedControl.ForegroundProperty), BindingPriority.Template);

            // Because it is added after the presenter, this outline draws on top of the cell
            // content when it is shown.
            var invalidVisualElement = new Rectangle { Name = "InvalidVisualElement" };
            cellRoot.Children.Add(invalidVisualElement);
            invalidVisualElement.SetValue(Grid.ColumnProperty, 0, BindingPriority.Template);
            nameScope.Register("InvalidVisualElement", invalidVisualElement);
            invalidVisualElement.SetValue(Visual.IsVisibleProperty, false, BindingPriority.Template);
            invalidVisualElement.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.Template);
            invalidVisualElement.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Stretch, BindingPriority.Template);
            // With hit testing turned off, pointer input passes through this overlay to the
            // content beneath it.
            invalidVisualElement.SetValue(InputElement.IsHitTestVisibleProperty, false, BindingPriority.Template);
            invalidVisualElement.Bind(Shape.StrokeProperty, invalidVisualElement.GetResourceObservable("DataGridCellInvalidBrush"), BindingPriority.Template);
            invalidVisualElement.SetValue(Shape.StrokeThicknessProperty, 1d, BindingPriority.Template);

            var rightGridLine = new Rectangle { Name = "PART_RightGridLine" };
            cellRoot.Children.Add(rightGridLine);
            nameScope.Register("PART_RightGridLine", rightGridLine);
            rightGridLine.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);
            // The fixed width is what sizes the auto column, so changing it widens the gap between
            // cells.
            rightGridLine.SetValue(Layoutable.WidthProperty, 1d, BindingPriority.Template);
            rightGridLine.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Stretch, BindingPriority.Template);
            // Unlike the other overlays, the grid line is left visible by default.
            rightGridLine.Bind(Shape.FillProperty, rightGridLine.GetResourceObservable("DataGridFillerColumnGridLinesBrush"), BindingPriority.Template);

            // The border is the root of this tree, and the other parts are reached only through it
            // or through the name scope.
            return cellBorder;
        }
    }
}

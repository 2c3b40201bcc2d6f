/*
 * Builds the look of a data grid column header as a control theme whose template is constructed in
 * code. CreateColumnHeaderTheme looks up an existing DataGridColumnHeader theme to inherit from
 * and adds a single Template setter, so all other setters come from that base. Each time the
 * template is applied, BuildColumnHeaderTemplate assembles a border, a two-column root grid, the
 * content area with a sort-icon slot, a separator and a hidden focus overlay. It registers the
 * named parts in the supplied name scope so the header and its styles can find them.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;
using Path = Avalonia.Controls.Shapes.Path;

namespace Daldevel.AvaloniaTheme.MacOS.Internal;

internal partial class MacOsTheme
{
    /// <summary>
    /// Returns the outer border as the template root. Most element values here are set or bound at
    /// Template priority rather than as local values, so a local value on the same element still
    /// overrides them.
    /// </summary>
    private static Control BuildColumnHeaderTemplate(DataGridColumnHeader header, INameScope scope)
    {
        var headerBorder = new Border
        {
            Name = "HeaderBorder",
            [!Border.BackgroundProperty] = new TemplateBinding(TemplatedControl.BackgroundProperty),
            [!Border.BorderBrushProperty] = new TemplateBinding(TemplatedControl.BorderBrushProperty),
            [!Border.BorderThicknessProperty] = new TemplateBinding(TemplatedControl.BorderThicknessProperty),
            [!Border.CornerRadiusProperty] = new TemplateBinding(TemplatedControl.CornerRadiusProperty),
        };
        // Registering the element under its name is what makes it findable by name through the
        // template's name scope. Setting Name alone does not do this.
        scope.Register("HeaderBorder", headerBorder);

        // The star column takes the content. The auto column is only as wide as what it holds,
        // which here is the one-pixel separator.
        var headerRoot = new Grid
        {
            Name = "PART_ColumnHeaderRoot",
            ColumnDefinitions = new ColumnDefinitions
            {
                new ColumnDefinition(new GridLength(1, GridUnitType.Star)),
                new ColumnDefinition(new GridLength(0, GridUnitType.Auto)),
            },
        };
        scope.Register("PART_ColumnHeaderRoot", headerRoot);
        headerBorder.Child = headerRoot;

        // The header's Padding becomes this panel's Margin. Its content alignment settings
        // position the whole panel inside the star column.
        var contentPanel = new Panel
        {
            [!Layoutable.MarginProperty] = new TemplateBinding(TemplatedControl.PaddingProperty),
            [!Layoutable.HorizontalAlignmentProperty] = new TemplateBinding(ContentControl.HorizontalContentAlignmentProperty),
            [!Layoutable.VerticalAlignmentProperty] = new TemplateBinding(ContentControl.VerticalContentAlignmentProperty),
        };
        headerRoot.Children.Add(contentPanel);

        var contentGrid = new Grid();
        contentPanel.Children.Add(contentGrid);

        var contentColumn = new ColumnDefinition();
        // Content gets the remaining width. The sort icon's column sizes to the icon.
        contentColumn.SetValue(ColumnDefinition.WidthProperty, new GridLength(1, GridUnitType.Star), BindingPriority.Template);
        contentGrid.ColumnDefinitions.Add(contentColumn);

        var sortColumn = new ColumnDefinition();
        sortColumn.SetValue(ColumnDefinition.WidthProperty, new GridLength(0, GridUnitType.Auto), BindingPriority.Template);
        // An auto column holding only a hidden element would collapse to zero width. The
        // resource-driven MinWidth keeps space reserved whether or not the icon shows. The
        // observable re-reads the resource when resources change.
        sortColumn.Bind(ColumnDefinition.MinWidthProperty, contentGrid.GetResourceObservable("DataGridSortIconMinWidth"), BindingPriority.Template);
        contentGrid.ColumnDefinitions.Add(sortColumn);

        var contentPresenter = new ContentPresenter
        {
            Name = "PART_ContentPresenter",
            [!ContentPresenter.ContentProperty] = new TemplateBinding(ContentControl.ContentProperty),
            [!ContentPresenter.ContentTemplateProperty] = new TemplateBinding(ContentControl.ContentTemplateProperty),
        };
        scope.Register("PART_ContentPresenter", contentPresenter);
        contentGrid.Children.Add(contentPresenter);

        var sortIcon = new Path { Name = "SortIcon" };
        scope.Register("SortIcon", sortIcon);
        // The icon starts hidden. Showing it needs a value of higher priority than Template.
        sortIcon.SetValue(Visual.IsVisibleProperty, false, BindingPriority.Template);
        sortIcon.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);
        // The width comes from a resource and no height is set. Uniform stretch then scales the
        // path geometry to fit that width while keeping its aspect ratio.
        sortIcon.Bind(Layoutable.WidthProperty, sortIcon.GetResourceObservable("DataGridSortChevronSize"), BindingPriority.Template);
        sortIcon.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center, BindingPriority.Template);
        sortIcon.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
        sortIcon.Bind(Shape.FillProperty, sortIcon.GetResourceObservable("SortIconForegroundBrush"), BindingPriority.Template);
        sortIcon.SetValue(Shape.StretchProperty, Stretch.Uniform, BindingPriority.Template);
        contentGrid.Children.Add(sortIcon);

        // The separator sits in the root grid's auto column, at the header's right edge. Its fill
        // and visibility follow the header's own SeparatorBrush and AreSeparatorsVisible
        // properties.
        var verticalSeparator = new Rectangle
        {
            Name = "VerticalSeparator",
            [!Shape.FillProperty] = new TemplateBinding(DataGridColumnHeader.SeparatorBrushProperty),
            [!Visual.IsVisibleProperty] = new TemplateBinding(DataGridColumnHeader.AreSeparatorsVisibleProperty),
        };
        scope.Register("VerticalSeparator", verticalSeparator);
        verticalSeparator.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);
        verticalSeparator.SetValue(Layoutable.WidthProperty, 1d, BindingPriority.Template);
        verticalSeparator.SetValue(Layoutable.HeightProperty, 16d, BindingPriority.Template);
        verticalSeparator.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
        headerRoot.Children.Add(verticalSeparator);

        // No Grid.Column is set, so the overlay occupies column 0 of the root grid. It is hidden
        // and ignores hit testing, so it never intercepts pointer input meant for the header.
        var focusVisual = new Grid { Name = "FocusVisual" };
        scope.Register("FocusVisual", focusVisual);
        focusVisual.SetValue(InputElement.IsHitTestVisibleProperty, false, BindingPriority.Template);
        focusVisual.SetValue(Visual.IsVisibleProperty, false, BindingPriority.Template);
        headerRoot.Children.Add(focusVisual);

        var focusVisualPrimary = new Rectangle { Name = "FocusVisualPrimary" };
        scope.Register("FocusVisualPrimary", focusVisualPrimary);
        focusVisualPrimary.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.Template);
        focusVisualPrimary.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Stretch, BindingPriority.Template);
        // The fill's alpha byte is zero, so the fill is fully transparent and only the stroke is
        // drawn.
        focusVisualPrimary.SetValue(Shape.FillProperty, new ImmutableSolidColorBrush(0x00FFFFFFu), BindingPriority.Template);
        focusVisualPrimary.SetValue(InputElement.IsHitTestVisibleProperty, false, BindingPriority.Template);
        focusVisualPrimary.Bind(Shape.StrokeProperty, focusVisualPrimary.GetResourceObservable("DataGridCellFocusVisualPrimaryBrush"), BindingPriority.Template);
        focusVisualPrimary.SetValue(Shape.StrokeThicknessProperty, 2d, BindingPriority.Template);
        focusVisual.Children.Add(focusVisualPrimary);

        var focusVisualSecondary = new Rectangle { Name = "FocusVisualSecondary" };
        scope.Register("FocusVisualSecondary", focusVisualSecondary);
        // The 2-pixel margin insets the 1-pixel secondary stroke inside the 2-pixel primary
        // stroke, giving a two-tone focus ring.
        focusVisualSecondary.SetValue(Layoutable.MarginProperty, new Thickness(2), BindingPriority.Template);
        focusVisualSecondary.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.Template);
        focusVisualSecondary.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Stretch, BindingPriority.Template);
        focusVisualSecondary.SetValue(Shape.FillProperty, new ImmutableSolidColorBrush(0x00FFFFFFu), BindingPriority.Template);
        focusVisualSecondary.SetValue(InputElement.IsHitTestVisibleProperty, false, BindingPriority.Template);
        focusVisualSecondary.Bind(Shape.StrokeProperty, focusVisualSecondary.GetResourceObservable("DataGridCellFocusVisualSecondaryBrush"), BindingPriority.Template);
        focusVisualSecondary.SetValue(Shape.StrokeThicknessProperty, 1d, BindingPriority.Template);
        focusVisual.Children.Add(focusVisualSecondary);

        return headerBorder;
    }

    private ControlTheme CreateColumnHeaderTheme()
    {
        // A null theme variant is passed to the resource lookup. If nothing is found on this
        // object, the application's resources are searched. If both miss, basedOn stays null and
        // the theme has no base.
        if (!TryGetResource(typeof(DataGridColumnHeader), null, out var basedOn))
        {
            basedOn = Application.Current?.FindResource(typeof(DataGridColumnHeader));
        }

        // Only the Template setter is defined here. Every other setter is inherited through
        // BasedOn.
        return new ControlTheme(typeof(DataGridColumnHeader))
        {
            BasedOn = (ControlTheme?)basedOn,
            Setters =
            {
                new Setter(TemplatedControl.TemplateProperty,
                    new FuncControlTemplate<DataGridColumnHeader>(BuildColumnHeaderTemplate)),
            },
        };
    }
}

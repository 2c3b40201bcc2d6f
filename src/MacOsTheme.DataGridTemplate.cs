/*
 * Builds the DataGrid's control template in code as a border that holds a three-by-three Grid with
 * the top-left header, column headers, header separator, rows, scroll bars, scroll-bar corner and
 * a disabled overlay. Each part is registered in the given name scope under its PART_ name, so the
 * DataGrid can find it by that name once the template is applied. Most values use Template
 * priority, which local values and style triggers override but plain style setters do not. Brushes
 * and sizes come from GetResourceObservable, which follows resource changes, while FindResource
 * reads a resource only once, when the template is built.
 */
using System;
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Daldevel.AvaloniaControls.Controls;
using Avalonia.Collections;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Daldevel.AvaloniaControls.Converters;
using Avalonia.Data.Converters;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Controls.Converters;
using Avalonia.Metadata;
using Daldevel.AvaloniaTheme.MacOS;
using Avalonia.Input.GestureRecognizers;
using Avalonia.Input;
using Avalonia.Platform;
using Avalonia.Controls.Metadata;
using Avalonia.Data;
using Avalonia.Media;
using Avalonia.Styling;

namespace Daldevel.AvaloniaTheme.MacOS.Internal;

internal partial class MacOsTheme : Styles 
{
    /// <summary>
    /// Returns the root border. nameScope must be the template's own scope, because the parts are
    /// looked up there. dataGrid is used only for one-time resource lookups, and nothing is added
    /// to it.
    /// </summary>
    private static Control BuildDataGridTemplate(DataGrid dataGrid, INameScope nameScope)
    {
        // TemplateBindings make the outer border's background, border brush, border thickness and
        // corner radius follow the same properties on the DataGrid.
        var dataGridBorder = new Border { Name = "DataGridBorder" };
        nameScope.Register("DataGridBorder", dataGridBorder);
        dataGridBorder.Bind(Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty), BindingPriority.Template);
        dataGridBorder.Bind(Border.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty), BindingPriority.Template);
        dataGridBorder.Bind(Border.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty), BindingPriority.Template);
        dataGridBorder.Bind(Border.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty), BindingPriority.Template);

        // The middle star cell gets the remaining space, and the Auto edges size to the top-left
        // header, the vertical scroll bar and the horizontal scroll bar area.
        var rootGrid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto"),
            RowDefinitions = new RowDefinitions("Auto,*,Auto"),
        };
        // Clipping stops children, such as rows scrolled partly out of view, from drawing past the
        // grid's bounds.
        rootGrid.SetValue(Visual.ClipToBoundsProperty, true, BindingPriority.Template);
        dataGridBorder.Child = rootGrid;

        // Top-left corner header
        var topLeftCornerHeader = new DataGridColumnHeader { Name = "PART_TopLeftCornerHeader" };
        rootGrid.Children.Add(topLeftCornerHeader);
        nameScope.Register("PART_TopLeftCornerHeader", topLeftCornerHeader);
        // The theme is looked up once. If the key is missing, the as-cast yields null and no theme
        // is set here. With no row or column set, the header takes cell 0,0.
        topLeftCornerHeader.SetValue(
            StyledElement.ThemeProperty,
            dataGrid.FindResource("DataGridTopLeftColumnHeader") as ControlTheme,
            BindingPriority.Template);

        // Column headers
        var columnHeadersPresenter = new DataGridColumnHeadersPresenter { Name = "PART_ColumnHeadersPresenter" };
        rootGrid.Children.Add(columnHeadersPresenter);
        nameScope.Register("PART_ColumnHeadersPresenter", columnHeadersPresenter);
        // Column 1, row 0 puts the headers between the top-left header and the vertical scroll bar
        // column.
        columnHeadersPresenter.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);
        columnHeadersPresenter.SetValue(Grid.RowProperty, 0, BindingPriority.Template);

        // Separator between headers and rows
        var headersAndRowsSeparator = new Rectangle { Name = "PART_ColumnHeadersAndRowsSeparator" };
        rootGrid.Children.Add(headersAndRowsSeparator);
        nameScope.Register("PART_ColumnHeadersAndRowsSeparator", headersAndRowsSeparator);
        // The line spans all three columns of row 0 and is bottom-aligned with a height of 1, so
        // it draws a one-pixel line under the whole header row.
        headersAndRowsSeparator.SetValue(Grid.RowProperty, 0, BindingPriority.Template);
        headersAndRowsSeparator.SetValue(Grid.ColumnSpanProperty, 3, BindingPriority.Template);
        headersAndRowsSeparator.SetValue(Grid.ColumnProperty, 0, BindingPriority.Template);
        headersAndRowsSeparator.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Bottom, BindingPriority.Template);
        headersAndRowsSeparator.SetValue(Layoutable.HeightProperty, 1d, BindingPriority.Template);
        headersAndRowsSeparator.Bind(
            Shape.FillProperty,
            headersAndRowsSeparator.GetResourceObservable("DataGridGridLinesBrush"),
            BindingPriority.Template);

        // Rows
        var rowsPresenter = new DataGridRowsPresenter { Name = "PART_RowsPresenter" };
        rootGrid.Children.Add(rowsPresenter);
        nameScope.Register("PART_RowsPresenter", rowsPresenter);
        // Spanning columns 0 and 1 lets the rows run under the top-left header column, leaving
        // column 2 for the vertical scroll bar.
        rowsPresenter.SetValue(Grid.RowProperty, 1, BindingPriority.Template);
        rowsPresenter.SetValue(Grid.ColumnProperty, 0, BindingPriority.Template);
        rowsPresenter.SetValue(Grid.ColumnSpanProperty, 2, BindingPriority.Template);
        // The rows presenter takes its inertia setting from the DataGrid's IsScrollInertiaEnabled
        // through the attached ScrollViewer property.
        rowsPresenter.Bind(ScrollViewer.IsScrollInertiaEnabledProperty, new TemplateBinding(DataGrid.IsScrollInertiaEnabledProperty), BindingPriority.Template);

        // The recognizer turns drag gestures on the rows into scrolling in both directions.
        var scrollGestureRecognizer = new ScrollGestureRecognizer
        {
            CanHorizontallyScroll = true,
            CanVerticallyScroll = true,
        };
        // Its inertia flag is bound to the presenter's value, so one setting on the DataGrid
        // reaches both.
        scrollGestureRecognizer.Bind(
            ScrollGestureRecognizer.IsScrollInertiaEnabledProperty,
            rowsPresenter.GetObservable(ScrollViewer.IsScrollInertiaEnabledProperty));
        rowsPresenter.GestureRecognizers.Add(scrollGestureRecognizer);

        // Corner between the scroll bars
        var scrollBarsSeparator = new Border { Name = "PART_ScrollBarsSeparator" };
        // Row 2, column 2 is the corner where the two scroll bars meet.
        rootGrid.Children.Add(scrollBarsSeparator);
        nameScope.Register("PART_ScrollBarsSeparator", scrollBarsSeparator);
        scrollBarsSeparator.SetValue(Grid.RowProperty, 2, BindingPriority.Template);
        scrollBarsSeparator.SetValue(Grid.ColumnProperty, 2, BindingPriority.Template);
        scrollBarsSeparator.Bind(
            Border.BackgroundProperty,
            scrollBarsSeparator.GetResourceObservable("ScrollBarTrackBrush"),
            BindingPriority.Template);
        scrollBarsSeparator.Bind(
            Border.BorderBrushProperty,
            scrollBarsSeparator.GetResourceObservable("ScrollBarTrackBorderBrush"),
            BindingPriority.Template);
        // BoolConverters.Not inverts the DataGrid's AllowAutoHide, so the corner shows only when
        // auto-hide is false.
        scrollBarsSeparator.Bind(
            Visual.IsVisibleProperty,
            new TemplateBinding(ScrollViewer.AllowAutoHideProperty) { Converter = BoolConverters.Not }, BindingPriority.Template);
        // This Binding reads both resources once, at build time. The converter gets the track
        // thickness as its value and the factors resource as its parameter. No priority is passed,
        // so the binding uses its own priority instead of Template.
        scrollBarsSeparator.Bind(Border.BorderThicknessProperty, new Binding
        {
            Source = dataGrid.FindResource("ScrollBarTrackBorderThickness"),
            Converter = DevoConverters.ThicknessToSelectiveThicknessConverter,
            ConverterParameter = dataGrid.FindResource("ScrollBarSeparatorBorderFactors"),
        });

        // Vertical scroll bar
        var verticalScrollBar = new ScrollBar { Name = "PART_VerticalScrollbar" };
        rootGrid.Children.Add(verticalScrollBar);
        nameScope.Register("PART_VerticalScrollbar", verticalScrollBar);
        // Column 2, row 1 places the bar to the right of the rows and below the header row.
        verticalScrollBar.SetValue(ScrollBar.OrientationProperty, Orientation.Vertical, BindingPriority.Template);
        verticalScrollBar.SetValue(Grid.ColumnProperty, 2, BindingPriority.Template);
        verticalScrollBar.SetValue(Grid.RowProperty, 1, BindingPriority.Template);
        verticalScrollBar.Bind(
            TemplatedControl.BackgroundProperty,
            verticalScrollBar.GetResourceObservable("ScrollBarTrackBrush"),
            BindingPriority.Template);
        verticalScrollBar.Bind(
            TemplatedControl.BorderBrushProperty,
            verticalScrollBar.GetResourceObservable("ScrollBarTrackBorderBrush"),
            BindingPriority.Template);
        // The bar's thickness is fixed at 1, unlike the corner piece, whose thickness comes from
        // resources.
        verticalScrollBar.SetValue(TemplatedControl.BorderThicknessProperty, new Thickness(1), BindingPriority.Template);
        // AllowAutoHide follows the DataGrid's value, the same source that hides or shows the
        // corner piece.
        verticalScrollBar.Bind(ScrollBar.AllowAutoHideProperty, new TemplateBinding(ScrollViewer.AllowAutoHideProperty), BindingPriority.Template);
        // The ScrollBarSize resource sets the width, and that width is what sizes the Auto column
        // 2.
        verticalScrollBar.Bind(
            Layoutable.WidthProperty,
            verticalScrollBar.GetResourceObservable("ScrollBarSize"),
            BindingPriority.Template);

        // Horizontal scroll bar area
        var horizontalScrollbarGrid = new Grid { Name = "HorizontalScrollbarGrid" };
        rootGrid.Children.Add(horizontalScrollbarGrid);
        nameScope.Register("HorizontalScrollbarGrid", horizontalScrollbarGrid);
        horizontalScrollbarGrid.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);
        horizontalScrollbarGrid.SetValue(Grid.RowProperty, 2, BindingPriority.Template);
        horizontalScrollbarGrid.ColumnDefinitions = new ColumnDefinitions("Auto,*");

        var frozenColumnScrollBarSpacer = new Rectangle { Name = "PART_FrozenColumnScrollBarSpacer" };
        // With no column set, the spacer stays in the inner grid's Auto column 0.
        horizontalScrollbarGrid.Children.Add(frozenColumnScrollBarSpacer);
        nameScope.Register("PART_FrozenColumnScrollBarSpacer", frozenColumnScrollBarSpacer);

        var horizontalScrollBar = new ScrollBar { Name = "PART_HorizontalScrollbar" };
        horizontalScrollbarGrid.Children.Add(horizontalScrollBar);
        nameScope.Register("PART_HorizontalScrollbar", horizontalScrollBar);
        // Column 1 is the inner grid's star column, so the bar fills whatever width the spacer
        // leaves.
        horizontalScrollBar.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);
        horizontalScrollBar.SetValue(ScrollBar.OrientationProperty, Orientation.Horizontal, BindingPriority.Template);
        horizontalScrollBar.Bind(
            TemplatedControl.BackgroundProperty,
            horizontalScrollBar.GetResourceObservable("ScrollBarTrackBrush"),
            BindingPriority.Template);
        horizontalScrollBar.Bind(
            TemplatedControl.BorderBrushProperty,
            horizontalScrollBar.GetResourceObservable("ScrollBarTrackBorderBrush"),
            BindingPriority.Template);
        horizontalScrollBar.SetValue(TemplatedControl.BorderThicknessProperty, new Thickness(1), BindingPriority.Template);
        horizontalScrollBar.Bind(ScrollBar.AllowAutoHideProperty, new TemplateBinding(ScrollViewer.AllowAutoHideProperty), BindingPriority.Template);
        // The height comes from ScrollBarSize, the same resource that sets the vertical bar's
        // width, so both bars share one size.
        horizontalScrollBar.Bind(
            Layoutable.HeightProperty,
            horizontalScrollBar.GetResourceObservable("ScrollBarSize"),
            BindingPriority.Template);

        // Overlay shown while the grid is disabled
        var disabledVisualElement = new Border { Name = "PART_DisabledVisualElement" };
        // The overlay spans all nine cells and is added last, so it draws above every other part.
        rootGrid.Children.Add(disabledVisualElement);
        nameScope.Register("PART_DisabledVisualElement", disabledVisualElement);
        disabledVisualElement.SetValue(Grid.ColumnSpanProperty, 3, BindingPriority.Template);
        disabledVisualElement.SetValue(Grid.ColumnProperty, 0, BindingPriority.Template);
        disabledVisualElement.SetValue(Grid.RowProperty, 0, BindingPriority.Template);
        disabledVisualElement.SetValue(Grid.RowSpanProperty, 3, BindingPriority.Template);
        // Turning hit testing off lets pointer input pass through the overlay to the parts beneath
        // it.
        disabledVisualElement.SetValue(InputElement.IsHitTestVisibleProperty, false, BindingPriority.Template);
        disabledVisualElement.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.Template);
        disabledVisualElement.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Stretch, BindingPriority.Template);
        disabledVisualElement.SetValue(Border.CornerRadiusProperty, new CornerRadius(2), BindingPriority.Template);
        disabledVisualElement.Bind(
            Border.BackgroundProperty,
            disabledVisualElement.GetResourceObservable("DataGridDisabledVisualElementBackground"),
            BindingPriority.Template);
        // The binding walks up from the overlay to the nearest DataGrid ancestor and inverts its
        // IsEnabled, so the overlay shows only while that grid is disabled.
        disabledVisualElement.Bind(Visual.IsVisibleProperty, new Binding("IsEnabled")
        {
            RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor) { AncestorType = typeof(DataGrid) },
            Converter = BoolConverters.Not,
        });

        // By this point every named part has been registered and placed under the root border.
        return dataGridBorder;
    }
}

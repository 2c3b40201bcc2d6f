/*
 * Headless tests check that the macOS theme's DataGrid template, rows, cells and column headers
 * get the expected parts and brushes. ShowGrid builds a one-column grid over three Person rows,
 * with optional grid lines or a style class, and shows it in its own 400 by 300 window that is not
 * activated. Tests therefore start with the inactive-window look and call Activate when they need
 * the active one. Rows collects the realised DataGridRow visuals in data order, and tests read
 * parts of the first row or cell from there. Resources are looked up from the window or the grid
 * and compared by reference for brushes and themes, and by equality for thickness and corner
 * values.
 */
using System.ComponentModel;
using System.Linq;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using Avalonia.VisualTree;
using Xunit;
using static Daldevel.AvaloniaTheme.MacOS.Tests.Themed;

namespace Daldevel.AvaloniaTheme.MacOS.Tests;

public class DataGridTests
{
    /// <summary>
    /// Row type for the single text column, bound through the property path "Name"; it raises no
    /// change notifications.
    /// </summary>
    public class Person
    {
        public string Name { get; set; } = "";
    }

    /// <summary>
    /// The window is returned as well, because selection looks depend on its activation and
    /// resources are resolved from it.
    /// </summary>
    private static (Window Window, DataGrid Grid) ShowGrid(
        DataGridGridLinesVisibility gridLines = DataGridGridLinesVisibility.None, string? gridClass = null)
    {
        var grid = new DataGrid
        {
            GridLinesVisibility = gridLines,
            ItemsSource = new[] { new Person { Name = "Brian" }, new Person { Name = "Ada" }, new Person { Name = "Chloe" } },
            Columns = { new DataGridTextColumn { Header = "Name", Binding = new Binding("Name") } },
        };
        if (gridClass is not null)
            grid.Classes.Add(gridClass);
        // ShowActivated false keeps the window inactive after Show; the selection tests rely on
        // this to see the inactive-window brush first.
        var window = new Window { Content = grid, Width = 400, Height = 300, ShowActivated = false };
        window.Show();
        return (window, grid);
    }

    /// <summary>
    /// Ordering by Index makes element 0 the row of the first item ("Brian"), whatever order the
    /// visuals were found in.
    /// </summary>
    private static DataGridRow[] Rows(DataGrid grid) =>
        grid.GetVisualDescendants().OfType<DataGridRow>().OrderBy(r => r.Index).ToArray();

    [AvaloniaFact]
    public void DataGrid_uses_this_template_and_shows_the_disabled_overlay()
    {
        var (window, grid) = ShowGrid();
        var overlay = Part<Border>(grid, "PART_DisabledVisualElement");

        Assert.Same(Resource(window, "DataGridDisabledVisualElementBackground"), overlay.Background);
        // While the grid is enabled the overlay is hidden; disabling the grid is enough to bring
        // it up.
        Assert.False(overlay.IsVisible);
        grid.IsEnabled = false;
        Assert.True(overlay.IsVisible);
    }

    [AvaloniaTheory]
    [InlineData(true)]
    [InlineData(false)]
    public void Scroll_bars_corner_shows_only_while_the_grid_does_not_auto_hide(bool autoHide)
    {
        var (_, grid) = ShowGrid();

        // AllowAutoHide is set on the grid as the attached ScrollViewer property that the grid
        // template reads; the corner separator shows only when it is false.
        grid.SetValue(ScrollViewer.AllowAutoHideProperty, autoHide);

        Assert.Equal(!autoHide, Part<Border>(grid, "PART_ScrollBarsSeparator").IsVisible);
    }

    [AvaloniaFact]
    public void Rows_alternate_and_the_selected_one_follows_window_activation()
    {
        var (window, grid) = ShowGrid();
        var rows = Rows(grid);
        var alternating = Resource(window, "DataGridItemBackgroundAlternating");

        // Row 0 is an even row and row 1 an odd one, so only the second takes the alternating
        // background.
        Assert.NotSame(alternating, Part<Border>(rows[0], "ItemBorder").Background);
        Assert.Same(alternating, Part<Border>(rows[1], "ItemBorder").Background);

        grid.SelectedIndex = 0;
        // The window was shown without activation, so a newly selected row first uses the
        // inactive-window selection brush.
        Assert.Same(Resource(window, "SelectionInInactiveWindow"), Part<Border>(rows[0], "ItemBorder").Background);
        window.Activate();
        // Running the jobs lets the activation reach the row's styles before its background is
        // read again.
        Dispatcher.UIThread.RunJobs();
        Assert.Same(Resource(window, "DataGridItemBackgroundSelected"), Part<Border>(rows[0], "ItemBorder").Background);
    }

    [AvaloniaTheory]
    [InlineData(false, false, "ForegroundHighBrush")]
    [InlineData(true, false, "ForegroundHighBrush")]
    [InlineData(false, true, "ForegroundHighBrush")]
    [InlineData(true, true, "DataGridForegroundSelectedBrush")]
    public void Cell_foreground_is_the_selected_one_only_while_selected_in_an_active_window(bool active, bool selected, string key)
    {
        // Only the case where the window is active and row 0 is selected swaps in the selected
        // foreground; every other combination keeps the plain high foreground.
        var (window, grid) = ShowGrid();
        if (active)
            window.Activate();
        // -1 clears any selection, so the unselected cases start from nothing selected.
        grid.SelectedIndex = selected ? 0 : -1;
        Dispatcher.UIThread.RunJobs();

        var cell = Rows(grid)[0].GetVisualDescendants().OfType<DataGridCell>().First();
        Assert.Same(Resource(window, key), cell.Foreground);
    }

    [AvaloniaTheory]
    [InlineData(":current", "CurrencyVisual")]
    [InlineData(":invalid", "InvalidVisualElement")]
    public void Cell_state_shows_its_visual(string state, string part)
    {
        var (_, grid) = ShowGrid();
        // The pseudo-classes of the third row's first cell are set directly, without moving
        // currency or validating data.
        var cell = Rows(grid)[2].GetVisualDescendants().OfType<DataGridCell>().First();
        var visual = Part<Rectangle>(cell, part);

        // FocusVisual must exist in the cell template even though this test does not check how it
        // looks.
        Assert.NotNull(Part<Border>(cell, "FocusVisual"));
        Assert.False(visual.IsVisible);
        ((IPseudoClasses)cell.Classes).Set(state, true);
        Assert.True(visual.IsVisible);
    }

    [AvaloniaTheory]
    [InlineData("cell-selectable-style", true)]
    [InlineData(null, false)]
    public void Current_cell_shows_its_focus_border_only_in_a_focused_cell_selectable_grid(string? gridClass, bool shown)
    {
        // The "cell-selectable-style" class is what turns on the focus border; null leaves the
        // grid without any class.
        var (_, grid) = ShowGrid(gridClass: gridClass);
        var cell = Rows(grid)[0].GetVisualDescendants().OfType<DataGridCell>().First();

        ((IPseudoClasses)cell.Classes).Set(":current", true);
        grid.Focus();

        // Focus has to land on the grid, so that the hidden case reflects the missing class and
        // not a missing focus.
        Assert.True(grid.IsFocused);
        Assert.Equal(shown, Part<Border>(cell, "FocusVisual").IsVisible);
    }

    [AvaloniaFact]
    public void Sorting_by_a_header_shows_its_sort_icon()
    {
        var (window, grid) = ShowGrid();
        // The header is found by its content, so the test does not depend on the order of header
        // visuals.
        var header = grid.GetVisualDescendants().OfType<DataGridColumnHeader>().First(h => Equals(h.Content, "Name"));
        var icon = Part<Path>(header, "SortIcon");

        Assert.Same(Resource(window, "SortIconForegroundBrush"), icon.Fill);
        Assert.False(icon.IsVisible);
        // The column is sorted through the API rather than by a click; running the jobs lets the
        // header update before the icon is checked.
        grid.Columns[0].Sort(ListSortDirection.Ascending);
        Dispatcher.UIThread.RunJobs();
        Assert.True(icon.IsVisible);
    }

    [AvaloniaFact]
    public void Editing_a_cell_uses_the_cell_text_box_theme()
    {
        var (window, grid) = ShowGrid();
        grid.SelectedIndex = 0;
        // BeginEdit needs a current cell, so the first row is selected and the only column made
        // current first; a false result fails the test at once.
        grid.CurrentColumn = grid.Columns[0];

        Assert.True(grid.BeginEdit());
        Dispatcher.UIThread.RunJobs();

        // The editing element of the text column is a TextBox inside the first row.
        var textBox = Rows(grid)[0].GetVisualDescendants().OfType<TextBox>().First();
        Assert.Same(Resource(window, "DataGridCellTextBoxTheme"), textBox.Theme);
        Assert.Same(Resource(window, "ControlBackgroundHighBrush"), textBox.Background);
    }

    [AvaloniaTheory]
    [InlineData(DataGridGridLinesVisibility.None, "DataGridDistributedColumnsRowMargin", "ControlCornerRadius")]
    [InlineData(DataGridGridLinesVisibility.All, "DataGridRowGridLinesVisibleMargin", "ZeroCornerRadius")]
    [InlineData(DataGridGridLinesVisibility.Horizontal, "DataGridRowGridLinesVisibleMargin", "ZeroCornerRadius")]
    [InlineData(DataGridGridLinesVisibility.Vertical, "DataGridRowGridLinesVisibleMargin", "ZeroCornerRadius")]
    public void Row_margin_and_corners_follow_the_grid_lines(DataGridGridLinesVisibility gridLines, string marginKey, string cornerKey)
    {
        // With no lines, rows use the distributed-columns margin and rounded corners; any grid
        // lines, whether horizontal, vertical or both, give the grid-lines margin and square
        // corners.
        var (window, grid) = ShowGrid(gridLines);
        var itemBorder = Part<Border>(Rows(grid)[0], "ItemBorder");

        // Equal is used rather than Same, because Thickness and CornerRadius are value types that
        // are boxed anew on each read.
        Assert.Equal(Resource(window, marginKey), itemBorder.Margin);
        Assert.Equal(Resource(window, cornerKey), itemBorder.CornerRadius);
    }
}

/*
 * Headless tests check the macOS theme's TabControl with top and side tab strips, the Expander in
 * all four directions, a plain ToggleButton that must keep its own theme, and the
 * EmbeddableControlRoot template. Tabs builds a two-tab control with string headers and contents
 * for a given strip placement and hands out both items for part lookups. Each test shows the
 * control, runs pending dispatcher jobs, then compares named template parts with theme resources.
 * Brushes and themes are compared by reference, thickness values by equality.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Embedding;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Headless.XUnit;
using Avalonia.Layout;
using Avalonia.Threading;
using Avalonia.VisualTree;
using Xunit;
using static Daldevel.AvaloniaTheme.MacOS.Tests.Themed;

namespace Daldevel.AvaloniaTheme.MacOS.Tests;

public class TabsExpanderTests
{
    /// <summary>
    /// Both items are returned through out parameters, so tests can read their template parts after
    /// the control is shown.
    /// </summary>
    private static TabControl Tabs(Dock placement, out TabItem first, out TabItem second)
    {
        first = new TabItem { Header = "First", Content = "First tab" };
        second = new TabItem { Header = "Second", Content = "Second tab" };
        return new TabControl { TabStripPlacement = placement, Items = { first, second } };
    }

    [AvaloniaFact]
    public void Top_tabs_show_the_selected_tab_and_its_look()
    {
        var tabs = Tabs(Dock.Top, out var first, out var second);
        Show(tabs);
        Dispatcher.UIThread.RunJobs();

        Assert.NotNull(Part<Border>(tabs, "TabstripPanel"));
        var header = Part<ContentPresenter>(second, "PART_ContentPresenter");
        // Before it is selected, the second tab's header does not use the high background.
        Assert.NotSame(Resource(second, "ControlBackgroundHighBrush"), header.Background);

        tabs.SelectedItem = second;
        Dispatcher.UIThread.RunJobs();

        // The content host shows the selected tab's Content string.
        Assert.Equal("Second tab", Part<ContentPresenter>(tabs, "PART_SelectedContentHost").Content);
        Assert.Same(Resource(second, "ControlBackgroundHighBrush"), header.Background);
        Assert.Same(Resource(second, "TabItemOuterBorderBrush"), Part<Border>(second, "OuterBorder").BorderBrush);
        // Only an unselected tab that is not the last draws its divider.
        Assert.Same(Resource(first, "ForegroundLowBrush"), Part<Border>(first, "TabDivider").BorderBrush);
        // The second tab is both selected and the last tab, so its divider does not take the low
        // foreground.
        Assert.NotSame(Resource(second, "ForegroundLowBrush"), Part<Border>(second, "TabDivider").BorderBrush);
    }

    [AvaloniaTheory]
    [InlineData(Dock.Left, HorizontalAlignment.Left)]
    [InlineData(Dock.Right, HorizontalAlignment.Right)]
    public void Side_tabs_take_the_framed_side_template(Dock placement, HorizontalAlignment alignment)
    {
        var tabs = Tabs(placement, out var first, out _);
        Show(tabs);
        Dispatcher.UIThread.RunJobs();

        // Side placements use the template whose root part is RootElement, and the control takes
        // the theme's border thickness.
        Assert.NotNull(Part<Border>(tabs, "RootElement"));
        Assert.Equal(Resource(tabs, "ControlBorderThickness"), tabs.BorderThickness);
        // The first tab's content alignment follows the strip side: left for Left, right for
        // Right.
        Assert.Equal(alignment, first.HorizontalContentAlignment);
        Assert.Same(Resource(first, "ControlBackgroundMidBrush"), Part<ContentPresenter>(first, "PART_ContentPresenter").Background);
    }

    [AvaloniaTheory]
    [InlineData(ExpandDirection.Down, Dock.Top, "ExpanderToggleButtonDownTheme")]
    [InlineData(ExpandDirection.Up, Dock.Bottom, "ExpanderToggleButtonUpTheme")]
    [InlineData(ExpandDirection.Left, Dock.Right, "ExpanderToggleButtonLeftTheme")]
    [InlineData(ExpandDirection.Right, Dock.Left, "ExpanderToggleButtonRightTheme")]
    public void Expander_header_sits_opposite_its_direction(ExpandDirection direction, Dock dock, string headerTheme)
    {
        // The header docks at the side that the content grows away from: Down puts it at the top
        // and Left puts it at the right.
        var expander = new Expander { Header = "Header", Content = "Content", ExpandDirection = direction, IsExpanded = true };
        Show(expander);
        Dispatcher.UIThread.RunJobs();

        var header = Part<ToggleButton>(expander, "ExpanderHeader");
        Assert.Equal(dock, DockPanel.GetDock(header));
        Assert.Same(Resource(expander, headerTheme), header.Theme);
        // The chevron path has geometry, so the direction theme actually draws its chevron.
        Assert.NotNull(Part<Path>(header, "ExpandCollapseChevron").Data);
    }

    [AvaloniaFact]
    public void Expander_header_toggles_the_content()
    {
        var expander = new Expander { Header = "Header", Content = "Content" };
        Show(expander);
        Dispatcher.UIThread.RunJobs();
        var header = Part<ToggleButton>(expander, "ExpanderHeader");
        var content = Part<Border>(expander, "ExpanderContent");
        Assert.False(content.IsVisible);
        // The header's Tag mirrors the state as "collapsed" or "expanded".
        Assert.Equal("collapsed", header.Tag);

        // Checking the header toggle alone expands the expander, so the toggle's IsChecked drives
        // IsExpanded.
        header.IsChecked = true;
        Dispatcher.UIThread.RunJobs();

        Assert.True(expander.IsExpanded);
        Assert.True(content.IsVisible);
        Assert.Equal("expanded", header.Tag);
        // Expanded downward, the header's bottom line gives way to the content.
        Assert.Equal(1d, Part<Border>(expander, "BottomBorder").Opacity);
    }

    [AvaloniaFact]
    public void Plain_toggle_button_keeps_its_own_theme()
    {
        var toggle = new ToggleButton { Content = "Toggle" };
        Show(toggle);
        Dispatcher.UIThread.RunJobs();

        // A ToggleButton outside an expander has no ExpandCollapseChevron, so the expander header
        // themes do not spread to it.
        Assert.DoesNotContain(toggle.GetVisualDescendants(), v => v is Control { Name: "ExpandCollapseChevron" });
    }

    [AvaloniaFact]
    public void Embeddable_control_root_takes_this_theme()
    {
        // The headless platform has no embeddable top level: a fresh window's one stands in.
        var root = new EmbeddableControlRoot(new Window().PlatformImpl!) { Content = new TextBlock { Text = "Embedded" } };
        // The root is never shown, so it is prepared and its template applied by hand before parts
        // are read.
        root.Prepare();
        root.ApplyTemplate();

        // The root's font family comes from the theme's font resource.
        Assert.Equal(Resource(root, "MacOsThemeFontFamily"), root.FontFamily);
        Assert.NotNull(Part<Border>(root, "PART_TransparencyFallback"));
        Assert.IsType<TextBlock>(Part<ContentPresenter>(root, "PART_ContentPresenter").Child);
    }
}

/*
 * Headless tests check the macOS theme's ListBox, ListBoxItem, TreeViewItem, ScrollViewer and
 * ScrollBar templates, and the converter that detects a vertical multi-column list box.
 * WrapPanelTemplate builds in code the items panel template that XAML would give, so a list box
 * can get a wrap panel of either orientation. The list box test and the converter test share it,
 * so the converter sees the same kind of panel template that the list box theme reacts to.
 * Scrolling shows a 100 by 100 scroll viewer around a border of a given size, with auto-hide on or
 * off and extra style classes.
 */
using System.Globalization;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Headless.XUnit;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Media;
using Avalonia.VisualTree;
using Daldevel.AvaloniaTheme.MacOS.Converters;
using Xunit;
using static Daldevel.AvaloniaTheme.MacOS.Tests.Themed;

namespace Daldevel.AvaloniaTheme.MacOS.Tests;

public class ListsTests
{
    // What <ItemsPanelTemplate><WrapPanel Orientation=".." /></ItemsPanelTemplate> compiles to.
    private static ItemsPanelTemplate WrapPanelTemplate(Orientation orientation) =>
        new() { Content = (System.Func<System.IServiceProvider?, object?>)(_ => new TemplateResult<Control>(new WrapPanel { Orientation = orientation }, new NameScope())) };

    /// <summary>
    /// With 300 by 300 content in a 100 by 100 viewer both bars are needed; the horizontal bar is
    /// set to Auto because ScrollViewer disables it by default.
    /// </summary>
    private static ScrollViewer Scrolling(Size content, bool allowAutoHide, params string[] classes)
    {
        var scrollViewer = new ScrollViewer
        {
            Width = 100, Height = 100, AllowAutoHide = allowAutoHide,
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
            Content = new Border { Width = content.Width, Height = content.Height },
        };
        // The classes are added before the viewer is shown, so its styles apply from the first
        // template.
        scrollViewer.Classes.AddRange(classes);
        return Show(scrollViewer);
    }

    [AvaloniaFact]
    public void ListBox_with_a_vertical_wrap_panel_scrolls_sideways_only()
    {
        var listBox = Show(new ListBox { ItemsPanel = WrapPanelTemplate(Orientation.Vertical), ItemsSource = new[] { "a", "b" } });
        // The scroll viewer is reached through the list box's "border" part, in two lookups.
        var scrollViewer = Part<ScrollViewer>(Part<Border>(listBox, "border"), "PART_ScrollViewer");

        // A vertical wrap panel fills columns from top to bottom and grows sideways, so horizontal
        // scrolling is Auto and vertical scrolling is disabled.
        Assert.Equal((ScrollBarVisibility.Auto, ScrollBarVisibility.Disabled),
            (scrollViewer.HorizontalScrollBarVisibility, scrollViewer.VerticalScrollBarVisibility));
    }

    [AvaloniaTheory]
    [InlineData(false)]
    [InlineData(true)]
    public void ListBoxItem_checks_while_selected_unless_the_list_turns_the_check_mark_off(bool off)
    {
        var listBox = new ListBox { ItemsSource = new[] { "a", "b" } };
        if (off)
            listBox.Classes.Add("selection_checkmark_off");
        Show(listBox);
        // This is the ListBoxItem generated for "b".
        var checkMark = Part<Path>(listBox.ContainerFromIndex(1)!, "CheckMark");

        // Unselected, the check mark's fill is a solid colour brush with alpha 0.
        Assert.Equal(0, ((ISolidColorBrush)checkMark.Fill!).Color.A);
        listBox.SelectedIndex = 1;
        Assert.Same(Resource(listBox, "ForegroundHighBrush"), checkMark.Fill);
        // With the class, the fill still changes on selection but the mark itself is hidden;
        // without the class it stays visible.
        Assert.Equal(!off, checkMark.IsVisible);
    }

    [AvaloniaFact]
    public void TreeViewItem_turns_its_chevron_and_shows_its_children_indented_while_expanded()
    {
        var child = new TreeViewItem { Header = "Child" };
        var root = new TreeViewItem { Header = "Root", Items = { child } };
        Show(new TreeView { Items = { root } });
        // The chevron's RenderTransform tells the states apart: a TransformGroup while collapsed,
        // a single RotateTransform of 180 degrees while expanded.
        var chevron = Part<Path>(root, "ChevronPath");

        Assert.False(Part<ItemsPresenter>(root, "PART_ItemsPresenter").IsVisible);
        Assert.IsType<TransformGroup>(chevron.RenderTransform);
        root.IsExpanded = true;
        Assert.Equal(180, Assert.IsType<RotateTransform>(chevron.RenderTransform).Angle);
        Assert.True(Part<ItemsPresenter>(root, "PART_ItemsPresenter").IsVisible);
        // The layout pass templates the child item before its header part is read.
        root.UpdateLayout();
        // A child one level down is indented by exactly one TreeViewItemIndent.
        Assert.Equal((double)Resource(root, "TreeViewItemIndent")!, Part<Grid>(child, "PART_Header").Margin.Left);
    }

    [AvaloniaFact]
    public void ScrollViewer_transparent_track_clears_the_bars_and_the_separator()
    {
        // The transparent-track class is combined with auto-hide on.
        var scrollViewer = Scrolling(new Size(300, 300), true, "MacOS_TransparentTrack");

        Assert.All(new[] { "PART_HorizontalScrollBar", "PART_VerticalScrollBar" },
            name => Assert.Equal(Colors.Transparent, ((ISolidColorBrush)Part<ScrollBar>(scrollViewer, name).Background!).Color));
        Assert.Equal(Colors.Transparent, ((ISolidColorBrush)Part<Border>(scrollViewer, "PART_ScrollBarsSeparator").Background!).Color);
    }

    [AvaloniaFact]
    public void ScrollViewer_without_auto_hide_keeps_the_content_out_of_the_bars_and_shows_the_separator()
    {
        var scrollViewer = Scrolling(new Size(300, 300), false);

        // Without auto-hide the content presenter spans a single grid row, so the horizontal bar
        // gets its own row and does not overlay the content.
        Assert.Equal(1, Grid.GetRowSpan(Part<ScrollContentPresenter>(scrollViewer, "PART_ContentPresenter")));
        Assert.Equal(1, Part<Border>(scrollViewer, "PART_ScrollBarsSeparator").Opacity);
    }

    [AvaloniaTheory]
    [InlineData("PART_VerticalScrollBar")]
    [InlineData("PART_HorizontalScrollBar")]
    public void ScrollBar_thumb_takes_the_expanded_thickness_while_expanded(string name)
    {
        // With auto-hide off the bars are already expanded, so the thumb should have the expanded
        // thickness without any pointer input.
        var scrollBar = Part<ScrollBar>(Scrolling(new Size(300, 300), false), name);
        var thumb = scrollBar.GetVisualDescendants().OfType<Thumb>().Single();

        Assert.True(scrollBar.IsExpanded);
        // The width resource measures across the bar: the thumb's width on a vertical bar and its
        // height on a horizontal one.
        Assert.Equal((double)Resource(scrollBar, "ScrollBarExpandedStaticThumbWidth")!,
            scrollBar.Orientation == Orientation.Vertical ? thumb.Bounds.Width : thumb.Bounds.Height);
    }

    [AvaloniaTheory]
    [InlineData(Orientation.Vertical, true)]
    [InlineData(Orientation.Horizontal, false)]
    [InlineData(null, false)]
    public void IsVerticalMultiColumnListBoxConverter_holds_for_a_vertical_wrap_panel_only(Orientation? wrap, bool expected)
    {
        var listBox = new ListBox();
        // A null orientation leaves the list box with its default items panel.
        if (wrap is { } orientation)
            listBox.ItemsPanel = WrapPanelTemplate(orientation);

        // The converter takes the list box itself as its value; only a vertical wrap panel gives
        // true, while a horizontal wrap panel and the default panel give false.
        Assert.Equal(expected, MacOSConverters.IsVerticalMultiColumnListBoxConverter.Convert(listBox, typeof(bool), null, CultureInfo.InvariantCulture));
    }
}

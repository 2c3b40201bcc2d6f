/*
 * Headless tests check the macOS theme's menu bar, top-level and sub menu items, toggle marks,
 * separators, context menus and menu flyouts. Most tests build a small tree, show it and run
 * pending dispatcher jobs, so templates and styles settle before parts are read. Hover is faked by
 * setting the :pointerover pseudo-class directly. The command test instead sends mouse input,
 * first to the window and then to the popup's own top level. ItemWithIcon gives an item a 30 by 30
 * square path icon, larger than the 15 cap that the top-level icon theme applies, and Command
 * records the parameter it ran with.
 */
using System.Linq;
using System.Windows.Input;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.LogicalTree;
using Avalonia.Media;
using Avalonia.Styling;
using Avalonia.Threading;
using Avalonia.VisualTree;
using Xunit;
using static Daldevel.AvaloniaTheme.MacOS.Tests.Themed;

namespace Daldevel.AvaloniaTheme.MacOS.Tests;

public class MenuTests
{
    /// <summary>
    /// The square geometry runs from 0,0 to 30,30, so the 15 cap on the icon slot is observable.
    /// </summary>
    private static MenuItem ItemWithIcon(string header) =>
        new() { Header = header, Icon = new PathIcon { Data = Geometry.Parse("M0,0 H30 V30 H0 Z") } };

    [AvaloniaFact]
    public void Menu_items_take_the_top_level_theme_and_highlight_when_hovered()
    {
        var item = new MenuItem { Header = "File" };
        var menu = new Menu { Items = { item } };
        Show(menu);
        Dispatcher.UIThread.RunJobs();

        // The menu bar pads 4 on the left and right and 0 on the top and bottom.
        Assert.Equal(new Thickness(4, 0), menu.Padding);
        var highlight = Part<Border>(item, "MenuItemActiveBackground");
        Assert.True(highlight.IsVisible);
        // Before hover the highlight border is already visible but not yet filled with the hover
        // brush.
        Assert.NotSame(Resource(item, "LayoutBackgroundMidBrush"), highlight.Background);

        ((IPseudoClasses)item.Classes).Set(":pointerover", true);

        Assert.Same(Resource(item, "LayoutBackgroundMidBrush"), highlight.Background);
    }

    [AvaloniaTheory]
    [InlineData("MacOS_Theme_MenuLabelBelowIcon", 10d, true, true)]
    [InlineData("MacOS_Theme_MenuItemIconOnly", 13d, false, false)]
    [InlineData(null, 13d, false, true)]
    public void Menu_classes_choose_the_top_level_layout(string? menuClass, double fontSize, bool toolBar, bool label)
    {
        var item = ItemWithIcon("Square");
        var menu = new Menu { Items = { item } };
        if (menuClass != null)
            menu.Classes.Add(menuClass);
        Show(menu);
        Dispatcher.UIThread.RunJobs();

        Assert.Equal(fontSize, item.FontSize);
        Assert.Equal(toolBar, Part<Border>(item, "ToolBarItemActiveBackground").IsVisible);
        Assert.Equal(!toolBar, Part<Border>(item, "MenuItemActiveBackground").IsVisible);
        Assert.Equal(label, Part<ContentPresenter>(item, "PART_HeaderPresenter").IsVisible);
        // The top-level icon theme caps the icon at 15.
        Assert.Equal(15d, Part<ContentControl>(item, "PART_IconPresenter").MaxWidth);
    }

    [AvaloniaFact]
    public void Tool_bar_item_without_sub_items_widens_its_highlight()
    {
        // The item has an icon but no sub items, so the :empty style applies to it.
        var item = ItemWithIcon("Square");
        Show(new Menu { Classes = { "MacOS_Theme_MenuLabelBelowIcon" }, Items = { item } });
        Dispatcher.UIThread.RunJobs();

        // The :empty style overrides the margin that the template binds from a resource.
        Assert.Equal(new Thickness(-13, -4), Part<Border>(item, "ToolBarItemActiveBackground").Margin);
    }

    [AvaloniaFact]
    public void Sub_menu_item_shows_its_gesture_and_its_hover_look()
    {
        // The gesture text is the gesture's display string, here "Ctrl+N".
        var item = new MenuItem { Header = "New", InputGesture = new KeyGesture(Key.N, KeyModifiers.Control) };
        var plain = new MenuItem { Header = "Copy" };
        // The items sit in a plain StackPanel, so they are not top-level items of any menu.
        Show(new StackPanel { Children = { item, plain } });
        Dispatcher.UIThread.RunJobs();

        var gesture = Part<TextBlock>(item, "PART_InputGestureText");
        Assert.True(gesture.IsVisible);
        Assert.Equal("Ctrl+N", gesture.Text);
        // Without an input gesture, the gesture text block is hidden.
        Assert.False(Part<TextBlock>(plain, "PART_InputGestureText").IsVisible);

        ((IPseudoClasses)item.Classes).Set(":pointerover", true);

        // On hover the background goes on PART_LayoutRoot and the foreground on the item itself.
        Assert.Same(Resource(item, "ControlBackgroundAccentMidBrush"), Part<Border>(item, "PART_LayoutRoot").Background);
        Assert.Same(Resource(item, "ControlForegroundAccentHighBrush"), item.Foreground);
    }

    [AvaloniaTheory]
    [InlineData(MenuItemToggleType.CheckBox, typeof(Path))]
    [InlineData(MenuItemToggleType.Radio, typeof(Ellipse))]
    public void Checked_item_shows_its_mark(MenuItemToggleType toggleType, System.Type mark)
    {
        var item = new MenuItem { Header = "Wrap", ToggleType = toggleType };
        Show(item);
        Dispatcher.UIThread.RunJobs();
        var presenter = Part<ContentControl>(item, "PART_ToggleIconPresenter");
        // While unchecked, the toggle slot is hidden for either toggle type.
        Assert.False(presenter.IsVisible);

        item.IsChecked = true;
        Dispatcher.UIThread.RunJobs();

        Assert.True(presenter.IsVisible);
        // A check-box item draws a Path and a radio item an Ellipse; Single also fails if there
        // are two shapes.
        Assert.IsType(mark, presenter.GetVisualDescendants().OfType<Shape>().Single());
        // The menu item icon theme fixes the slot at 10 by 10.
        Assert.Equal(10d, presenter.Width);
    }

    [AvaloniaFact]
    public void Disabled_item_and_separator_take_their_looks()
    {
        // The disabled item has a sub item, so its chevron has a reason to show, and disabling
        // does not hide it.
        var disabled = new MenuItem { Header = "Off", IsEnabled = false, Items = { new MenuItem { Header = "Sub" } } };
        // A "-" header makes the item render as a separator, whose only visual child is a
        // Separator.
        var separator = new MenuItem { Header = "-" };
        Show(new StackPanel { Children = { disabled, separator } });
        Dispatcher.UIThread.RunJobs();

        Assert.Same(Resource(disabled, "ForegroundLowBrush"), disabled.Foreground);
        Assert.True(Part<Path>(disabled, "PART_ChevronPath").IsVisible);
        Assert.IsType<Separator>(separator.GetVisualChildren().Single());
    }

    [AvaloniaFact]
    public void Clicking_a_sub_menu_item_runs_its_command_and_closes_the_menu()
    {
        var command = new Command();
        var leaf = new MenuItem { Header = "one.txt", Command = command, CommandParameter = "one.txt" };
        var recent = new MenuItem { Header = "Recent", Items = { leaf } };
        var file = new MenuItem { Header = "File", Items = { recent } };
        var menu = new Menu { Items = { file } };
        // The out window gives the top level that receives raw mouse input.
        Show(menu, out var window);
        Dispatcher.UIThread.RunJobs();

        // A press and release at 5,5 inside "File", translated to window coordinates, opens its
        // sub menu the way a real click does.
        window.MouseDown(file.TranslatePoint(new Point(5, 5), window)!.Value, MouseButton.Left);
        window.MouseUp(file.TranslatePoint(new Point(5, 5), window)!.Value, MouseButton.Left);
        Dispatcher.UIThread.RunJobs();
        Assert.True(Part<Popup>(file, "PART_Popup").IsOpen);

        // "Recent" is opened by setting IsSubMenuOpen, with no pointer movement.
        recent.IsSubMenuOpen = true;
        Dispatcher.UIThread.RunJobs();
        Assert.True(Part<Popup>(recent, "PART_Popup").IsOpen);

        // The leaf lives in the popup, whose visual root is a separate TopLevel, so the click is
        // sent to that root in its own coordinates.
        var popupRoot = (TopLevel)leaf.GetVisualRoot()!;
        var point = leaf.TranslatePoint(new Point(5, 5), popupRoot)!.Value;
        popupRoot.MouseDown(point, MouseButton.Left);
        popupRoot.MouseUp(point, MouseButton.Left);
        Dispatcher.UIThread.RunJobs();

        // The click ran the command with "one.txt" and closed the whole chain, up to the top-level
        // "File" item and its popup.
        Assert.Equal("one.txt", command.Ran);
        Assert.False(file.IsSubMenuOpen);
        Assert.False(Part<Popup>(file, "PART_Popup").IsOpen);
    }

    [AvaloniaFact]
    public void Context_menu_takes_this_theme()
    {
        var item = new MenuItem { Header = "Cut" };
        var menu = new ContextMenu { Items = { item } };
        var target = new Border { Width = 50, Height = 50, ContextMenu = menu };
        Show(target);
        Dispatcher.UIThread.RunJobs();

        menu.Open(target);
        Dispatcher.UIThread.RunJobs();

        // The context menu's only visual child is its template's Border, which carries the popup
        // margin and shadow.
        var border = (Border)menu.GetVisualChildren().Single();
        Assert.Equal(Resource(menu, "PopupMargin"), border.Margin);
        Assert.Equal(Resource(menu, "PopupShadow"), border.BoxShadow);
        // Its item uses the theme's menu item template, which has a toggle icon slot.
        Assert.NotNull(Part<ContentControl>(item, "PART_ToggleIconPresenter"));
    }

    [AvaloniaTheory]
    [InlineData(null, Orientation.Vertical)]
    [InlineData("HorizontalMenuFlyoutPresenter", Orientation.Horizontal)]
    public void Menu_flyout_presenter_takes_this_theme(string? themeKey, Orientation orientation)
    {
        var button = new Button { Content = "Open" };
        Show(button, out var window);
        Dispatcher.UIThread.RunJobs();
        var item = new MenuItem { Header = "Cut" };
        var flyout = new MenuFlyout { Items = { item, new MenuItem { Header = "Copy" } } };
        // With a key, the presenter theme is swapped for the horizontal one from the resources;
        // null keeps the default vertical presenter.
        if (themeKey != null)
            flyout.FlyoutPresenterTheme = (ControlTheme)Resource(window, themeKey)!;

        flyout.ShowAt(button);
        Dispatcher.UIThread.RunJobs();

        // The presenter is found upward from the item, since the flyout's popup is not under the
        // button.
        var presenter = item.FindAncestorOfType<MenuFlyoutPresenter>()!;
        var layoutRoot = Part<Border>(presenter, "LayoutRoot");
        Assert.Equal(Resource(presenter, "PopupMargin"), layoutRoot.Margin);
        Assert.Equal(Resource(presenter, "PopupShadow"), layoutRoot.BoxShadow);
        // The items panel is cast to StackPanel, so any other panel type fails the test.
        Assert.Equal(orientation, ((StackPanel)Part<ItemsPresenter>(presenter, "PART_ItemsPresenter").Panel!).Orientation);
    }

    /// <summary>
    /// Minimal command that can always execute and keeps the last parameter it ran with;
    /// CanExecuteChanged has empty accessors and never fires.
    /// </summary>
    private sealed class Command : ICommand
    {
        /// <summary>
        /// Stays null until Execute runs.
        /// </summary>
        public object? Ran;

        public event System.EventHandler? CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object? parameter) => true;

        public void Execute(object? parameter) => Ran = parameter;
    }
}

/*
 * Headless xUnit tests check that the macOS theme styles the stock ComboBox and ComboBoxItem, the
 * project's EditableComboBox and its item, and Ursa's MultiComboBox with its items. Each test
 * builds a control and shows it with Show. It then reads named template parts with Part and
 * compares their brushes, sizes or visibility with theme resources fetched by key through
 * Resource. Brushes are compared with Assert.Same, so a test passes only when the template hands
 * out the very resource object and not an equal copy. State changes such as IsEnabled, IsSelected
 * or SelectedIndex come after a first assertion, so each test sees both looks of the control.
 */
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Headless.XUnit;
using Avalonia.Layout;
using Avalonia.Threading;
using Avalonia.VisualTree;
using Daldevel.AvaloniaControls.Controls;
using Ursa.Controls;
using Xunit;
using static Daldevel.AvaloniaTheme.MacOS.Tests.Themed;

namespace Daldevel.AvaloniaTheme.MacOS.Tests;

public class ComboBoxTests
{
    // What a click on a three-state box does: checked becomes indeterminate, anything else checked.
    private static void Click(CheckBox box) =>
        box.SetCurrentValue(ToggleButton.IsCheckedProperty, box.IsChecked == true ? null : true);

    [AvaloniaFact]
    public void ComboBox_shows_the_placeholder_in_the_placeholder_foreground_and_the_disabled_background()
    {
        // No item is selected, so the field starts out in its placeholder state.
        var comboBox = Show(new ComboBox { PlaceholderText = "Pick", Items = { "Red", "Green" } });

        Assert.Same(Resource(comboBox, "ForegroundLowBrush"), Part<TextBlock>(comboBox, "PlaceholderTextBlock").Foreground);
        Assert.Same(Resource(comboBox, "ControlBackgroundHighBrush"), Part<Border>(comboBox, "BorderElement").Background);
        // Setting IsEnabled alone is enough to move the border to the disabled brush; no
        // dispatcher jobs are run in between.
        comboBox.IsEnabled = false;
        Assert.Same(Resource(comboBox, "ControlBackgroundDisabledHighBrush"), Part<Border>(comboBox, "BorderElement").Background);
    }

    [AvaloniaFact]
    public void ComboBoxItem_shows_the_check_mark_while_selected()
    {
        var item = Show(new ComboBoxItem { Content = "Red" });
        var checkMark = Part<Path>(item, "CheckMark");

        // Unselected, the check mark's fill is a solid colour brush with alpha 0, so it draws
        // nothing; the cast throws if the theme uses any other brush type.
        Assert.Equal(0, ((Avalonia.Media.ISolidColorBrush)checkMark.Fill!).Color.A);
        item.IsSelected = true;
        Assert.Same(Resource(item, "ForegroundHighBrush"), checkMark.Fill);
    }

    [AvaloniaFact]
    public void ComboBox_drop_down_opens_with_the_selected_item_over_the_field()
    {
        // Top alignment and a 300 pixel top margin leave room above the field for the two items
        // that sit above the selected one when the list lines up over the field.
        var comboBox = Show(new ComboBox { VerticalAlignment = VerticalAlignment.Top, Margin = new Thickness(0, 300, 0, 0) });
        // Items of the height the theme reckons with, whatever the test font's line height.
        foreach (var colour in new[] { "Red", "Green", "Blue" })
            comboBox.Items.Add(new ComboBoxItem { Content = colour, Height = (double)Resource(comboBox, "ComboBoxItemHeight")! });
        comboBox.SelectedIndex = 2;
        comboBox.IsDropDownOpen = true;
        // Running pending dispatcher jobs lets the opened popup lay out before any item position
        // is read.
        Dispatcher.UIThread.RunJobs();
        var field = Part<Border>(comboBox, "BorderElement");
        // The items added are ComboBoxItems themselves, so this returns the "Blue" item, which is
        // the selected one.
        var item = comboBox.ContainerFromIndex(2)!;

        // Vertical centres are compared in screen coordinates, because the popup is laid out apart
        // from the field and only screen points put both on one scale.
        Assert.Equal(field.PointToScreen(new Point(0, field.Bounds.Height / 2)).Y, item.PointToScreen(new Point(0, item.Bounds.Height / 2)).Y);
    }

    [AvaloniaFact]
    public void EditableComboBox_field_is_a_text_box_high_and_its_glyph_greys_out_while_disabled()
    {
        var editable = Show(new EditableComboBox { ItemsSource = new[] { "London", "Paris" } });
        // The glyph and the background border belong to the inner combo box's template, so they
        // are looked up there and not on the outer control.
        var inner = Part<EditableComboBox.InnerComboBox>(editable, "PART_InnerComboBox");
        var glyph = Part<PathIcon>(inner, "DropDownGlyph");

        // The field may be taller than the text box minimum but never shorter; the resource is
        // unboxed as a double.
        Assert.True(Part<Border>(inner, "Background").Bounds.Height >= (double)Resource(editable, "TextBoxMinDimensions")!);
        // Checking NotSame first shows that the disabled brush is not simply the glyph's default.
        Assert.NotSame(Resource(editable, "ComboBoxDropDownGlyphForegroundDisabled"), glyph.Foreground);
        editable.IsEnabled = false;
        Assert.Same(Resource(editable, "ComboBoxDropDownGlyphForegroundDisabled"), glyph.Foreground);
    }

    [AvaloniaFact]
    public void EditableComboBoxItem_highlights_the_filter_and_checks_while_selected()
    {
        var item = Show(new EditableComboBoxItem { Value = "Lisbon", FilterHighlightText = "is" });
        var text = Part<SearchHighlightTextBlock>(item, "PART_Text");

        // The item passes Value and FilterHighlightText on to its text part as Text and Search;
        // the tuple checks both at once.
        Assert.Equal(("Lisbon", "is"), (text.Text, text.Search));
        item.IsSelected = true;
        Assert.Same(Resource(item, "ForegroundHighBrush"), Part<Path>(item, "CheckMark").Fill);
    }

    [AvaloniaFact]
    public void MultiComboBox_hides_the_placeholder_on_selection_and_greys_its_chevrons_while_disabled()
    {
        var multi = Show(new MultiComboBox { Watermark = "Pick", ItemsSource = new[] { "One", "Two" } });
        var placeholder = Part<TextBlock>(multi, "PlaceholderTextBlock");
        // Every Path inside the toggle counts as a chevron, and the list is taken once, so the
        // same Path objects are checked before and after disabling.
        var chevrons = Part<ToggleButton>(multi, "Toggle").GetVisualDescendants().OfType<Path>().ToList();
        var low = Resource(multi, "ForegroundLowBrush");

        Assert.True(placeholder.IsVisible);
        // While enabled, no chevron uses the low foreground, so the later Same check shows that
        // disabling changed them.
        Assert.All(chevrons, c => Assert.NotSame(low, c.Fill));
        multi.SelectedIndex = 1;
        Assert.False(placeholder.IsVisible);
        multi.IsEnabled = false;
        Assert.All(chevrons, c => Assert.Same(low, c.Fill));
    }

    [AvaloniaFact]
    public void MultiComboBoxItem_checks_its_box_while_selected_and_takes_the_accent_while_focused()
    {
        var item = Show(new MultiComboBoxItem { Content = "One" });
        var root = Part<Border>(item, "RootPanel");

        // Selection comes first and focus second, so the accent background is checked while the
        // item is both selected and focused.
        item.IsSelected = true;
        // Single also fails if the template holds more than one check box.
        Assert.True(item.GetVisualDescendants().OfType<CheckBox>().Single().IsChecked);
        item.Focus();
        Assert.Same(Resource(item, "ControlBackgroundAccentRaisedBrush"), root.Background);
    }

    [AvaloniaFact]
    public void MultiComboBoxSelectAllItem_box_selects_and_clears_all_and_each_tag_close_button_removes_its_item()
    {
        // The drop-down is open from the start, so the popup's content, where the select-all item
        // lives, is built before it is searched.
        var multi = Show(new MultiComboBox { SelectAllText = "All", ItemsSource = new[] { "One", "Two", "Three" }, IsDropDownOpen = true });
        var popup = Part<Popup>(multi, "PART_Popup").Child!;
        var selectAll = Part<MultiComboBoxSelectAllItem>(popup, "PART_SelectAllItem").GetVisualDescendants().OfType<CheckBox>().Single();

        // The box starts unchecked, so Click sets it to true and all three items become selected.
        Click(selectAll);
        Assert.Equal(3, multi.SelectedItems!.Count);
        // UpdateLayout runs before counting so that the tag list reflects the new selection.
        multi.UpdateLayout();
        var tags = multi.GetVisualDescendants().OfType<ClosableTag>().ToList();
        Assert.Equal(3, tags.Count);
        var close = Part<Button>(tags[1], "PART_CloseButton");
        // Runs the close button's command with its own parameter, as a click would; removing the
        // second tag leaves "One" and "Three" in their order.
        close.Command!.Execute(close.CommandParameter);
        Assert.Equal(new object[] { "One", "Three" }, multi.SelectedItems.Cast<object>());
        // With two of three items selected the box is not checked, so Click sets it to true and
        // all three are selected again.
        Click(selectAll);
        Assert.Equal(3, multi.SelectedItems.Count);
        // The box is now checked, so Click sets it to null, and the select-all item answers that
        // indeterminate value by clearing the whole selection.
        Click(selectAll);
        Assert.Empty(multi.SelectedItems);
    }
}

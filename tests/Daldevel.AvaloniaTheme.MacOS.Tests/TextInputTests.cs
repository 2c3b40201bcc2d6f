/*
 * Headless xUnit tests that render the theme's text-input controls and check how their template
 * parts react to state changes, plus direct calls into two MacOSConverters converters. Each
 * control test builds a control and passes it to Show from the statically imported Themed helpers
 * so its template is applied. It then finds named template parts with Part and compares their
 * properties against what Resource returns for a key. Steps inside a test run in a fixed order, so
 * each assert sees the combined effect of every earlier change.
 */
using System;
using System.Globalization;
using System.Linq;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Media;
using Avalonia.VisualTree;
using Daldevel.AvaloniaTheme.MacOS.Converters;
using Xunit;
using static Daldevel.AvaloniaTheme.MacOS.Tests.Themed;

namespace Daldevel.AvaloniaTheme.MacOS.Tests;

public class TextInputTests
{
    /// <summary>An ItemsPanelTemplate as XAML makes it, building the given panel.</summary>
    private static ItemsPanelTemplate PanelTemplate(Func<Panel> panel) => new()
    {
        Content = (Func<IServiceProvider?, object?>)(_ => new TemplateResult<Control>(panel(), new NameScope())),
    };

    [AvaloniaFact]
    public void TextBox_focus_error_and_disabled_restyle_its_field()
    {
        var textBox = new TextBox { Text = "Hello" };
        Show(textBox);
        // The field is fetched once and reused, so the asserts after focusing, erroring and
        // disabling all read this same Border.
        var field = Part<Border>(textBox, "PART_BorderElement");
        // The recessed border shades from top to bottom over the field's whole height.
        Assert.Equal(field.Bounds.Height, ((LinearGradientBrush)field.BorderBrush!).EndPoint.ToPixels(field.Bounds.Size).Y);

        // The focus ring is a separate FocusBorderElement part, so focusing is checked there and
        // not on the field's own border.
        textBox.Focus();
        Assert.Same(Resource("FocusBorderBrush"), Part<Border>(textBox, "FocusBorderElement").BorderBrush);
        // The error is set while the box still has focus, so the field border is expected to show
        // the error brush even in the focused state.
        DataValidationErrors.SetError(textBox, new Exception("Required"));
        Assert.Same(Resource("SystemControlErrorTextForegroundBrush"), field.BorderBrush);
        // Disabling comes last, on top of focus and error, and the check moves to the field's
        // background.
        textBox.IsEnabled = false;
        Assert.Same(Resource("TextBoxBackgroundDisabledHighBrush"), field.Background);
    }

    [AvaloniaFact]
    public void TextBox_password_shows_bullets_until_revealed()
    {
        // With PasswordChar '*' the presenter is expected to show '●', the same result the
        // converter theory below gives for '*'. The revealPasswordButton class is set so a
        // PasswordRevealButton part can be found further down.
        var textBox = new TextBox { Text = "secret", PasswordChar = '*', Classes = { "revealPasswordButton" } };
        Show(textBox);
        Assert.Equal('●', Part<TextPresenter>(textBox, "PART_TextPresenter").PasswordChar);
        Assert.Equal(Resource("PasswordHiddenFontSize"), textBox.FontSize);

        // Checking the toggle flips RevealPassword and also switches FontSize from
        // PasswordHiddenFontSize back to ControlFontSize, so the font size follows the reveal
        // state.
        Part<ToggleButton>(textBox, "PasswordRevealButton").IsChecked = true;
        Assert.True(textBox.RevealPassword);
        Assert.Equal(Resource("ControlFontSize"), textBox.FontSize);
    }

    [AvaloniaFact]
    public void TextBox_clear_button_empties_the_focused_box()
    {
        var textBox = new TextBox { Text = "Hello", Classes = { "clearButton" } };
        Show(textBox);
        // Before focus there is no right-side content, so the clear button is expected only while
        // the box is focused.
        Assert.Null(textBox.InnerRightContent);

        textBox.Focus();
        var clear = Assert.IsType<Button>(textBox.InnerRightContent);
        Assert.Same(Resource("TextBoxClearButtonBackgroundBrush"), clear.Background);
        // The command is executed directly, not clicked, and it leaves Text as an empty string
        // rather than null.
        clear.Command!.Execute(null);
        Assert.Equal("", textBox.Text);
    }

    [AvaloniaFact]
    public void AutoCompleteBox_typing_filters_and_opens_the_suggestions()
    {
        var box = new AutoCompleteBox { ItemsSource = new[] { "Apple", "Apricot", "Banana" } };
        Show(box, out var window);

        // Focus goes to the inner PART_TextBox because that part takes the typed text. "ap"
        // matches "Apple" and "Apricot" but not "Banana", which gives the count of 2 below. That
        // also shows the filter ignores case.
        Part<TextBox>(box, "PART_TextBox").Focus();
        window.KeyTextInput("ap");
        Assert.True(box.IsDropDownOpen);
        // The cast chain expects the popup child to be a Border that directly wraps the ListBox,
        // so any change to that nesting breaks this line.
        var list = (ListBox)((Border)Part<Popup>(box, "PART_Popup").Child!).Child!;
        Assert.Contains("selection_checkmark_off", list.Classes);
        Assert.Equal(2, list.ItemCount);
    }

    [AvaloniaFact]
    public void NumericUpDown_spinner_steps_the_value_and_greys_a_spent_arrow()
    {
        // Starting at 9 with Maximum 10, a single step at NumericUpDown's default increment of 1
        // lands exactly on the maximum.
        var upDown = new NumericUpDown { Value = 9, Minimum = 0, Maximum = 10 };
        Show(upDown, out var window);
        var increase = Part<RepeatButton>(Part<StackPanel>(upDown, "PART_SpinnerPanel"), "PART_IncreaseButton");

        increase.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        // Layout is flushed so the value, enabled state and arrow styling are current before they
        // are read.
        window.UpdateLayout();
        Assert.Equal(10m, upDown.Value);
        Assert.False(increase.IsEnabled);
        // Single requires exactly one Path inside the button. Its colour, compared by Color, shows
        // how a disabled arrow is drawn.
        var arrow = increase.GetVisualDescendants().OfType<Path>().Single();
        Assert.Equal(Resource("ControlBorderHighColor"), ((ISolidColorBrush)arrow.Fill!).Color);
    }

    [AvaloniaTheory]
    [InlineData('*', '●')]
    [InlineData('x', '●')]
    [InlineData('\0', '\0')]
    [InlineData(null, '\0')]
    [InlineData("*", '\0')]
    public void CharToMacOsPasswordCharConverter_masks_any_set_char(object? value, char expected)
    {
        // Any non-zero char maps to '●'. '\0' stays '\0', and null or a string such as "*" (not a
        // char) give '\0'. expected is boxed so it compares equal to the boxed result.
        Assert.Equal((object)expected, MacOSConverters.CharToMacOsPasswordCharConverter.Convert(value, typeof(char), null, CultureInfo.InvariantCulture));
    }

    [AvaloniaTheory]
    [InlineData("vertical wrap", true)]
    [InlineData("horizontal wrap", false)]
    [InlineData("vertical stack", false)]
    [InlineData("code template", false)]
    [InlineData("no list box", false)]
    public void IsVerticalMultiColumnListBoxConverter_holds_only_for_a_vertical_WrapPanel(string items, bool expected)
    {
        // Only an ItemsPanelTemplate that builds a vertical WrapPanel yields true. The same panel
        // from a FuncTemplate gives false, as do a horizontal WrapPanel, a StackPanel and a value
        // that is not a ListBox.
        object value = items switch
        {
            "vertical wrap" => new ListBox { ItemsPanel = PanelTemplate(() => new WrapPanel { Orientation = Orientation.Vertical }) },
            "horizontal wrap" => new ListBox { ItemsPanel = PanelTemplate(() => new WrapPanel { Orientation = Orientation.Horizontal }) },
            "vertical stack" => new ListBox { ItemsPanel = PanelTemplate(() => new StackPanel { Orientation = Orientation.Vertical }) },
            "code template" => new ListBox { ItemsPanel = new FuncTemplate<Panel?>(() => new WrapPanel { Orientation = Orientation.Vertical }) },
            _ => new StackPanel(),
        };

        Assert.Equal(expected, MacOSConverters.IsVerticalMultiColumnListBoxConverter.Convert(value, typeof(bool), null, CultureInfo.InvariantCulture));
    }

    [AvaloniaTheory]
    [InlineData(true, ScrollBarVisibility.Auto, ScrollBarVisibility.Disabled)]
    [InlineData(false, ScrollBarVisibility.Disabled, ScrollBarVisibility.Auto)]
    public void ListBox_scrolls_sideways_when_its_items_wrap_in_columns(bool columns, ScrollBarVisibility horizontal, ScrollBarVisibility vertical)
    {
        var listBox = new ListBox { ItemsSource = new[] { "One", "Two" } };
        // A vertical WrapPanel swaps the scrolling axis: horizontal becomes Auto and vertical
        // becomes Disabled, the reverse of the default panel.
        if (columns)
            listBox.ItemsPanel = PanelTemplate(() => new WrapPanel { Orientation = Orientation.Vertical });
        Show(listBox);

        var scrollViewer = Part<ScrollViewer>(listBox, "PART_ScrollViewer");
        Assert.Equal(horizontal, scrollViewer.HorizontalScrollBarVisibility);
        Assert.Equal(vertical, scrollViewer.VerticalScrollBarVisibility);
    }

    [AvaloniaFact]
    public void Converters_convert_one_way_only()
    {
        // Both converters throw NotSupportedException when asked to convert back.
        Assert.Throws<NotSupportedException>(() => MacOSConverters.CharToMacOsPasswordCharConverter.ConvertBack('●', typeof(char), null, CultureInfo.InvariantCulture));
        Assert.Throws<NotSupportedException>(() => MacOSConverters.IsVerticalMultiColumnListBoxConverter.ConvertBack(true, typeof(ListBox), null, CultureInfo.InvariantCulture));
    }
}

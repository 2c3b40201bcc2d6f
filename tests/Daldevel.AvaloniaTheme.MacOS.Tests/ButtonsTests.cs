/*
 * Headless xUnit tests that show each button-like control of the theme in a new window, change a
 * property or pseudo-class, and check which theme resource a template part now uses. Brushes are
 * compared with Assert.Same, so a part must hold the very instance stored under the key, not an
 * equal copy. Pointer input is never simulated: pseudo-classes such as :pressed are set directly.
 * Tests whose looks follow window activation call Activate and run the dispatcher's jobs before
 * asserting.
 */
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Media;
using Avalonia.Styling;
using Avalonia.Threading;
using Xunit;
using static Daldevel.AvaloniaTheme.MacOS.Tests.Themed;

namespace Daldevel.AvaloniaTheme.MacOS.Tests;

public class ButtonsTests
{
    /// <summary>
    /// Classes is cast to IPseudoClasses because pseudo-classes can only be set through that
    /// interface; the name includes its leading colon, as in ":pressed".
    /// </summary>
    private static void SetPseudoClass(Control control, string name, bool value) =>
        ((IPseudoClasses)control.Classes).Set(name, value);

    /// <summary>
    /// Each row pairs an accent class with the key of its resting background and the key of its
    /// pressed background.
    /// </summary>
    [AvaloniaTheory]
    [InlineData("accent", "ControlBackgroundAccentRaisedBrush", "ButtonBackgroundAccentRecessedBrush")]
    [InlineData("accentPrecise", "TempButtonAccentBackgroundPrecise", "TempButtonAccentPressedBackgroundPrecise")]
    public void Button_accent_classes_set_their_backgrounds(string accentClass, string background, string pressedBackground)
    {
        var button = new Button { Content = "OK" };
        Show(button, out var window);
        // The accent follows the window's activation.
        window.Activate();
        // Runs the jobs queued on the UI thread so that the activation has reached bindings before
        // the asserts read brushes.
        Dispatcher.UIThread.RunJobs();
        // Part uses First, so a missing part already throws; this assert confirms that the
        // template holding FocusBorderElement is applied.
        Assert.NotNull(Part<Border>(button, "FocusBorderElement"));

        button.Classes.Add(accentClass);
        Assert.Same(Resource(background), button.Background);
        // The pressed background is checked with the accent class still set, so the pressed brush
        // must override the accent brush.
        SetPseudoClass(button, ":pressed", true);
        Assert.Same(Resource(pressedBackground), button.Background);
    }

    [AvaloniaFact]
    public void RepeatButton_pressed_fills_its_presenter()
    {
        var button = new RepeatButton { Content = "R" };
        Show(button);
        var presenter = Part<ContentPresenter>(button, "PART_ContentPresenter");

        SetPseudoClass(button, ":pressed", true);
        Assert.Same(Resource("ButtonSpinnerButtonPressedBrush"), presenter.Background);
    }

    [AvaloniaFact]
    public void PopUpToggleButton_clears_its_border_when_disabled()
    {
        var toggle = new ToggleButton { Theme = (ControlTheme)Resource("PopUpToggleButton")! };
        Show(toggle);
        var border = Part<Border>(toggle, "PART_Border");

        toggle.IsEnabled = false;
        // FromUInt32 reads ARGB, so 0x00FFFFFF is white with zero alpha, a border that draws
        // nothing; the cast throws if the brush is not a solid-color brush.
        Assert.Equal(Color.FromUInt32(0x00FFFFFF), ((ISolidColorBrush)border.BorderBrush!).Color);
    }

    [AvaloniaFact]
    public void RadioButton_shows_its_glyph_on_an_accent_fill_when_checked()
    {
        var radio = new RadioButton { Content = "One" };
        Show(radio, out var window);
        window.Activate();
        Dispatcher.UIThread.RunJobs();
        var glyph = Part<Ellipse>(radio, "CheckGlyph");
        Assert.False(glyph.IsVisible);

        radio.IsChecked = true;
        // Checking shows the glyph and also swaps the ControlBorder fill to the raised accent
        // brush while the window is active.
        Assert.True(glyph.IsVisible);
        Assert.Same(Resource("ControlBackgroundAccentRaisedBrush"), Part<Border>(radio, "ControlBorder").Background);
    }

    [AvaloniaFact]
    public void CheckBox_states_show_their_marks_and_brushes()
    {
        // IsThreeState lets IsChecked be null, which selects the indeterminate mark rather than
        // the check mark.
        var check = new CheckBox { Content = "Check", IsThreeState = true };
        Show(check);
        var mark = Part<Path>(check, "CheckMark");
        var indeterminate = Part<Rectangle>(check, "IndeterminateMark");
        var box = Part<Border>(check, "ControlBorder");
        Assert.False(mark.IsVisible);

        check.IsChecked = true;
        Assert.True(mark.IsVisible);
        check.IsChecked = null;
        Assert.True(indeterminate.IsVisible);
        check.IsChecked = false;
        SetPseudoClass(check, ":pressed", true);
        Assert.Same(Resource("CheckBoxPressedBackgroundBrush"), box.Background);
        // :pressed is cleared before disabling, so only the disabled state decides the border
        // brush that is checked next.
        SetPseudoClass(check, ":pressed", false);
        check.IsEnabled = false;
        Assert.Same(Resource("ControlBorderDisabledBrush"), box.BorderBrush);
    }

    [AvaloniaFact]
    public void ToggleSwitch_shows_its_header_track_and_focus_ring()
    {
        var toggle = new ToggleSwitch { Content = "Wi-Fi" };
        Show(toggle);
        var track = Part<Border>(toggle, "SwitchBackgroundBorder");
        Assert.True(Part<ContentPresenter>(toggle, "PART_ContentPresenter").IsVisible);
        Assert.Same(Resource("ToggleSwitchContainerUnCheckedDefaultBackground"), track.Background);
        // Without its fade the track shows the new brush at once.
        track.Transitions = null;

        toggle.IsChecked = true;
        Assert.Same(Resource("ToggleSwitchContainerCheckedDefaultBackground"), track.Background);
        // Tab navigation makes this keyboard focus, which draws the focus ring in the adorner
        // layer; Single fails unless exactly one Border is there.
        toggle.Focus(NavigationMethod.Tab);
        var ring = AdornerLayer.GetAdornerLayer(toggle)!.Children.OfType<Border>().Single();
        Assert.Same(Resource("FocusBorderBrush"), ring.BorderBrush);
    }

    [AvaloniaTheory]
    [InlineData(null)]
    [InlineData("Small")]
    [InlineData("Large")]
    public void ToggleSwitch_knob_travels_to_the_far_side_of_its_track(string? size)
    {
        // A null size falls back to the class "Default", so each row styles both switches alike.
        var off = new ToggleSwitch { IsChecked = false, Classes = { size ?? "Default" } };
        var on = new ToggleSwitch { IsChecked = true, Classes = { size ?? "Default" } };
        var window = new Window { Content = new StackPanel { Children = { off, on } } };
        window.Show();
        // UpdateLayout measures and arranges at once, so Bounds and TranslatePoint below hold real
        // values.
        window.UpdateLayout();

        // The knob's rectangle in the coordinates of its own track, so gaps can be measured from
        // the track's edges.
        Rect Knob(ToggleSwitch toggle)
        {
            var knob = Part<Border>(toggle, "SwitchKnobIndicator");
            return new Rect(knob.TranslatePoint(default, Part<Border>(toggle, "SwitchBackgroundBorder"))!.Value, knob.Bounds.Size);
        }

        var track = Part<Border>(off, "SwitchBackgroundBorder").Bounds;
        // Layout rounding may shift a half pixel gap by one.
        Assert.Equal(Knob(off).Left, track.Width - Knob(on).Right, 1.0);
        // The gap above the "on" knob must equal the gap below it: the knob is centred vertically.
        // The line before checks that the "off" gap on the left equals the "on" gap on the right,
        // e.g. a 40 wide track with Left 2 and Right 38 gives 2 and 2.
        Assert.Equal(Knob(on).Top, track.Height - Knob(on).Bottom, 1.0);
    }

    [AvaloniaFact]
    public void SimpleToggleSwitchStyle_switches_its_foreground_and_rings_focus()
    {
        // Theme and content are set together before Show, so the template is applied with this
        // theme from the start.
        var toggle = new ToggleSwitch { Theme = (ControlTheme)Resource("SimpleToggleSwitchStyle")!, OnContent = "On", OffContent = "Off" };
        Show(toggle);
        Assert.NotNull(Part<Border>(toggle, "Background"));
        Assert.Same(Resource("SimpleToggleSwitchContainerUnCheckedForeground"), toggle.Foreground);

        toggle.IsChecked = true;
        Assert.Same(Resource("SimpleToggleSwitchContainerCheckedForeground"), toggle.Foreground);
        toggle.Focus(NavigationMethod.Tab);
        var ring = AdornerLayer.GetAdornerLayer(toggle)!.Children.OfType<Border>().Single();
        Assert.Same(Resource("FocusBorderBrush"), ring.BorderBrush);
    }
}

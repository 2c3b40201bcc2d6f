/*
 * Headless tests of Calendar, CalendarDayButton and CalendarDatePicker under the theme. Resources
 * are looked up from the shown window with FindResource, and buttons are driven by raising
 * Button.ClickEvent on template parts rather than by pointer input. Each test reads a part's
 * brush, visibility or text before and after a change of state.
 */
using System;
using System.Globalization;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Headless.XUnit;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.Threading;
using Xunit;
using static Daldevel.AvaloniaTheme.MacOS.Tests.Themed;
using Calendar = Avalonia.Controls.Calendar;

namespace Daldevel.AvaloniaTheme.MacOS.Tests;

public class CalendarTests
{
    [AvaloniaFact]
    public void Calendar_draws_its_arrows_and_its_buttons_navigate()
    {
        // The display date lies in the third month, so one click on Next must give month 4.
        var calendar = new Calendar { DisplayDate = new DateTime(2026, 3, 5) };
        Show(calendar, out var window);
        var item = Part<CalendarItem>(calendar, "PART_CalendarItem");
        var previous = Part<Button>(item, "PART_PreviousButton");
        // The cast assumes the arrow is the Polygon held as the previous button's content.
        var arrow = (Polygon)previous.Content!;

        Assert.NotNull(Part<Border>(item, "BackgroundLayer"));
        Assert.Same(window.FindResource("FluentCalendarButton"), previous.Theme);
        Assert.Same(window.FindResource("CalendarIconBrush"), arrow.Fill);
        ((IPseudoClasses)previous.Classes).Set(":pressed", true);
        // Pressing recolours the arrow: its fill colour must equal ForegroundColor as found for
        // the window's actual theme variant, compared by value.
        Assert.Equal(window.FindResource(window.ActualThemeVariant, "ForegroundColor"), ((ISolidColorBrush)arrow.Fill!).Color);

        // Raising Click runs the handlers that CalendarItem attached to its navigation buttons.
        Part<Button>(item, "PART_NextButton").RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        Assert.Equal(4, calendar.DisplayDate.Month);
        // Clicking the header zooms out from month to year mode, which shows the year grid.
        Part<Button>(item, "PART_HeaderButton").RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        Assert.Equal(CalendarMode.Year, calendar.DisplayMode);
        Assert.True(Part<Grid>(item, "PART_YearView").IsVisible);
    }

    [AvaloniaTheory]
    [InlineData(":today")]
    [InlineData(":selected")]
    [InlineData(":inactive")]
    [InlineData(":blackout")]
    [InlineData(":disabled")]
    public void Day_button_state_changes_its_look(string state)
    {
        var day = new CalendarDayButton { Content = "5" };
        Show(day);
        Assert.NotNull(Part<Border>(day, "Root"));
        // Looks at the one property each state is expected to change; :today and :inactive fall to
        // the day's own Foreground.
        object? Look() => state switch
        {
            ":selected" => Part<Border>(day, "Root").Background,
            ":blackout" => Part<Rectangle>(day, "Blackout").IsVisible,
            ":disabled" => Part<ContentPresenter>(day, "PART_ContentPresenter").Foreground,
            _ => day.Foreground,
        };
        var before = Look();

        ((IPseudoClasses)day.Classes).Set(state, true);

        // Brushes compare by Equals and the blackout case by bool value, so any change of look
        // passes.
        Assert.NotEqual(before, Look());
    }

    [AvaloniaFact]
    public void Date_picker_button_opens_the_calendar_and_a_picked_day_fills_the_text_box()
    {
        var picker = new CalendarDatePicker();
        Show(picker, out var window);
        var button = Part<Button>(picker, "PART_Button");

        Assert.Same(window.FindResource("DatePickerButton"), button.Theme);
        // A null name finds the first PathIcon that has no name.
        Assert.Same(window.FindResource("CalendarIconPath"), Part<PathIcon>(button, null).Data);
        button.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        Assert.True(picker.IsDropDownOpen);

        ((Calendar)((Border)Part<Popup>(picker, "PART_Popup").Child!).Child!).SelectedDate = new DateTime(2026, 3, 5);
        // Runs queued UI jobs so the picked date has reached the text box before it is read.
        Dispatcher.UIThread.RunJobs();
        // The "d" pattern of the current culture keeps the expected text right in any culture.
        Assert.Equal(new DateTime(2026, 3, 5).ToString("d", CultureInfo.CurrentCulture), Part<TextBox>(picker, "PART_TextBox").Text);
    }

    [AvaloniaTheory]
    [InlineData("enabled", "CalendarIconBrush")]
    [InlineData("disabled", "ForegroundLowBrush")]
    [InlineData("open", "AccentButtonBackground")]
    public void Date_picker_icon_follows_the_picker_state(string state, string key)
    {
        // The state string maps to a disabled picker or an open drop-down; "enabled" leaves both
        // at their defaults.
        var picker = new CalendarDatePicker { IsEnabled = state != "disabled" };
        Show(picker, out var window);

        picker.IsDropDownOpen = state == "open";

        Assert.Same(window.FindResource(key), Part<PathIcon>(picker, null).Foreground);
    }

    [AvaloniaFact]
    public void Date_picker_parses_a_typed_date_and_shows_the_error_state_for_an_invalid_one()
    {
        var picker = new CalendarDatePicker();
        Show(picker, out var window);
        var textBox = Part<TextBox>(picker, "PART_TextBox");
        // The picker reports a failed parse through this event; storing it as the picker's
        // data-validation error is what lets the error border appear.
        picker.DateValidationError += (_, e) => DataValidationErrors.SetError(picker, e.Exception);

        picker.Text = new DateTime(2026, 3, 5).ToString("d", CultureInfo.CurrentCulture);
        Assert.Equal(new DateTime(2026, 3, 5), picker.SelectedDate);
        Assert.NotSame(window.FindResource("SystemControlErrorTextForegroundBrush"), textBox.BorderBrush);

        picker.Text = "not a date";
        // Unparsable text leaves SelectedDate at the last valid date while the text box takes the
        // error brush.
        Assert.Equal(new DateTime(2026, 3, 5), picker.SelectedDate);
        Assert.Same(window.FindResource("SystemControlErrorTextForegroundBrush"), textBox.BorderBrush);
    }
}

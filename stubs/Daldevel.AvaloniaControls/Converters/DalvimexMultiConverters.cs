// Stand-in for the outside library Daldevel.AvaloniaControls: its DalvimexMultiConverters
// (popup width and offset sums, the password font size).
using System;
using System.Globalization;
using System.Linq;
using Avalonia;
using Avalonia.Data.Converters;

namespace Daldevel.AvaloniaControls.Converters;

public static class DalvimexMultiConverters
{
    /// <summary>The sum of the bound widths (e.g. a control's width plus the popup side margins).</summary>
    public static IMultiValueConverter TotalWidthConverter { get; } = new MultiConverter((values, _) =>
    {
        var numbers = values.Select(ToDouble).ToList();
        return numbers.Any(n => n is null) ? AvaloniaProperty.UnsetValue : numbers.Sum();
    });

    /// <summary>
    /// Vertical offset that lifts a drop-down opened below its field so the selected item lies
    /// over the field. Values: SelectedIndex, item height, distance the popup must rise to put
    /// the first item over the field, MaxDropDownHeight, popup trim height (the popup's own
    /// padding and borders). An item deeper than the visible list is scrolled into view at its
    /// bottom, so the lift stops there. No selection leaves the popup below the field.
    /// </summary>
    public static IMultiValueConverter SelectedIndexToPopupOffsetConverter { get; } = new MultiConverter((values, _) =>
    {
        if (values.Count < 5 || ToDouble(values[0]) is not { } index || ToDouble(values[1]) is not { } itemHeight
            || ToDouble(values[2]) is not { } firstItemDistance)
            return AvaloniaProperty.UnsetValue;
        if (index < 0)
            return 0d;
        double lift = index * itemHeight;
        double maxHeight = ToDouble(values[3]) ?? double.PositiveInfinity;
        if (!double.IsNaN(maxHeight) && !double.IsInfinity(maxHeight))
            lift = Math.Min(lift, Math.Max(0, maxHeight - (ToDouble(values[4]) ?? 0) - itemHeight));
        return -(firstItemDistance + lift);
    });

    /// <summary>
    /// Values: PasswordChar, RevealPassword, normal font size, hidden-text font size. The hidden
    /// size applies while a password character masks the text, the normal one otherwise.
    /// </summary>
    public static IMultiValueConverter RevealPasswordToFontSizeConverter { get; } = new MultiConverter((values, _) =>
    {
        if (values.Count < 4)
            return AvaloniaProperty.UnsetValue;
        bool masked = values[0] is char c && c != '\0' && values[1] is not true;
        return ToDouble(masked ? values[3] : values[2]) ?? AvaloniaProperty.UnsetValue;
    });

    private static double? ToDouble(object? value) => value switch
    {
        double d => d,
        int or long or float or decimal => System.Convert.ToDouble(value, CultureInfo.InvariantCulture),
        string s when double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) => d,
        _ => null,
    };
}

// Stand-in for the outside library Daldevel.AvaloniaControls: its DevoConverters value
// converters (parts of a Thickness, a Thickness scaled per side, class tests).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Avalonia;
using Avalonia.Data.Converters;

namespace Daldevel.AvaloniaControls.Converters;

/// <summary>Which sides of a Thickness ThicknessExtractor keeps.</summary>
public enum ThicknessSubset
{
    /// <summary>Left, top and right: everything but the bottom line.</summary>
    FocusBorderPlusTopBorder,
    /// <summary>The bottom line only.</summary>
    BottomBorder,
}

public static class DevoConverters
{
    /// <summary>
    /// Keeps the sides of a Thickness named by the ThicknessSubset parameter and zeroes the
    /// others, so two parts of one border can be drawn by two elements.
    /// </summary>
    public static IValueConverter ThicknessExtractor { get; } =
        new FuncValueConverter<Thickness, ThicknessSubset, Thickness>((t, subset) => subset switch
        {
            ThicknessSubset.BottomBorder => new Thickness(0, 0, 0, t.Bottom),
            _ => new Thickness(t.Left, t.Top, t.Right, 0),
        });

    /// <summary>
    /// A Thickness (or a uniform number) multiplied side by side by the factors in the parameter:
    /// a Thickness, a number or a Thickness string such as "1,0,0,1". No parameter keeps it as is.
    /// </summary>
    public static IValueConverter ThicknessToSelectiveThicknessConverter { get; } =
        new FuncValueConverter<object?, object?, object?>((value, factors) =>
        {
            if (ToThickness(value) is not { } t)
                return AvaloniaProperty.UnsetValue;
            var f = ToThickness(factors) ?? new Thickness(1);
            return new Thickness(t.Left * f.Left, t.Top * f.Top, t.Right * f.Right, t.Bottom * f.Bottom);
        });

    /// <summary>True when the value (a Classes list) holds the class named by the parameter.</summary>
    public static IValueConverter HasClass { get; } =
        new FuncValueConverter<object?, object?, bool>((classes, name) => Has(classes, name));

    /// <summary>True when the value (a Classes list, or nothing) lacks the class named by the parameter.</summary>
    public static IValueConverter HasNotClass { get; } =
        new FuncValueConverter<object?, object?, bool>((classes, name) => !Has(classes, name));

    internal static bool Has(object? classes, object? name) =>
        classes is IEnumerable<string> list && name is string n && list.Contains(n);

    private static Thickness? ToThickness(object? value) => value switch
    {
        Thickness t => t,
        double d => new Thickness(d),
        int i => new Thickness(i),
        string s => Thickness.Parse(s),
        _ => null,
    };
}

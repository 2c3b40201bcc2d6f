// Stand-in for the outside library Daldevel.AvaloniaControls: its DevoMultiConverters
// (choosing one of several bound values by an option or by a class).
using System;
using System.Collections.Generic;
using System.Globalization;
using Avalonia;
using Avalonia.Data.Converters;

namespace Daldevel.AvaloniaControls.Converters;

public static class DevoMultiConverters
{
    /// <summary>
    /// values[0] is matched by name against the comma-separated options in the parameter; the
    /// values after it are the candidates in option order. Options past the last candidate take
    /// the last one. An unmatched value gives no value.
    /// </summary>
    public static IMultiValueConverter OptionsToChoiceConverter { get; } = new MultiConverter((values, parameter) =>
    {
        var options = (parameter as string ?? "").Split(',', StringSplitOptions.TrimEntries);
        int index = Array.IndexOf(options, values[0]?.ToString());
        if (index < 0 || values.Count < 2)
            return AvaloniaProperty.UnsetValue;
        return values[Math.Min(index + 1, values.Count - 1)];
    });

    /// <summary>
    /// values[0] is a Classes list: values[1] when it holds the class named by the parameter,
    /// else values[2] (also when there is no list, e.g. no ancestor was found).
    /// </summary>
    public static IMultiValueConverter ClassToChoiceConverter { get; } = new MultiConverter((values, parameter) =>
        values.Count < 3 ? AvaloniaProperty.UnsetValue
        : DevoConverters.Has(values[0], parameter) ? values[1] : values[2]);
}

/// <summary>An IMultiValueConverter from a function of the values and the parameter.</summary>
internal sealed class MultiConverter(Func<IList<object?>, object?, object?> convert) : IMultiValueConverter
{
    public object? Convert(IList<object?> values, Type targetType, object? parameter, CultureInfo culture) =>
        convert(values, parameter);
}

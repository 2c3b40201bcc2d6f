using System;
using System.Globalization;
using Avalonia.Data.Converters;

namespace Daldevel.AvaloniaTheme.MacOS.Converters;

public class CharToMacOsPasswordCharConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // Any non-null, non-zero char becomes a bullet; null, non-char values and '\0' yield '\0'
        // (default(char)), which masks nothing.
        return value is char ch && ch != default(char) ? '●' : default;
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // One-way only; the masked text cannot be turned back into the real characters.
        throw new NotSupportedException();
    }
}

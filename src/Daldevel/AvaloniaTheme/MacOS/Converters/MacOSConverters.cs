/*
 * Holds one shared instance of each converter as static fields, for use from XAML or code.
 */
namespace Daldevel.AvaloniaTheme.MacOS.Converters;

public static class MacOSConverters
{
    public static readonly CharToMacOsPasswordCharConverter CharToMacOsPasswordCharConverter = new();
    public static readonly IsVerticalMultiColumnListBoxConverter IsVerticalMultiColumnListBoxConverter = new();
}

/*
 * Reports whether a ListBox arranges its items in a vertically oriented WrapPanel, for use as a
 * one-way binding converter; converting back always throws NotSupportedException.
 */
using System;
using System.Globalization;
using Avalonia.Controls;
using Avalonia.Data.Converters;
using Avalonia.Markup.Xaml.Templates;

namespace Daldevel.AvaloniaTheme.MacOS.Converters;

public class IsVerticalMultiColumnListBoxConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // Build() creates a panel from the template only so its Orientation can be read; any other
        // input, template type or panel type yields false.
        if (value is ListBox { ItemsPanel: ItemsPanelTemplate itemsPanel } && itemsPanel.Build() is WrapPanel wrapPanel)
        {
            return wrapPanel.Orientation == Avalonia.Layout.Orientation.Vertical;
        }

        return false;
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}

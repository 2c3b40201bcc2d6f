/*
 * Checks that the running Application's styles contain a MacOsTheme instance.
 */
using Avalonia;
using Avalonia.Headless.XUnit;
using Xunit;

namespace Daldevel.AvaloniaTheme.MacOS.Tests;

public class ThemeLoadTests
{
    [AvaloniaFact]
    public void Theme_loads_through_the_entry_after_FluentTheme()
    {
        Assert.Contains(Application.Current!.Styles, s => s is MacOsTheme);
    }
}

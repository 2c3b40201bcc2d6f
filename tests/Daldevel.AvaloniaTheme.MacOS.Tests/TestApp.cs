using Avalonia;
using Avalonia.Headless;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Themes.Fluent;

[assembly: AvaloniaTestApplication(typeof(Daldevel.AvaloniaTheme.MacOS.Tests.TestApp))]

namespace Daldevel.AvaloniaTheme.MacOS.Tests;

/// <summary>
/// Joins the theme as a program does: FluentTheme, the DataGrid's Fluent theme, then the entry.
/// </summary>
public class TestApp : Application
{
    public override void Initialize()
    {
        Styles.Add(new FluentTheme());
        Styles.Add(new StyleInclude(new System.Uri("avares://Avalonia.Controls.DataGrid/"))
        {
            Source = new System.Uri("avares://Avalonia.Controls.DataGrid/Themes/Fluent.xaml"),
        });
        Styles.Add(new MacOsTheme());
    }

    public static AppBuilder BuildAvaloniaApp() =>
        AppBuilder.Configure<TestApp>().UseHeadless(new AvaloniaHeadlessPlatformOptions());
}

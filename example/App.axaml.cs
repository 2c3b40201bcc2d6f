/*
 * Starts the example on the classic desktop lifetime, picks the dark or light theme variant from
 * the command-line arguments, and opens the main window once framework initialization has
 * finished.
 */
using System;
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using Avalonia.Styling;

namespace Example;

public class App : Application
{
    public override void Initialize() => AvaloniaXamlLoader.Load(this);

    public override void OnFrameworkInitializationCompleted()
    {
        if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
        {
            // Only an argument exactly equal to "dark" selects the dark variant. No arguments, or
            // a null Args array, fall back to light.
            RequestedThemeVariant = Array.IndexOf(desktop.Args ?? [], "dark") >= 0 ? ThemeVariant.Dark : ThemeVariant.Light;
            desktop.MainWindow = new MainWindow();
        }
        base.OnFrameworkInitializationCompleted();
    }

    [STAThread]
    public static void Main(string[] args) =>
        AppBuilder.Configure<App>().UsePlatformDetect().StartWithClassicDesktopLifetime(args);
}

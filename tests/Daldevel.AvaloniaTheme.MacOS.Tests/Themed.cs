using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.VisualTree;

namespace Daldevel.AvaloniaTheme.MacOS.Tests;

/// <summary>
/// What the control tests share: a template part by name, a resource for a theme variant, a control shown in a window.
/// </summary>
internal static class Themed
{
    /// <summary>The first visual below owner of type T named name (a null name finds an unnamed one).</summary>
    public static T Part<T>(Visual owner, string? name) where T : Control =>
        owner.GetVisualDescendants().OfType<T>().First(c => c.Name == name);

    /// <summary>The value under key as control finds it for its theme variant, or null.</summary>
    public static object? Resource(Control control, string key) =>
        control.TryFindResource(key, control.ActualThemeVariant, out var value) ? value : null;

    /// <summary>The value under key for the application's theme variant (Light or Dark set), or null.</summary>
    public static object? Resource(string key)
    {
        var application = Application.Current!;
        return application.TryFindResource(key, application.ActualThemeVariant, out var value) ? value : null;
    }

    /// <summary>Shows control as the content of a new window.</summary>
    public static T Show<T>(T control) where T : Control => Show(control, out _);

    /// <summary>Shows control as the content of a new window, handing the window back too.</summary>
    public static T Show<T>(T control, out Window window) where T : Control
    {
        window = new Window { Content = control };
        window.Show();
        return control;
    }
}

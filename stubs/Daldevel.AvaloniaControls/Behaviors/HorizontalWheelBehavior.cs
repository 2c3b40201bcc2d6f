// Stand-in for the outside library Daldevel.AvaloniaControls: its HorizontalWheelBehavior
// (an attached switch that turns the mouse wheel into sideways scrolling).
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;

namespace Daldevel.AvaloniaControls.Behaviors;

public static class HorizontalWheelBehavior
{
    /// <summary>Wheel step in device-independent units per notch.</summary>
    private const double Step = 50;

    /// <summary>When true on a ScrollViewer, the vertical wheel scrolls it sideways.</summary>
    public static readonly AttachedProperty<bool> EnableProperty =
        AvaloniaProperty.RegisterAttached<ScrollViewer, bool>("Enable", typeof(HorizontalWheelBehavior));

    public static bool GetEnable(ScrollViewer element) => element.GetValue(EnableProperty);

    public static void SetEnable(ScrollViewer element, bool value) => element.SetValue(EnableProperty, value);

    static HorizontalWheelBehavior()
    {
        EnableProperty.Changed.AddClassHandler<ScrollViewer>((viewer, e) =>
        {
            viewer.RemoveHandler(InputElement.PointerWheelChangedEvent, OnWheel);
            if (e.NewValue is true)
                viewer.AddHandler(InputElement.PointerWheelChangedEvent, OnWheel, RoutingStrategies.Tunnel);
        });
    }

    // Tunnels ahead of the ScrollViewer's own presenter, which would otherwise scroll vertically
    // or ignore the wheel when vertical scrolling is disabled.
    private static void OnWheel(object? sender, PointerWheelEventArgs e)
    {
        if (sender is not ScrollViewer viewer || e.Delta.Y == 0 || e.Delta.X != 0)
            return;
        double max = viewer.Extent.Width - viewer.Viewport.Width;
        if (max <= 0)
            return;
        double x = System.Math.Clamp(viewer.Offset.X - e.Delta.Y * Step, 0, max);
        if (x == viewer.Offset.X)
            return; // at an end: leave the wheel to outer scrollers
        viewer.Offset = new Vector(x, viewer.Offset.Y);
        e.Handled = true;
    }
}

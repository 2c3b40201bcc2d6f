// Stand-in for the outside library Daldevel.AvaloniaControls: its WindowActiveResourceToggler
// markup extension (one of two dynamic resources, by whether the hosting window is active).
using System;
using Avalonia.Markup.Xaml;

namespace Daldevel.AvaloniaControls.MarkupExtensions;

/// <summary>
/// The resource under activeKey while the hosting window is active, else the one under
/// inactiveKey; switches as the window gains or loses activation.
/// </summary>
public class WindowActiveResourceTogglerExtension(object activeKey, object inactiveKey) : MarkupExtension
{
    public override object ProvideValue(IServiceProvider serviceProvider) =>
        Toggling.Choose(serviceProvider, Toggling.WindowIsActive(),
            Toggling.Resource(serviceProvider, activeKey),
            Toggling.Resource(serviceProvider, inactiveKey));
}

// Stand-in for the outside library Daldevel.AvaloniaControls: its DynamicResourceToggler markup
// extension (one of two dynamic resources, picked by a bool condition).
using System;
using Avalonia.Markup.Xaml;

namespace Daldevel.AvaloniaControls.MarkupExtensions;

/// <summary>
/// The resource under trueKey while the condition (a bool or a binding to one) is true, else the
/// one under falseKey. Both resources are followed dynamically.
/// </summary>
public class DynamicResourceTogglerExtension(object condition, string trueKey, string falseKey) : MarkupExtension
{
    public override object ProvideValue(IServiceProvider serviceProvider) =>
        Toggling.Choose(serviceProvider, condition,
            Toggling.Resource(serviceProvider, trueKey),
            Toggling.Resource(serviceProvider, falseKey));
}

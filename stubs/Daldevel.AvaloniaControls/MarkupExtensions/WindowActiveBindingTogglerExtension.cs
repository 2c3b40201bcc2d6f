// Stand-in for the outside library Daldevel.AvaloniaControls: its WindowActiveBindingToggler
// markup extension (one of two values or bindings, by whether the hosting window is active).
using System;
using Avalonia.Markup.Xaml;

namespace Daldevel.AvaloniaControls.MarkupExtensions;

/// <summary>
/// active while the hosting window is active, else inactive. Each may be a plain value or a
/// binding.
/// </summary>
public class WindowActiveBindingTogglerExtension(object active, object inactive) : MarkupExtension
{
    public override object ProvideValue(IServiceProvider serviceProvider) =>
        Toggling.Choose(serviceProvider, Toggling.WindowIsActive(), active, inactive);
}

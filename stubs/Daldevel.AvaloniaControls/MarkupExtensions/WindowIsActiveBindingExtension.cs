// Stand-in for the outside library Daldevel.AvaloniaControls: its WindowIsActiveBinding markup
// extension (a binding to the hosting window's IsActive).
using System;
using Avalonia.Markup.Xaml;

namespace Daldevel.AvaloniaControls.MarkupExtensions;

/// <summary>A bool binding to IsActive of the window hosting the target.</summary>
public class WindowIsActiveBindingExtension : MarkupExtension
{
    public override object ProvideValue(IServiceProvider serviceProvider) => Toggling.WindowIsActive();
}

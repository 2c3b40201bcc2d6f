// Stand-in for the outside library Daldevel.AvaloniaControls: its AndBinding markup extension
// (the logical and of two bools, each a value or a binding).
using System;
using Avalonia.Markup.Xaml;

namespace Daldevel.AvaloniaControls.MarkupExtensions;

/// <summary>True while both first and second are true; either may be a bool or a binding.</summary>
public class AndBinding(object first, object second) : MarkupExtension
{
    public override object ProvideValue(IServiceProvider serviceProvider) =>
        Toggling.Combine(serviceProvider, v => v[0] is true && v[1] is true, first, second);
}

// Stand-in for the outside library Daldevel.AvaloniaControls: its BindingToggler markup
// extension (a bool binding choosing between two bindings).
using System;
using Avalonia.Data;
using Avalonia.Markup.Xaml;

namespace Daldevel.AvaloniaControls.MarkupExtensions;

/// <summary>The value of whenTrue while condition yields true, else that of whenFalse.</summary>
public class BindingTogglerExtension(Binding condition, IBinding whenTrue, IBinding whenFalse) : MarkupExtension
{
    public override object ProvideValue(IServiceProvider serviceProvider) =>
        Toggling.Choose(serviceProvider, condition, whenTrue, whenFalse);
}

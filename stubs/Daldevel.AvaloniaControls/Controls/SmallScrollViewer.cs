// Stand-in for Daldevel.AvaloniaControls' SmallScrollViewer: a ScrollViewer that wears the
// ScrollViewer theme (the macOS theme only styles it by name inside templates).
using System;
using Avalonia.Controls;

namespace Daldevel.AvaloniaControls.Controls;

public class SmallScrollViewer : ScrollViewer
{
    protected override Type StyleKeyOverride => typeof(ScrollViewer);
}

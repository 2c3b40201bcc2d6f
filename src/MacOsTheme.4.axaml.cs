using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Media.Immutable;
using Avalonia.Platform;
using Avalonia.Styling;
using Daldevel.AvaloniaControls;
using Ursa.Controls;
using Daldevel.AvaloniaControls.MarkupExtensions;
using Daldevel.AvaloniaTheme.MacOS.Models;
using Daldevel.AvaloniaTheme.Shared;
using Avalonia.Controls.Primitives;

namespace Daldevel.AvaloniaTheme.MacOS.Internal;

internal partial class MacOsTheme : Styles
{
}

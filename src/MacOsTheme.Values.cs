using Avalonia.Styling;

namespace Daldevel.AvaloniaTheme.MacOS.Internal;

internal partial class MacOsTheme : Styles
{
    /// <summary>
    /// Registers the value factories under the keys their consumers read: the shared ones in the
    /// theme's resources, the per-variant ones in the Light and Dark dictionaries.
    /// </summary>
    private void RegisterValues()
    {
    }
}

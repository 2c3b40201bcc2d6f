/*
 * Builds the factories for the theme's shared brushes and colors, each creating or resolving its
 * value only when invoked. Entries either bind a new SolidColorBrush's Color to a theme resource
 * (optionally with an opacity), read a resource once from these styles or the application, build
 * fixed-colour brushes, or load a tiled image brush from an embedded asset.
 */
using System;
using System.Runtime;
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Media.Immutable;
using Avalonia.Metadata;
using Avalonia.Platform;
using Avalonia.Styling;
using Avalonia.Threading;
using Avalonia.Utilities;
using Ursa.Controls;

namespace Daldevel.AvaloniaTheme.MacOS.Internal;

internal partial class MacOsTheme : Styles
{
    private const string AlternatingRowBackgroundDarkUri =
        "avares://Daldevel.AvaloniaTheme.MacOS/Accents/Assets/Alternating_Row_Background_Dark.png";

    /// <summary>
    /// Duplicate entries such as CreateForegroundBrush(0.14) still return a separate brush instance
    /// on each call, since every lambda constructs anew.
    /// </summary>
    private Func<object?>[] CreateSharedBrushFactories() => new Func<object?>[]
    {
        () => CreateForegroundBrush(0.35),
        () => CreateForegroundBrush(0.24),
        () => CreateForegroundBrush(0.17),
        () => CreateForegroundBrush(0.05),
        () => CreateForegroundBrush(0.2),
        () => CreateForegroundBrush(0.17),
        () => CreateForegroundBrush(0.14),
        () => CreateForegroundBrush(0.14),
        () => CreateForegroundBrush(0.5),
        () => CreateForegroundBrush(0.17),
        () => LookupStaticResource("ControlBackgroundRecessedBrush"),
        () => LookupStaticResource("ForegroundLowBrush"),
        () => LookupStaticResource("SystemAccentColor"),
        () => CreateForegroundBrush(0.14),
        () => CreateForegroundBrush(0.24),
        () => new SolidColorBrush { Color = Color.FromUInt32(0xFF666666) },
        CreateAlternatingRowBackgroundBrush,
        () => CreateForegroundBrush(0.05),
        () => LookupStaticResource("ControlBorderMidColor"),
        () => LookupStaticResource("ControlBorderLowColor"),
        () => LookupStaticResource("ControlBorderLowColor"),
        () => LookupStaticResource("ControlBorderMidColor"),
        () => LookupStaticResource("SystemAccentColor"),
        () => LookupStaticResource("SystemAccentColorDark1"),
        () => CreateForegroundBrush(0.37),
        () => LookupStaticResource("SystemAccentColorLight1"),
        () => LookupStaticResource("SystemAccentColor"),
        () => LookupStaticResource("SystemAccentColorLight1"),
        () => LookupStaticResource("ControlBorderBrush"),
        () => LookupStaticResource("ForegroundMidBrush"),
        () => LookupStaticResource("ForegroundMidBrush"),
        () => LookupStaticResource("LayoutBackgroundLowBrush"),
        () => new ImmutableSolidColorBrush(0xFF525250),
        () => new ImmutableSolidColorBrush(0xFF214AC6),
        () => CreateDynamicColorBrush("SystemBaseMediumColor"),
        () => CreateDynamicColorBrush("SystemAltHighColor"),
    };

    private SolidColorBrush CreateForegroundBrush(double opacity)
    {
        var brush = CreateDynamicColorBrush("ForegroundColor");
        // The opacity sits on the brush rather than the colour, so the bound colour can change
        // with the theme while, for example, 0.35 keeps drawing it at 35% opacity.
        brush.Opacity = opacity;
        return brush;
    }

    private SolidColorBrush CreateDynamicColorBrush(string colorKey)
    {
        var brush = new SolidColorBrush();
        // Binding to the resource observable makes the Color follow later changes to that
        // resource, such as a theme variant switch, instead of capturing it once.
        brush.Bind(SolidColorBrush.ColorProperty, this.GetResourceObservable(colorKey));
        return brush;
    }

    private object? LookupStaticResource(string key)
    {
        // Looks in these styles first with a null theme variant, then in Application.Current;
        // unlike CreateDynamicColorBrush, the result is read once and does not track later
        // changes.
        if (TryGetResource(key, null, out var value))
        {
            return value;
        }

        // When there is no application or neither source has the key, AvaloniaProperty.UnsetValue
        // is returned rather than null.
        return Application.Current is { } application && application.TryGetResource(key, null, out value)
            ? value
            : AvaloniaProperty.UnsetValue;
    }

    /// <summary>
    /// Each call opens the asset and decodes a new Bitmap; "0 0 40 44" has no percent signs, so it
    /// parses as absolute units and tiles the image in 40 by 44 cells without stretching.
    /// </summary>
    private static object? CreateAlternatingRowBackgroundBrush() => new ImageBrush
    {
        Source = new Bitmap(AssetLoader.Open(new Uri(AlternatingRowBackgroundDarkUri))),
        TileMode = TileMode.Tile,
        Stretch = Stretch.None,
        DestinationRect = RelativeRect.Parse("0 0 40 44"),
    };
}

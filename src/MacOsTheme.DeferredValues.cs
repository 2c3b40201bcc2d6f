/*
 * Supplies theme values through factory methods that each take the XAML service provider and
 * return an object, so a value is built only when its method is called rather than when the theme
 * loads. Most methods go through one of two helpers: one creates a new brush whose colour stays
 * bound to a dynamic resource key, and the other resolves a static resource once through the same
 * provider. A few brushes use fixed packed colours instead, and some dynamic brushes add a fixed
 * opacity on top of the bound colour.
 */
namespace Daldevel.AvaloniaTheme.MacOS.Internal;

using System;
using Avalonia;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;

internal partial class MacOsTheme : Avalonia.Styling.Styles
{
    /// <summary>
    /// Nothing is cached between calls, so each call to a dynamic builder allocates a separate
    /// brush, even where several builders share one colour key.
    /// </summary>
    private static class DeferredValues
    {
        /// <summary>
        /// The brush starts with its default colour and gets the resolved colour through the
        /// binding. Because the lookup is dynamic, the colour follows later changes to the resource
        /// under colorKey, such as a theme switch, instead of being fixed when the brush is
        /// created. The brush is returned as mutable so that callers can set its opacity
        /// afterwards.
        /// </summary>
        private static SolidColorBrush CreateDynamicBrush(IServiceProvider serviceProvider, string colorKey)
        {
            var brush = new SolidColorBrush();
            brush.Bind(SolidColorBrush.ColorProperty,
                new DynamicResourceExtension(colorKey).ProvideValue(serviceProvider));
            return brush;
        }

        /// <summary>
        /// Unlike the dynamic helper, this resolves the key once, when it is called, and returns
        /// whatever the lookup yields. Later changes to that resource are not reflected in the
        /// returned value.
        /// </summary>
        private static object GetStaticResource(IServiceProvider serviceProvider, string resourceKey)
        {
            return new StaticResourceExtension { ResourceKey = resourceKey }.ProvideValue(serviceProvider);
        }

        public static object BuildSystemBaseMediumBrush(IServiceProvider serviceProvider)
            => CreateDynamicBrush(serviceProvider, "SystemBaseMediumColor");

        public static object BuildSystemAltHighBrush(IServiceProvider serviceProvider)
            => CreateDynamicBrush(serviceProvider, "SystemAltHighColor");

        public static object BuildSystemListLowBrush(IServiceProvider serviceProvider)
            => CreateDynamicBrush(serviceProvider, "SystemListLowColor");

        public static object BuildSystemListMediumBrush(IServiceProvider serviceProvider)
            => CreateDynamicBrush(serviceProvider, "SystemListMediumColor");

        public static object BuildSystemChromeMediumLowBrush(IServiceProvider serviceProvider)
            => CreateDynamicBrush(serviceProvider, "SystemChromeMediumLowColor");

        public static object BuildSystemChromeMediumBrush(IServiceProvider serviceProvider)
            => CreateDynamicBrush(serviceProvider, "SystemChromeMediumColor");

        public static object BuildSystemListMediumBrush2(IServiceProvider serviceProvider)
            => CreateDynamicBrush(serviceProvider, "SystemListMediumColor");

        public static object BuildSystemBaseHighBrush(IServiceProvider serviceProvider)
            => CreateDynamicBrush(serviceProvider, "SystemBaseHighColor");

        public static object BuildSystemListLowBrush2(IServiceProvider serviceProvider)
            => CreateDynamicBrush(serviceProvider, "SystemListLowColor");

        public static object BuildSystemListLowBrush3(IServiceProvider serviceProvider)
            => CreateDynamicBrush(serviceProvider, "SystemListLowColor");

        public static object BuildSystemErrorTextBrush(IServiceProvider serviceProvider)
            => CreateDynamicBrush(serviceProvider, "SystemErrorTextColor");

        public static object BuildSystemAccentBrush(IServiceProvider serviceProvider)
            => CreateDynamicBrush(serviceProvider, "SystemAccentColor");

        public static object BuildSystemAccentBrush2(IServiceProvider serviceProvider)
            => CreateDynamicBrush(serviceProvider, "SystemAccentColor");

        public static object BuildSystemAccentBrush3(IServiceProvider serviceProvider)
            => CreateDynamicBrush(serviceProvider, "SystemAccentColor");

        public static object BuildSystemAccentBrush4(IServiceProvider serviceProvider)
            => CreateDynamicBrush(serviceProvider, "SystemAccentColor");

        public static object BuildSystemBaseHighBrush2(IServiceProvider serviceProvider)
            => CreateDynamicBrush(serviceProvider, "SystemBaseHighColor");

        public static object BuildSystemAltMediumBrush(IServiceProvider serviceProvider)
            => CreateDynamicBrush(serviceProvider, "SystemAltMediumColor");

        public static object BuildSystemErrorTextBrush2(IServiceProvider serviceProvider)
            => CreateDynamicBrush(serviceProvider, "SystemErrorTextColor");

        public static object BuildSystemBaseMediumLowBrush(IServiceProvider serviceProvider)
        {
            var brush = CreateDynamicBrush(serviceProvider, "SystemBaseMediumLowColor");
            // Opacity is set on the brush, not on the bound colour, so it is kept when the binding
            // updates the colour. The value 0.4 applies on top of the colour's own alpha.
            brush.Opacity = 0.4;
            return brush;
        }

        public static object BuildSystemChromeMediumLowBrush2(IServiceProvider serviceProvider)
            => CreateDynamicBrush(serviceProvider, "SystemChromeMediumLowColor");

        /// <summary>
        /// This returns the resolved resource itself, so its type depends on what is stored under
        /// the key. That is why these builders return object.
        /// </summary>
        public static object BuildDarkTabItemOuterBorderThickness(IServiceProvider serviceProvider)
            => GetStaticResource(serviceProvider, "DarkTabItemOuterBorderThickness");

        public static object BuildTransparentBrush(IServiceProvider serviceProvider)
            => GetStaticResource(serviceProvider, "TransparentBrush");

        public static object BuildButtonBorderThickness(IServiceProvider serviceProvider)
            => GetStaticResource(serviceProvider, "ButtonBorderThickness");

        public static object BuildControlBorderRaisedBrush(IServiceProvider serviceProvider)
            => GetStaticResource(serviceProvider, "ControlBorderRaisedBrush");

        /// <summary>
        /// This is a fixed colour from a packed 32-bit ARGB value. Being immutable and unbound, it
        /// never follows theme changes.
        /// </summary>
        public static object BuildDarkGrayBrush(IServiceProvider serviceProvider)
            => new ImmutableSolidColorBrush(4281611063u);

        /// <summary>
        /// This is also a fixed colour, but the brush is mutable, so a caller holding it could
        /// still change its colour or opacity later.
        /// </summary>
        public static object BuildDarkBackgroundBrush(IServiceProvider serviceProvider)
            => new SolidColorBrush { Color = Color.FromUInt32(4280361249u) };

        public static object BuildForegroundMidBrush(IServiceProvider serviceProvider)
        {
            // Same foreground colour as the mid-low brush; only the opacity differs, 0.73 here
            // against 0.55 there, giving two steps of fading that both track the theme.
            var brush = CreateDynamicBrush(serviceProvider, "ForegroundColor");
            brush.Opacity = 0.73;
            return brush;
        }

        public static object BuildForegroundMidLowBrush(IServiceProvider serviceProvider)
        {
            var brush = CreateDynamicBrush(serviceProvider, "ForegroundColor");
            // As with the other faded brushes, the binding keeps driving the colour while this
            // factor stays constant.
            brush.Opacity = 0.55;
            return brush;
        }
    }
}

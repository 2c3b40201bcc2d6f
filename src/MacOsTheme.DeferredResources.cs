/*
 * Builds the theme's brushes on demand from an Avalonia service provider, so each lookup runs in
 * the context that asks for the brush. The public factories only pick a resource key and an
 * optional opacity and hand them to the private helpers. Gradient and dynamic brushes bind their
 * colours through dynamic resource lookups that keep following the resource. Static brushes read
 * the accent colour once, when the brush is built. Each call returns a new brush, and nothing is
 * cached or shared between calls.
 */
using System;
using Avalonia;
using Avalonia.Data;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Styling;

namespace Daldevel.AvaloniaTheme.MacOS.Internal;

internal partial class MacOsTheme : Styles
{
    private static partial class DeferredResources
    {
        /// <summary>
        /// The top key lands at the gradient's start and the bottom key at its end; see
        /// CreateVerticalGradient.
        /// </summary>
        public static object CreateAccentRecessedBackgroundBrush(IServiceProvider serviceProvider)
        {
            return CreateVerticalGradient(serviceProvider, "ControlBackgroundAccentRecessedTopColor", "ControlBackgroundAccentRecessedBottomColor");
        }

        public static object CreateRaisedBorderBrush(IServiceProvider serviceProvider)
        {
            return CreateVerticalGradient(serviceProvider, "ControlBorderRaisedTopColor", "ControlBorderRaisedBottomColor");
        }

        public static object CreateRecessedBorderBrush(IServiceProvider serviceProvider)
        {
            return CreateVerticalGradient(serviceProvider, "ControlBorderRecessedTopColor", "ControlBorderRecessedBottomColor");
        }

        /// <summary>
        /// This one ignores the service provider and uses a fixed packed colour, so it never
        /// follows resource changes.
        /// </summary>
        public static object CreateTransparentBrush(IServiceProvider serviceProvider)
        {
            return new SolidColorBrush
            {
                Color = Color.FromUInt32(16777215u)
            };
        }

        /// <summary>
        /// Opacity multiplies the colour's own alpha. An opaque foreground renders here at 85%, and
        /// the muted (0.34) and faint (0.15) variants reuse the same key at lower strength.
        /// </summary>
        public static object CreateStrongForegroundBrush(IServiceProvider serviceProvider)
        {
            return CreateDynamicBrush(serviceProvider, "ForegroundColor", 0.85);
        }

        public static object CreateMutedForegroundBrush(IServiceProvider serviceProvider)
        {
            return CreateDynamicBrush(serviceProvider, "ForegroundColor", 0.34);
        }

        public static object CreateErrorTextBrush(IServiceProvider serviceProvider)
        {
            return CreateDynamicBrush(serviceProvider, "ErrorTextColor", null);
        }

        public static object CreateFaintForegroundBrush(IServiceProvider serviceProvider)
        {
            return CreateDynamicBrush(serviceProvider, "ForegroundColor", 0.15);
        }

        public static object CreateAccentForegroundBrush(IServiceProvider serviceProvider)
        {
            return CreateDynamicBrush(serviceProvider, "AccentForegroundColor", null);
        }

        public static object CreateAccentInactiveForegroundBrush(IServiceProvider serviceProvider)
        {
            return CreateDynamicBrush(serviceProvider, "ForegroundColor", 0.85);
        }

        public static object CreateControlBackgroundHighBrush(IServiceProvider serviceProvider)
        {
            return CreateDynamicBrush(serviceProvider, "ControlBackgroundHighColor", null);
        }

        public static object CreateRecessedBackgroundBrush(IServiceProvider serviceProvider)
        {
            return CreateDynamicBrush(serviceProvider, "ForegroundColor", 0.1);
        }

        public static object CreateToggleSwitchPillForegroundBrush(IServiceProvider serviceProvider)
        {
            return CreateDynamicBrush(serviceProvider, "ForegroundColor", 0.9);
        }

        /// <summary>
        /// A static lookup takes the accent colour when the brush is created. A later change to
        /// SystemAccentColor reaches this brush only if the lookup itself returned a binding (see
        /// SetColor).
        /// </summary>
        public static object CreateAccentBrush(IServiceProvider serviceProvider)
        {
            return CreateStaticBrush(serviceProvider, "SystemAccentColor", null);
        }

        public static object CreateSoftAccentBrush(IServiceProvider serviceProvider)
        {
            // With an opaque accent colour, 0.63 opacity lets 37% of the background show through,
            // while CreateHalfAccentBrush lets 50% through.
            return CreateStaticBrush(serviceProvider, "SystemAccentColor", 0.63);
        }

        public static object CreateBorderAccentBrush(IServiceProvider serviceProvider)
        {
            return CreateDynamicBrush(serviceProvider, "ControlBorderAccentColor", null);
        }

        public static object CreateBorderMidBrush(IServiceProvider serviceProvider)
        {
            return CreateDynamicBrush(serviceProvider, "ControlBorderMidColor", null);
        }

        public static object CreateBorderLowBrush(IServiceProvider serviceProvider)
        {
            return CreateDynamicBrush(serviceProvider, "ControlBorderLowColor", null);
        }

        public static object CreateHalfAccentBrush(IServiceProvider serviceProvider)
        {
            return CreateStaticBrush(serviceProvider, "SystemAccentColor", 0.5);
        }

        public static object CreateDefaultIconBrush(IServiceProvider serviceProvider)
        {
            return CreateDynamicBrush(serviceProvider, "DefaultIconColor", null);
        }

        /// <summary>
        /// Relative points make the gradient span the target's full height whatever its pixel size.
        /// X stays at 0 while y runs from 0 at the top to 1 at the bottom, which makes the gradient
        /// vertical.
        /// </summary>
        private static LinearGradientBrush CreateVerticalGradient(IServiceProvider serviceProvider, string topColorKey, string bottomColorKey)
        {
            LinearGradientBrush brush = new LinearGradientBrush
            {
                StartPoint = new RelativePoint(0.0, 0.0, RelativeUnit.Relative),
                EndPoint = new RelativePoint(0.0, 1.0, RelativeUnit.Relative)
            };
            // Offsets 0.0 and 1.0 pin the top and bottom colours to the two edges, with
            // interpolation between them.
            brush.GradientStops.Add(CreateDynamicStop(serviceProvider, 0.0, topColorKey));
            brush.GradientStops.Add(CreateDynamicStop(serviceProvider, 1.0, bottomColorKey));
            return brush;
        }

        private static GradientStop CreateDynamicStop(IServiceProvider serviceProvider, double offset, string colorKey)
        {
            GradientStop stop = new GradientStop
            {
                Offset = offset
            };
            // A dynamic resource extension yields a binding rather than a colour. Binding it to
            // ColorProperty lets the stop pick up a new value whenever the keyed resource changes,
            // for example on a theme variant switch.
            IBinding binding = new DynamicResourceExtension(colorKey).ProvideValue(serviceProvider);
            stop.Bind(GradientStop.ColorProperty, binding);
            return stop;
        }

        /// <summary>
        /// A null opacity leaves the brush at its default opacity of 1, so only the bound colour's
        /// alpha decides transparency.
        /// </summary>
        private static SolidColorBrush CreateDynamicBrush(IServiceProvider serviceProvider, string colorKey, double? opacity)
        {
            SolidColorBrush brush = new SolidColorBrush();
            IBinding binding = new DynamicResourceExtension(colorKey).ProvideValue(serviceProvider);
            brush.Bind(SolidColorBrush.ColorProperty, binding);
            if (opacity.HasValue)
            {
                brush.Opacity = opacity.Value;
            }
            return brush;
        }

        private static SolidColorBrush CreateStaticBrush(IServiceProvider serviceProvider, string colorKey, double? opacity)
        {
            SolidColorBrush brush = new SolidColorBrush();
            // A static lookup is typed object and may not be a plain Color, so the result goes to
            // SetColor instead of being cast.
            object value = new StaticResourceExtension(colorKey).ProvideValue(serviceProvider);
            SetColor(brush, value);
            if (opacity.HasValue)
            {
                brush.Opacity = opacity.Value;
            }
            return brush;
        }

        /// <summary>
        /// A binding is bound so it stays live, and a Color is assigned directly. Any other value
        /// is passed to SetValue as is, leaving its handling to the property system.
        /// </summary>
        private static void SetColor(SolidColorBrush brush, object value)
        {
            switch (value)
            {
                case IBinding binding:
                    brush.Bind(SolidColorBrush.ColorProperty, binding);
                    break;
                case Color color:
                    brush.Color = color;
                    break;
                default:
                    brush.SetValue(SolidColorBrush.ColorProperty, value);
                    break;
            }
        }
    }
}

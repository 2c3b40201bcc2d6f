/*
 * Builds the brushes that the theme's resource factories return, each factory receiving the
 * IServiceProvider of the XAML context that requests it. Most factories go through
 * CreateDynamicBrush, which makes a new SolidColorBrush and binds its Color to a dynamic resource
 * key, so the brush follows later changes to that resource. An overload also sets brush opacity.
 * Accent brushes read SystemAccentColor once as a static resource instead. The two gloss factories
 * ignore the provider and paint a fixed swatch under a fading white highlight through a
 * VisualBrush.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;

namespace Daldevel.AvaloniaTheme.MacOS.Internal
{
    internal partial class MacOsTheme : Styles
    {
        private static partial class ThemeBrushes
        {
            public static object CreateControlBorderAccentBrush(IServiceProvider serviceProvider)
            {
                return CreateDynamicBrush(serviceProvider, "ControlBorderAccentColor");
            }

            public static object CreateAccentGlossBrush(IServiceProvider serviceProvider)
            {
                return CreateGlossSwatchBrush(0xFF007AFF);
            }

            /// <summary>
            /// Same construction as CreateAccentGlossBrush with a different fixed color, so neither
            /// gloss brush tracks the system accent.
            /// </summary>
            public static object CreateDarkAccentGlossBrush(IServiceProvider serviceProvider)
            {
                return CreateGlossSwatchBrush(0xFF005FC6);
            }

            public static object CreateTabControlBackgroundBrush(IServiceProvider serviceProvider)
            {
                return CreateDynamicBrush(serviceProvider, "TabControlBackgroundColor");
            }

            public static object CreatePopupBackgroundBrush(IServiceProvider serviceProvider)
            {
                return CreateDynamicBrush(serviceProvider, "PopupBackgroundColor");
            }

            public static object CreateTextBoxClearButtonBackgroundBrush(IServiceProvider serviceProvider)
            {
                return CreateDynamicBrush(serviceProvider, "TextBoxClearButtonBackgroundColor");
            }

            public static object CreateFaintSystemAccentBrush(IServiceProvider serviceProvider)
            {
                var brush = CreateSystemAccentBrush(serviceProvider);
                // Opacity is set on the brush, not the color, so the accent's own alpha still
                // applies on top of this 30%.
                brush.Opacity = 0.3;
                return brush;
            }

            public static object CreateTextBoxBackgroundBrush(IServiceProvider serviceProvider)
            {
                return CreateDynamicBrush(serviceProvider, "TextBoxBackgroundColor");
            }

            public static object CreateHalfBackgroundBrush(IServiceProvider serviceProvider)
            {
                return CreateDynamicBrush(serviceProvider, "BackgroundColor", 0.5);
            }

            public static object CreateAccentBrush(IServiceProvider serviceProvider)
            {
                return CreateSystemAccentBrush(serviceProvider);
            }

            public static object CreateAccentForegroundBrush(IServiceProvider serviceProvider)
            {
                return CreateDynamicBrush(serviceProvider, "AccentForegroundColor");
            }

            /// <summary>
            /// Currently identical to CreateAccentBrush; kept as its own factory so the mid
            /// accent can differ without touching callers.
            /// </summary>
            public static object CreateAccentMidBrush(IServiceProvider serviceProvider)
            {
                return CreateSystemAccentBrush(serviceProvider);
            }

            public static object CreateTreeViewItemSelectedForegroundBrush(IServiceProvider serviceProvider)
            {
                // Uses the same key as CreateAccentForegroundBrush but each call returns a
                // separate brush instance, so the two can be changed independently.
                return CreateDynamicBrush(serviceProvider, "AccentForegroundColor");
            }

            public static object CreateSoftAccentForegroundBrush(IServiceProvider serviceProvider)
            {
                return CreateDynamicBrush(serviceProvider, "AccentForegroundColor", 0.8);
            }

            public static object CreateMenuFlyoutBackgroundBrush(IServiceProvider serviceProvider)
            {
                return CreateDynamicBrush(serviceProvider, "PopupBackgroundColor");
            }

            public static object CreateFaintForegroundBrush(IServiceProvider serviceProvider)
            {
                return CreateDynamicBrush(serviceProvider, "ForegroundColor", 0.2);
            }

            public static object CreateSvgIconDisabledBrush(IServiceProvider serviceProvider)
            {
                return CreateDynamicBrush(serviceProvider, "SvgIconDisabledColor");
            }

            public static object CreateScrollBarTrackBrush(IServiceProvider serviceProvider)
            {
                return CreateDynamicBrush(serviceProvider, "ScrollBarTrackColor");
            }

            public static object CreateScrollBarTrackBorderBrush(IServiceProvider serviceProvider)
            {
                return CreateDynamicBrush(serviceProvider, "ScrollBarTrackBorderColor");
            }

            public static object CreateButtonSpinnerButtonPressedBrush(IServiceProvider serviceProvider)
            {
                return CreateDynamicBrush(serviceProvider, "ButtonSpinnerButtonPressedColor");
            }

            private static SolidColorBrush CreateDynamicBrush(IServiceProvider serviceProvider, string colorKey)
            {
                var brush = new SolidColorBrush();
                // A binding is used rather than the resolved value so the brush color updates when
                // the resource under colorKey is replaced, for example on a theme variant switch.
                IBinding binding = new DynamicResourceExtension(colorKey).ProvideValue(serviceProvider);
                brush.Bind(SolidColorBrush.ColorProperty, binding);
                return brush;
            }

            private static SolidColorBrush CreateDynamicBrush(IServiceProvider serviceProvider, string colorKey, double opacity)
            {
                var brush = CreateDynamicBrush(serviceProvider, colorKey);
                // Brush opacity multiplies with the bound color's alpha. A key color with alpha
                // 0xFF at opacity 0.5 draws at half strength, while a color with alpha 0x80 at 0.5
                // draws at roughly a quarter.
                brush.Opacity = opacity;
                return brush;
            }

            private static SolidColorBrush CreateSystemAccentBrush(IServiceProvider serviceProvider)
            {
                var brush = new SolidColorBrush();
                // The static lookup happens once, here. The result may be a concrete Color or a
                // binding depending on how the resource is defined.
                object accent = new StaticResourceExtension("SystemAccentColor").ProvideValue(serviceProvider);
                if (accent is Color color)
                {
                    // A copied Color is fixed; later changes to SystemAccentColor do not reach
                    // this brush.
                    brush.Color = color;
                }
                else if (accent is IBinding binding)
                {
                    brush.Bind(SolidColorBrush.ColorProperty, binding);
                }

                // If the lookup yields neither a Color nor a binding, the brush is returned
                // without its Color ever being set.
                return brush;
            }

            private static VisualBrush CreateGlossSwatchBrush(uint accentColor)
            {
                // A Panel overlays its children in the same area, so the gloss rectangle sits
                // directly on top of the color rectangle.
                var panel = new Panel();
                var brush = new VisualBrush
                {
                    Stretch = Stretch.Fill,
                    Visual = panel,
                };

                // Only this rectangle has a size, so it fixes the panel at 20 by 20. Stretch.Fill
                // then scales that swatch to whatever area the brush paints.
                panel.Children.Add(new Rectangle
                {
                    Fill = new ImmutableSolidColorBrush(accentColor),
                    Width = 20,
                    Height = 20,
                });

                // Relative points from (0,0) to (0,1) run the gradient from the top edge to the
                // bottom edge regardless of size.
                var gloss = new LinearGradientBrush
                {
                    StartPoint = new RelativePoint(0, 0, RelativeUnit.Relative),
                    EndPoint = new RelativePoint(0, 1, RelativeUnit.Relative),
                };
                // Opaque white at the top fading to fully transparent white at the bottom keeps
                // the highlight strongest along the top edge.
                gloss.GradientStops.Add(new GradientStop { Offset = 0, Color = Color.FromUInt32(0xFFFFFFFF) });
                gloss.GradientStops.Add(new GradientStop { Offset = 1, Color = Color.FromUInt32(0x00FFFFFF) });

                // With no Width or Height, this layer stretches over the whole panel. Its mask's
                // 0.17 opacity caps the highlight: the top of the swatch gets 17% white over the
                // base color, and the bottom gets none.
                panel.Children.Add(new Rectangle
                {
                    Fill = gloss,
                    OpacityMask = new SolidColorBrush
                    {
                        Color = Color.FromUInt32(0xFFFFFFFF),
                        Opacity = 0.17,
                    },
                });

                // The returned brush holds the panel as its Visual; the panel is not added to any
                // visual tree here.
                return brush;
            }
        }
    }
}

/*
 * Supplies the theme's brushes through the nested ThemeBrushes class: two calendar brushes come
 * from CreateDynamicBrush with named color resource keys, and the rest are SolidColorBrush objects
 * that CreateBrush builds from packed ARGB values with an optional opacity. Each fixed-color
 * method builds a new brush on every call.
 */
using System;
using Avalonia;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Styling;

namespace Daldevel.AvaloniaTheme.MacOS.Internal;

internal partial class MacOsTheme : Styles
{
    private static partial class ThemeBrushes
    {
        public static object CreateCalendarIconBrush(IServiceProvider sp)
        {
            // The string is the color resource key passed to CreateDynamicBrush together with the
            // service provider.
            return CreateDynamicBrush(sp, "CalendarIconColor");
        }

        public static object CreateCalendarSelectedBackgroundBrush(IServiceProvider sp)
        {
            return CreateDynamicBrush(sp, "CalendarSelectedBackgroundColor");
        }

        public static object CreateGreenBrush()
        {
            // 0xFF008000 is fully opaque (alpha byte 0xFF) with a green channel of 0x80, and the
            // brush Opacity of 0.84 fades it further when drawn.
            return CreateBrush(0xFF008000, 0.84);
        }

        public static object CreateRedBrush()
        {
            return CreateBrush(0xFFFF0000);
        }

        public static object CreateBlueBrush()
        {
            return CreateBrush(0xFF0000FF);
        }

        public static object CreateYellowBrush()
        {
            return CreateBrush(0xFFFFFF00);
        }

        public static object CreateTransparentBrush()
        {
            // An alpha byte of 0x00 makes this brush fully transparent, whatever its RGB bytes
            // are.
            return CreateBrush(0x00FFFFFF);
        }

        public static object CreateFaintDarkBrush()
        {
            // Same color and opacity as CreateFaintDarkBrushAlternate, but each call still returns
            // a separate brush object.
            return CreateBrush(0xFF242424, 0.12);
        }

        public static object CreateFaintDarkBrushAlternate()
        {
            return CreateBrush(0xFF242424, 0.12);
        }

        public static object CreateLightDarkBrush()
        {
            return CreateBrush(0xFF242424, 0.2);
        }

        public static object CreateFaintestDarkBrush()
        {
            return CreateBrush(0xFF242424, 0.03);
        }

        public static object CreateMediumDarkBrush()
        {
            return CreateBrush(0xFF242424, 0.26);
        }

        public static object CreateAccentBrush()
        {
            return CreateBrush(0xFF3D82F6);
        }

        public static object CreateAccentBrushAlternate()
        {
            return CreateBrush(0xFF3D82F6);
        }

        public static object CreatePressedAccentBrush()
        {
            return CreateBrush(0xFF306FE3);
        }

        public static object CreateTranslucentAccentBrush()
        {
            return CreateBrush(0xFF3D82F6, 0.49);
        }

        public static object CreateTranslucentDarkBrush()
        {
            return CreateBrush(0xFF1C1F23, 0.62);
        }

        public static object CreateRedBrushAlternate()
        {
            return CreateBrush(0xFFFF0000);
        }

        /// <summary>
        /// Color.FromUInt32 reads the value as 0xAARRGGBB, so alpha belongs to the color while
        /// Opacity is a separate brush property; a null opacity leaves Opacity at the
        /// SolidColorBrush default of 1.
        /// </summary>
        private static SolidColorBrush CreateBrush(uint color, double? opacity = null)
        {
            var brush = new SolidColorBrush { Color = Color.FromUInt32(color) };
            if (opacity is { } value)
            {
                brush.Opacity = value;
            }

            return brush;
        }
    }
}

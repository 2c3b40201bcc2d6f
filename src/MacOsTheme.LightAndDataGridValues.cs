/*
 * Builds the light-palette brushes, colors and DataGrid values of the theme, one static method per
 * resource key. Each method receives the service provider from the resource lookup and returns a
 * boxed object. Derived brushes all follow one sequence: wrap the provider with CreateContext,
 * push a new SolidColorBrush as parent, resolve a dynamic ForegroundColor or BackgroundColor for
 * its Color property, bind the result, set an opacity, then pop the parent. Alias builders resolve
 * another key once through StaticResourceExtension. The rest return fixed brushes, parsed
 * geometries, a tiled image brush or a TextBlock control theme, built without any lookup.
 */
using System;
using System.Globalization;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.Converters;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;

namespace Daldevel.AvaloniaTheme.MacOS.Internal;

internal partial class MacOsTheme : Styles
{
    /// <summary>
    /// Each method here creates one resource value on demand from the service provider, so a
    /// fresh object is returned per call and nothing is cached here.
    /// </summary>
    private partial class XamlBuilders
    {
        /// <summary>
        /// Returns a brush that follows ForegroundColor at 0.07 opacity. With an opaque foreground,
        /// the painted alpha comes to about 0.07 × 255 ≈ 18 out of 255.
        /// </summary>
        public static object BuildLightButtonDefaultPointeroverBackground(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            var brush = new SolidColorBrush();
            // The brush is pushed as parent before the lookup, so the extension sees it as the
            // object under construction. It is popped only after the binding and opacity are set,
            // which keeps push and pop paired inside this one method.
            context.PushParent(brush);
            var colorResource = new DynamicResourceExtension("ForegroundColor");
            // The target property tells the extension that it is producing a value for
            // SolidColorBrush.ColorProperty. It is cleared right after, so the context stops
            // reporting that property for anything resolved later through it.
            context.ProvideTargetProperty = SolidColorBrush.ColorProperty;
            // ProvideValue yields a binding rather than a fixed Color, which defers the actual
            // ForegroundColor lookup.
            var colorBinding = colorResource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            // Binding instead of assigning lets the brush update whenever the ForegroundColor
            // resource changes, for example on a theme variant switch. A plain assignment would
            // freeze the first value.
            AvaloniaObjectExtensions.Bind(brush, SolidColorBrush.ColorProperty, colorBinding);
            // Opacity scales the whole brush, so any alpha in the bound color and this factor
            // multiply together.
            brush.Opacity = 0.07d;
            context.PopParent();
            return brush;
        }

        /// <summary>
        /// Same derived-brush sequence at 0.03 opacity. Only the 0.02 DataGrid disabled background
        /// is fainter among these tints.
        /// </summary>
        public static object BuildLightTabStripVerticalBackgroundBrush(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            var brush = new SolidColorBrush();
            context.PushParent(brush);
            var colorResource = new DynamicResourceExtension("ForegroundColor");
            context.ProvideTargetProperty = SolidColorBrush.ColorProperty;
            var colorBinding = colorResource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            AvaloniaObjectExtensions.Bind(brush, SolidColorBrush.ColorProperty, colorBinding);
            brush.Opacity = 0.03d;
            context.PopParent();
            return brush;
        }

        public static object BuildLightCheckBoxPressedBackgroundBrush(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            var brush = new SolidColorBrush();
            context.PushParent(brush);
            var colorResource = new DynamicResourceExtension("ForegroundColor");
            context.ProvideTargetProperty = SolidColorBrush.ColorProperty;
            var colorBinding = colorResource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            AvaloniaObjectExtensions.Bind(brush, SolidColorBrush.ColorProperty, colorBinding);
            // 20% foreground; BuildLightSelectionInInactiveWindow uses the same level.
            brush.Opacity = 0.2d;
            context.PopParent();
            return brush;
        }

        /// <summary>
        /// Uses the same 0.07 opacity and source as the button pointer-over and disabled-border
        /// builders. The three render identically until one of them is changed.
        /// </summary>
        public static object BuildLightControlBackgroundActiveHighBrush(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            var brush = new SolidColorBrush();
            context.PushParent(brush);
            var colorResource = new DynamicResourceExtension("ForegroundColor");
            context.ProvideTargetProperty = SolidColorBrush.ColorProperty;
            var colorBinding = colorResource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            AvaloniaObjectExtensions.Bind(brush, SolidColorBrush.ColorProperty, colorBinding);
            brush.Opacity = 0.07d;
            context.PopParent();
            return brush;
        }

        /// <summary>
        /// At 0.02, an opaque foreground gives an alpha of about 0.02 × 255 ≈ 5. This is the lowest
        /// tint in the file.
        /// </summary>
        public static object BuildLightDataGridDisabledVisualElementBackground(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            var brush = new SolidColorBrush();
            context.PushParent(brush);
            var colorResource = new DynamicResourceExtension("ForegroundColor");
            context.ProvideTargetProperty = SolidColorBrush.ColorProperty;
            var colorBinding = colorResource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            AvaloniaObjectExtensions.Bind(brush, SolidColorBrush.ColorProperty, colorBinding);
            brush.Opacity = 0.02d;
            context.PopParent();
            return brush;
        }

        /// <summary>
        /// This is the only derived brush here that tracks BackgroundColor instead of
        /// ForegroundColor. It paints that color at half strength.
        /// </summary>
        public static object BuildLightControlBackgroundDisabledHighBrush(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            var brush = new SolidColorBrush();
            context.PushParent(brush);
            var colorResource = new DynamicResourceExtension("BackgroundColor");
            context.ProvideTargetProperty = SolidColorBrush.ColorProperty;
            var colorBinding = colorResource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            AvaloniaObjectExtensions.Bind(brush, SolidColorBrush.ColorProperty, colorBinding);
            brush.Opacity = 0.5d;
            context.PopParent();
            return brush;
        }

        /// <summary>
        /// At 0.44 this is the strongest ForegroundColor tint here. The disabled thumb further down
        /// is a fixed color, so it does not follow ForegroundColor at all.
        /// </summary>
        public static object BuildLightScrollBarThumbBrush(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            var brush = new SolidColorBrush();
            context.PushParent(brush);
            var colorResource = new DynamicResourceExtension("ForegroundColor");
            context.ProvideTargetProperty = SolidColorBrush.ColorProperty;
            var colorBinding = colorResource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            AvaloniaObjectExtensions.Bind(brush, SolidColorBrush.ColorProperty, colorBinding);
            brush.Opacity = 0.44d;
            context.PopParent();
            return brush;
        }

        public static object BuildLightControlBorderDisabledBrush(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            var brush = new SolidColorBrush();
            context.PushParent(brush);
            var colorResource = new DynamicResourceExtension("ForegroundColor");
            context.ProvideTargetProperty = SolidColorBrush.ColorProperty;
            var colorBinding = colorResource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            AvaloniaObjectExtensions.Bind(brush, SolidColorBrush.ColorProperty, colorBinding);
            brush.Opacity = 0.07d;
            context.PopParent();
            return brush;
        }

        public static object BuildLightCheckBoxBackgroundBrush(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            // StaticResourceExtension resolves ControlBackgroundHighBrush once, when this runs,
            // and returns that value. The key therefore aliases the source without tracking later
            // changes to it.
            return new StaticResourceExtension { ResourceKey = "ControlBackgroundHighBrush" }.ProvideValue(context);
        }

        /// <summary>
        /// This and BuildLightTextBoxInnerForeground both alias ForegroundLowBrush, so the two keys
        /// resolve to the same resource.
        /// </summary>
        public static object BuildLightThemeForegroundBrush(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            return new StaticResourceExtension { ResourceKey = "ForegroundLowBrush" }.ProvideValue(context);
        }

        /// <summary>
        /// The result is whatever SystemAccentColor holds. The same key also feeds the accent
        /// button bottom, accent recessed top and accent border builders below.
        /// </summary>
        public static object BuildLightCalendarSelectedBackgroundColor(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            return new StaticResourceExtension { ResourceKey = "SystemAccentColor" }.ProvideValue(context);
        }

        /// <summary>
        /// Sits at 0.1, between the 0.07 hover-style tints and the 0.2 pressed and
        /// inactive-selection tints.
        /// </summary>
        public static object BuildLightLayoutBackgroundMidBrush(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            var brush = new SolidColorBrush();
            context.PushParent(brush);
            var colorResource = new DynamicResourceExtension("ForegroundColor");
            context.ProvideTargetProperty = SolidColorBrush.ColorProperty;
            var colorBinding = colorResource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            AvaloniaObjectExtensions.Bind(brush, SolidColorBrush.ColorProperty, colorBinding);
            brush.Opacity = 0.1d;
            context.PopParent();
            return brush;
        }

        public static object BuildLightSelectionInInactiveWindow(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            var brush = new SolidColorBrush();
            context.PushParent(brush);
            var colorResource = new DynamicResourceExtension("ForegroundColor");
            context.ProvideTargetProperty = SolidColorBrush.ColorProperty;
            var colorBinding = colorResource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            AvaloniaObjectExtensions.Bind(brush, SolidColorBrush.ColorProperty, colorBinding);
            brush.Opacity = 0.2d;
            context.PopParent();
            return brush;
        }

        /// <summary>
        /// Creates a mutable brush from a fixed packed ARGB value and ignores the service provider.
        /// It therefore does not follow any theme resource.
        /// </summary>
        public static object BuildLightTextBoxBackgroundDisabledHighBrush(IServiceProvider serviceProvider)
        {
            return new SolidColorBrush
            {
                Color = Color.FromUInt32(4293980400u)
            };
        }

        public static object BuildLightDataGridItemBackgroundAlternating(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            var imageBrush = new ImageBrush();
            context.PushParent(imageBrush);
            // BitmapTypeConverter loads the bitmap from the avares URI using the context. The
            // direct cast throws if the converter returns a non-null value of another type.
            imageBrush.Source = (IImageBrushSource)new BitmapTypeConverter().ConvertFrom(context, CultureInfo.InvariantCulture, "avares://Daldevel.AvaloniaTheme.MacOS/Accents/Assets/Alternating_Row_Background_Light.png");
            // Tile repeats the image across the whole painted area. Stretch.None keeps the bitmap
            // at its own size inside each tile instead of scaling it to fit.
            imageBrush.TileMode = TileMode.Tile;
            imageBrush.Stretch = Stretch.None;
            // Without a trailing percent sign, the rect is parsed in absolute units. Each tile is
            // therefore 40 wide and 44 high from the origin; a 440-unit-tall area takes 10 tiles
            // stacked vertically.
            imageBrush.DestinationRect = RelativeRect.Parse("0 0 40 44");
            context.PopParent();
            return imageBrush;
        }

        /// <summary>
        /// A 0.04 tint, between the 0.03 vertical tab strip and the 0.05 selected-pressed tab item.
        /// </summary>
        public static object BuildLightFaintForegroundBrush(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            var brush = new SolidColorBrush();
            context.PushParent(brush);
            var colorResource = new DynamicResourceExtension("ForegroundColor");
            context.ProvideTargetProperty = SolidColorBrush.ColorProperty;
            var colorBinding = colorResource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            AvaloniaObjectExtensions.Bind(brush, SolidColorBrush.ColorProperty, colorBinding);
            brush.Opacity = 0.04d;
            context.PopParent();
            return brush;
        }

        /// <summary>
        /// Raised and recessed borders swap the same two keys. Raised runs from
        /// ControlBorderLowColor on top to ControlBorderMidColor at the bottom, and recessed
        /// reverses that order.
        /// </summary>
        public static object BuildLightControlBorderRaisedTopColor(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            return new StaticResourceExtension { ResourceKey = "ControlBorderLowColor" }.ProvideValue(context);
        }

        public static object BuildLightControlBorderRaisedBottomColor(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            return new StaticResourceExtension { ResourceKey = "ControlBorderMidColor" }.ProvideValue(context);
        }

        public static object BuildLightControlBorderRecessedTopColor(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            return new StaticResourceExtension { ResourceKey = "ControlBorderMidColor" }.ProvideValue(context);
        }

        public static object BuildLightControlBorderRecessedBottomColor(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            return new StaticResourceExtension { ResourceKey = "ControlBorderLowColor" }.ProvideValue(context);
        }

        /// <summary>
        /// The accent button pairs SystemAccentColorLight1 on top with SystemAccentColor at the
        /// bottom. The recessed accent pair below runs from SystemAccentColor down to
        /// SystemAccentColorDark1 instead.
        /// </summary>
        public static object BuildLightAccentButtonTopColor(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            return new StaticResourceExtension { ResourceKey = "SystemAccentColorLight1" }.ProvideValue(context);
        }

        public static object BuildLightAccentButtonBottomColor(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            return new StaticResourceExtension { ResourceKey = "SystemAccentColor" }.ProvideValue(context);
        }

        /// <summary>
        /// A 0.05 ForegroundColor tint, just above the 0.04 faint foreground.
        /// </summary>
        public static object BuildLightTabItemSelectedPressedBrush(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            var brush = new SolidColorBrush();
            context.PushParent(brush);
            var colorResource = new DynamicResourceExtension("ForegroundColor");
            context.ProvideTargetProperty = SolidColorBrush.ColorProperty;
            var colorBinding = colorResource.ProvideValue(context);
            context.ProvideTargetProperty = null;
            AvaloniaObjectExtensions.Bind(brush, SolidColorBrush.ColorProperty, colorBinding);
            brush.Opacity = 0.05d;
            context.PopParent();
            return brush;
        }

        public static object BuildLightControlBackgroundAccentRecessedTopColor(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            return new StaticResourceExtension { ResourceKey = "SystemAccentColor" }.ProvideValue(context);
        }

        public static object BuildLightControlBackgroundAccentRecessedBottomColor(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            return new StaticResourceExtension { ResourceKey = "SystemAccentColorDark1" }.ProvideValue(context);
        }

        public static object BuildLightControlBorderAccentColor(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            return new StaticResourceExtension { ResourceKey = "SystemAccentColor" }.ProvideValue(context);
        }

        /// <summary>
        /// The text box bottom border aliases TransparentBrush, while the DataGrid parts below use
        /// the separate SystemControlTransparentBrush key.
        /// </summary>
        public static object BuildLightTextBoxBottomBorderBrush(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            return new StaticResourceExtension { ResourceKey = "TransparentBrush" }.ProvideValue(context);
        }

        public static object BuildLightTextBoxInnerForeground(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            return new StaticResourceExtension { ResourceKey = "ForegroundLowBrush" }.ProvideValue(context);
        }

        public static object BuildLightMenuItemForegroundBrush(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            return new StaticResourceExtension { ResourceKey = "ForegroundHighBrush" }.ProvideValue(context);
        }

        /// <summary>
        /// Aliases a layout brush, so the control mid background takes whatever
        /// LayoutBackgroundHighBrush holds when it is resolved.
        /// </summary>
        public static object BuildLightControlBackgroundMidBrush(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            return new StaticResourceExtension { ResourceKey = "LayoutBackgroundHighBrush" }.ProvideValue(context);
        }

        public static object BuildLightScrollBarDisabledThumbBrush(IServiceProvider serviceProvider)
        {
            // ImmutableSolidColorBrush takes the packed ARGB value directly and cannot be modified
            // afterwards. The mutable SolidColorBrush from
            // BuildLightTextBoxBackgroundDisabledHighBrush differs on this point.
            return new ImmutableSolidColorBrush(4290427578u);
        }

        public static object BuildLightCheckBoxPressedCheckedBackgroundBrush(IServiceProvider serviceProvider)
        {
            // Fixed immutable color with no lookup, so it stays the same whatever the accent or
            // foreground resources hold.
            return new ImmutableSolidColorBrush(4280505816u);
        }

        public static object BuildDataGridRowGroupHeaderIconClosedPath(IServiceProvider serviceProvider)
        {
            // Parsed from path markup on every call, so each request gets its own StreamGeometry.
            // The coordinates are used as written and are not scaled here.
            return StreamGeometry.Parse("M515 93l930 931l-930 931l90 90l1022 -1021l-1022 -1021z");
        }

        public static object BuildDataGridRowGroupHeaderIconOpenedPath(IServiceProvider serviceProvider)
        {
            // Counterpart path for an expanded group, in a similar coordinate range to the closed
            // path.
            return StreamGeometry.Parse("M109 486 19 576 1024 1581 2029 576 1939 486 1024 1401z");
        }

        /// <summary>
        /// Row, cell, currency-visual and filler-gridline brushes all alias the same
        /// SystemControlTransparentBrush key. Changing that one resource changes all four.
        /// </summary>
        public static object BuildDataGridRowBackgroundBrush(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            return new StaticResourceExtension { ResourceKey = "SystemControlTransparentBrush" }.ProvideValue(context);
        }

        /// <summary>
        /// Focused and unfocused selection both resolve to ListAccentLowOpacity, and both hovered
        /// variants resolve to ListAccentMediumOpacity. As a result, losing focus does not change a
        /// selected row's opacity.
        /// </summary>
        public static object BuildDataGridRowSelectedBackgroundOpacity(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            return new StaticResourceExtension { ResourceKey = "ListAccentLowOpacity" }.ProvideValue(context);
        }

        public static object BuildDataGridRowSelectedHoveredBackgroundOpacity(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            return new StaticResourceExtension { ResourceKey = "ListAccentMediumOpacity" }.ProvideValue(context);
        }

        public static object BuildDataGridRowSelectedUnfocusedBackgroundOpacity(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            return new StaticResourceExtension { ResourceKey = "ListAccentLowOpacity" }.ProvideValue(context);
        }

        public static object BuildDataGridRowSelectedHoveredUnfocusedBackgroundOpacity(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            return new StaticResourceExtension { ResourceKey = "ListAccentMediumOpacity" }.ProvideValue(context);
        }

        public static object BuildDataGridCellBackgroundBrush(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            return new StaticResourceExtension { ResourceKey = "SystemControlTransparentBrush" }.ProvideValue(context);
        }

        public static object BuildDataGridCurrencyVisualPrimaryBrush(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            return new StaticResourceExtension { ResourceKey = "SystemControlTransparentBrush" }.ProvideValue(context);
        }

        public static object BuildDataGridFillerColumnGridLinesBrush(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            return new StaticResourceExtension { ResourceKey = "SystemControlTransparentBrush" }.ProvideValue(context);
        }

        /// <summary>
        /// A new ControlTheme targeting TextBlock is built on each call without any resource
        /// lookup. It carries only the two setters below.
        /// </summary>
        public static object BuildDataGridCellTextBlockTheme(IServiceProvider serviceProvider)
        {
            var theme = new ControlTheme
            {
                TargetType = typeof(TextBlock)
            };
            // Thickness takes left, top, right and bottom, so text gets 12 units on each side and
            // none above or below. In a 100-wide cell that leaves 76 units for the text.
            theme.Setters.Add(new Setter
            {
                Property = Layoutable.MarginProperty,
                Value = new Thickness(12d, 0d, 12d, 0d)
            });
            // Centering vertically keeps the text in the middle of a row taller than the line,
            // rather than pinned to the top.
            theme.Setters.Add(new Setter
            {
                Property = Layoutable.VerticalAlignmentProperty,
                Value = VerticalAlignment.Center
            });
            return theme;
        }
    }
}

/*
 * Builds the Avalonia ControlTheme for Button in code rather than from markup. BuildButtonTheme
 * creates one theme. Its base setters take brushes, sizes and fonts from dynamic resources, and
 * its template's visual tree comes from BuildButtonTemplateContent. It then nests styles for
 * focus, pressed and disabled states and for the "accent" and "accentPrecise" classes. Both local
 * helpers capture the same serviceProvider, so every resource reference is resolved through that
 * provider.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Styling;
using Daldevel.AvaloniaControls.MarkupExtensions;

namespace Daldevel.AvaloniaTheme.MacOS.Internal
{
    internal partial class MacOsTheme : Styles
    {
        private partial class XamlBuilders
        {
            /// <summary>
            /// Each call builds a new ControlTheme with its own setters, template and nested
            /// styles.
            /// </summary>
            public static unsafe object BuildButtonTheme(IServiceProvider serviceProvider)
            {
                // The DynamicResourceExtension makes the setter track the named key, so the
                // property picks up a new value whenever that resource changes instead of keeping
                // the first one found.
                Setter Resource(AvaloniaProperty property, string key) =>
                    new Setter(property, new DynamicResourceExtension(key).ProvideValue(serviceProvider));

                // Like Resource, but two keys go to the extension. Every accent setter passes the
                // accent key first and the plain button's base key second. So the second key of
                // each pair is the same one the base setters above use.
                Setter Toggle(AvaloniaProperty property, string activeKey, string inactiveKey) =>
                    new Setter(property,
                        new WindowActiveResourceTogglerExtension(activeKey, inactiveKey).ProvideValue(serviceProvider));

                var theme = new ControlTheme(typeof(Button));

                theme.Setters.Add(Resource(TemplatedControl.BackgroundProperty, "ControlBackgroundHighBrush"));
                theme.Setters.Add(Resource(TemplatedControl.ForegroundProperty, "ForegroundHighBrush"));
                theme.Setters.Add(Resource(TemplatedControl.BorderBrushProperty, "ControlBorderRaisedBrush"));
                theme.Setters.Add(Resource(TemplatedControl.BorderThicknessProperty, "ButtonBorderThickness"));
                theme.Setters.Add(Resource(TemplatedControl.CornerRadiusProperty, "ControlCornerRadius"));
                theme.Setters.Add(Resource(TemplatedControl.PaddingProperty, "ButtonPadding"));
                // Centres the content inside the button, and the button itself vertically within
                // its slot.
                theme.Setters.Add(new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center));
                theme.Setters.Add(new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));
                theme.Setters.Add(new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));
                theme.Setters.Add(Resource(TemplatedControl.FontSizeProperty, "ControlFontSize"));
                theme.Setters.Add(Resource(TemplatedControl.FontWeightProperty, "ButtonFontWeight"));
                // Clearing FocusAdorner removes the framework's default focus adorner. Focus is
                // shown instead by the :focus-visible style below.
                theme.Setters.Add(new Setter(Control.FocusAdornerProperty, null));
                // With clipping off, template parts can draw past the button's layout bounds
                // instead of being cut at them.
                theme.Setters.Add(new Setter(Visual.ClipToBoundsProperty, false));

                // The template content is built by BuildButtonTemplateContent each time a button applies the
                // template, not once here.
                var template = new ControlTemplate
                {
                    Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>(
                        (nint)(delegate*<IServiceProvider, object>)&BuildButtonTemplateContent, serviceProvider)
                };
                // The template is stored as a setter value, so a style or local value of
                // TemplateProperty can still replace it.
                theme.Setters.Add(new Setter(TemplatedControl.TemplateProperty, template));

                // Focus outline
                var focusVisible = new Style(x => x.Nesting().Class(":focus-visible"));
                // Template() reaches into the applied template and matches only a Border named
                // FocusBorderElement. If that element is renamed or missing in the template
                // content, nothing matches and no focus outline appears.
                var focusBorder = new Style(x => x.Nesting().Template().OfType<Border>().Name("FocusBorderElement"));
                focusBorder.Setters.Add(Resource(Border.BorderBrushProperty, "FocusBorderBrush"));
                focusVisible.Children.Add(focusBorder);
                theme.Children.Add(focusVisible);

                // Only the background changes while pressed; foreground and border keep their base
                // values.
                var pressed = new Style(x => x.Nesting().Class(":pressed"));
                pressed.Setters.Add(Resource(TemplatedControl.BackgroundProperty, "ControlBackgroundActiveHighBrush"));
                theme.Children.Add(pressed);

                // Disabled buttons swap foreground, background and border brush, but keep the base
                // thickness and padding.
                var disabled = new Style(x => x.Nesting().Class(":disabled"));
                disabled.Setters.Add(Resource(TemplatedControl.ForegroundProperty, "ForegroundLowBrush"));
                disabled.Setters.Add(Resource(TemplatedControl.BackgroundProperty, "ControlBackgroundDisabledHighBrush"));
                disabled.Setters.Add(Resource(TemplatedControl.BorderBrushProperty, "ControlBorderDisabledBrush"));
                theme.Children.Add(disabled);

                // Accent buttons follow the active state of their window
                var accent = new Style(x => x.Nesting().Class("accent"));
                accent.Setters.Add(Toggle(TemplatedControl.BackgroundProperty,
                    "ControlBackgroundAccentRaisedBrush", "ControlBackgroundHighBrush"));
                accent.Setters.Add(Toggle(TemplatedControl.ForegroundProperty,
                    "ControlForegroundAccentHighBrush", "ForegroundHighBrush"));
                accent.Setters.Add(Toggle(TemplatedControl.BorderBrushProperty,
                    "ButtonBorderAccentBrush", "ControlBorderRaisedBrush"));

                // Being nested in accent, this matches only a button that is both accent and
                // pressed. Accent is added after the plain pressed and disabled styles, so its
                // setters win over theirs for accent buttons.
                var accentPressed = new Style(x => x.Nesting().Class(":pressed"));
                accentPressed.Setters.Add(Resource(TemplatedControl.BackgroundProperty, "ButtonBackgroundAccentRecessedBrush"));
                accent.Children.Add(accentPressed);

                var accentDisabled = new Style(x => x.Nesting().Class(":disabled"));
                accentDisabled.Setters.Add(Resource(TemplatedControl.ForegroundProperty, "ForegroundLowBrush"));
                accentDisabled.Setters.Add(Resource(TemplatedControl.BackgroundProperty, "ControlBackgroundDisabledHighBrush"));
                // Unlike the plain disabled style, a disabled accent button keeps the raised
                // border brush and resets the thickness to ButtonBorderThickness.
                accentDisabled.Setters.Add(Resource(TemplatedControl.BorderBrushProperty, "ControlBorderRaisedBrush"));
                accentDisabled.Setters.Add(Resource(TemplatedControl.BorderThicknessProperty, "ButtonBorderThickness"));
                accent.Children.Add(accentDisabled);

                theme.Children.Add(accent);

                var accentPrecise = new Style(x => x.Nesting().Class("accentPrecise"));
                accentPrecise.Setters.Add(Resource(TemplatedControl.BackgroundProperty, "TempButtonAccentBackgroundPrecise"));
                accentPrecise.Setters.Add(Resource(TemplatedControl.ForegroundProperty, "ControlForegroundAccentHighBrush"));
                // Zero on all four sides removes the border, so only the background shows. The
                // disabled style below restores a thickness from ControlBorderThickness, which is
                // a different key from the base ButtonBorderThickness.
                accentPrecise.Setters.Add(new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0d, 0d, 0d, 0d)));

                var accentPrecisePressed = new Style(x => x.Nesting().Class(":pressed"));
                accentPrecisePressed.Setters.Add(Resource(TemplatedControl.BackgroundProperty,
                    "TempButtonAccentPressedBackgroundPrecise"));
                accentPrecise.Children.Add(accentPrecisePressed);

                var accentPreciseDisabled = new Style(x => x.Nesting().Class(":disabled"));
                accentPreciseDisabled.Setters.Add(Resource(TemplatedControl.ForegroundProperty, "ForegroundLowBrush"));
                accentPreciseDisabled.Setters.Add(Resource(TemplatedControl.BackgroundProperty, "ControlBackgroundDisabledHighBrush"));
                accentPreciseDisabled.Setters.Add(Resource(TemplatedControl.BorderThicknessProperty, "ControlBorderThickness"));
                accentPrecise.Children.Add(accentPreciseDisabled);

                // accentPrecise is added last. A button carrying both accent and accentPrecise
                // therefore takes accentPrecise's background, foreground and thickness, but keeps
                // accent's border brush, which accentPrecise does not set.
                theme.Children.Add(accentPrecise);

                // The theme is returned as object; callers must cast it to ControlTheme to use it
                // as one.
                return theme;
            }
        }
    }
}

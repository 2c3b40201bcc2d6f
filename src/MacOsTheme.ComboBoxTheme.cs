/*
 * Builds the ControlTheme applied to every ComboBox: plain setters for layout values,
 * dynamic-resource setters for brushes and sizes, a template setter whose content is built later,
 * and nested styles for the focus-visible and disabled states. All steps share one context whose
 * parent stack must mirror the object tree being built. Every PushParent is matched by a PopParent
 * in reverse order, so resource lookups always see the object currently being filled in.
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

namespace Daldevel.AvaloniaTheme.MacOS.Internal
{
    internal partial class MacOsTheme : Styles
    {
        private partial class XamlBuilders
        {
            public static unsafe object BuildComboBoxTheme(IServiceProvider servicesProvider)
            {
                // The context is shared by the local helper and every step below, so its parent
                // stack and ProvideTargetProperty carry state from one step to the next.
                global::CompiledAvaloniaXaml.XamlIlContext.Context<MacOsTheme> context = CreateContext(servicesProvider);

                // Makes a setter whose value is a dynamic binding to resourceKey, so the control
                // picks up a new value whenever that resource changes. The setter is pushed and
                // the target property is set to Setter.Value only while ProvideValue runs. Both
                // are then reset, so later steps never inherit a stale target.
                Setter DynamicSetter(AvaloniaProperty property, string resourceKey)
                {
                    Setter setter = new Setter();
                    context.PushParent(setter);
                    setter.Property = property;
                    DynamicResourceExtension resource = new DynamicResourceExtension(resourceKey);
                    context.ProvideTargetProperty = global::CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                    setter.Value = resource.ProvideValue(context);
                    context.ProvideTargetProperty = null;
                    context.PopParent();
                    return setter;
                }

                ControlTheme theme = new ControlTheme();
                // The theme stays on the parent stack until the final PopParent, so every nested
                // setter and style is resolved beneath it.
                context.PushParent(theme);
                theme.TargetType = typeof(ComboBox);

                theme.Add(DynamicSetter(TemplatedControl.BackgroundProperty, "ControlBackgroundHighBrush"));
                theme.Add(DynamicSetter(TemplatedControl.ForegroundProperty, "ForegroundHighBrush"));
                theme.Add(DynamicSetter(TemplatedControl.CornerRadiusProperty, "ControlCornerRadius"));
                theme.Add(DynamicSetter(TemplatedControl.FontSizeProperty, "ControlFontSize"));
                theme.Add(new Setter
                {
                    Property = ComboBox.HorizontalContentAlignmentProperty,
                    Value = HorizontalAlignment.Stretch
                });
                theme.Add(new Setter
                {
                    Property = ComboBox.VerticalContentAlignmentProperty,
                    Value = VerticalAlignment.Center
                });
                theme.Add(new Setter
                {
                    Property = Layoutable.VerticalAlignmentProperty,
                    Value = VerticalAlignment.Center
                });
                // Thickness order is left, top, right, bottom, giving 8 left, 1 top, 6 right and 2
                // bottom.
                theme.Add(new Setter
                {
                    Property = TemplatedControl.PaddingProperty,
                    Value = new Thickness(8.0, 1.0, 6.0, 2.0)
                });
                theme.Add(new Setter
                {
                    Property = Layoutable.MinHeightProperty,
                    Value = 20.0
                });
                theme.Add(DynamicSetter(ComboBox.PlaceholderForegroundProperty, "ThemeForegroundBrush"));
                theme.Add(new Setter
                {
                    Property = ScrollViewer.HorizontalScrollBarVisibilityProperty,
                    Value = ScrollBarVisibility.Disabled
                });
                theme.Add(new Setter
                {
                    Property = ScrollViewer.VerticalScrollBarVisibilityProperty,
                    Value = ScrollBarVisibility.Auto
                });
                // A null adorner turns off the default focus visual; keyboard focus is instead
                // shown through the FocusBorderElement brush set in the focus-visible style below.
                theme.Add(new Setter
                {
                    Property = Control.FocusAdornerProperty,
                    Value = null
                });
                // With clipping off, anything the template draws outside the control's bounds,
                // such as a box shadow, stays visible.
                theme.Add(new Setter
                {
                    Property = Visual.ClipToBoundsProperty,
                    Value = false
                });

                Setter templateSetter = new Setter();
                context.PushParent(templateSetter);
                templateSetter.Property = TemplatedControl.TemplateProperty;
                ControlTemplate template = new ControlTemplate();
                // The stack now holds theme, templateSetter and template, and is unwound in
                // reverse order just below.
                context.PushParent(template);
                // The template content is built lazily by BuildComboBoxTemplate for each control instance, not
                // once here.
                template.Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>((nint)(delegate*<IServiceProvider, object>)&BuildComboBoxTemplate, context);
                context.PopParent();
                templateSetter.Value = template;
                context.PopParent();
                theme.Add(templateSetter);

                Style focusVisibleStyle = new Style();
                context.PushParent(focusVisibleStyle);
                // The nesting selector refers to the ComboBox this theme styles, so the style
                // applies only while that control has the :focus-visible pseudo-class.
                focusVisibleStyle.Selector = Selectors.Class(Selectors.Nesting(null), ":focus-visible");
                Style focusBorderStyle = new Style();
                context.PushParent(focusBorderStyle);
                // Reaches into the applied template for a Border named FocusBorderElement; if the
                // template has no such Border, this setter matches nothing.
                focusBorderStyle.Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Nesting(null)), typeof(Border)), "FocusBorderElement");
                focusBorderStyle.Add(DynamicSetter(Border.BorderBrushProperty, "FocusBorderBrush"));
                context.PopParent();
                focusVisibleStyle.Add(focusBorderStyle);
                context.PopParent();
                theme.Add(focusVisibleStyle);

                Style disabledStyle = new Style();
                context.PushParent(disabledStyle);
                // Disabled values take effect only while :disabled is set, and they override the
                // base brushes above.
                disabledStyle.Selector = Selectors.Class(Selectors.Nesting(null), ":disabled");
                disabledStyle.Add(DynamicSetter(TemplatedControl.ForegroundProperty, "ForegroundLowBrush"));
                disabledStyle.Add(DynamicSetter(TemplatedControl.BackgroundProperty, "ControlBackgroundDisabledHighBrush"));
                Style disabledBorderStyle = new Style();
                context.PushParent(disabledBorderStyle);
                // Selects the template's Border named BorderElement, so the disabled box shadow
                // replaces whatever shadow that element has otherwise.
                disabledBorderStyle.Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Nesting(null)), typeof(Border)), "BorderElement");
                disabledBorderStyle.Add(DynamicSetter(Border.BoxShadowProperty, "ComboBoxDisabledBoxShadow"));
                context.PopParent();
                disabledStyle.Add(disabledBorderStyle);
                context.PopParent();
                theme.Add(disabledStyle);

                // Balances the PushParent of the theme, so the parent stack is back at its
                // starting depth before the theme is returned.
                context.PopParent();
                return theme;
            }
        }
    }
}

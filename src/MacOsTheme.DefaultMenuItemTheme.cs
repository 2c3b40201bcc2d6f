/*
 * Builds the default MenuItem control theme directly in code. Base setters supply font size, a
 * transparent background, foreground and padding. The template is handed to
 * BuildDefaultMenuItemTemplate through a deferred factory. Nested styles then switch named
 * template parts on pseudo-classes such as :open, :icon, :selected, :pointerover, :disabled,
 * :empty, :separator, :checked, :toggle and :radio. The context is never pushed as a parent here:
 * only the font size is resolved against it immediately. Dynamic resources are stored as
 * unresolved extension objects on the setters.
 */
#pragma warning disable 1591

namespace Daldevel.AvaloniaTheme.MacOS.Internal {
    using Avalonia;
    using Avalonia.Controls;
    using Avalonia.Controls.Primitives;
    using Avalonia.Controls.Shapes;
    using Avalonia.Markup.Xaml.MarkupExtensions;
    using Avalonia.Markup.Xaml.Templates;
    using Avalonia.Markup.Xaml.XamlIl.Runtime;
    using Avalonia.Media;
    using Avalonia.Media.Immutable;
    using Avalonia.Styling;
    using System;
    using System.Collections.Generic;
    
    
    internal partial class MacOsTheme : Avalonia.Styling.Styles {

        private partial class XamlBuilders
        {
            /// <summary>
            /// Registered for typeof(MenuItem) in RegisterControlThemes. The context created here
            /// is passed to each deferred factory below, so the template, separator, check mark and
            /// radio dot builders all receive it.
            /// </summary>
            public static unsafe object BuildDefaultMenuItemTheme(global::System.IServiceProvider serviceProvider)
            {
                CompiledAvaloniaXaml.XamlIlContext.Context<MacOsTheme> context = CreateContext(serviceProvider);

                ControlTheme theme = new ControlTheme { TargetType = typeof(MenuItem) };
                // ControlFontSize is resolved once, here, as a static resource. The font size is
                // therefore fixed when the theme is built, unlike the dynamic resources below,
                // which stay live lookups.
                theme.Add(new Setter(TemplatedControl.FontSizeProperty, new StaticResourceExtension("ControlFontSize").ProvideValue(context)));
                theme.Add(new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(Colors.Transparent)));
                theme.Add(new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("ForegroundHighBrush")));
                theme.Add(new Setter(TemplatedControl.PaddingProperty, new DynamicResourceExtension("MenuItemPadding")));
                // Setting FocusAdorner to null removes the focus rectangle. Keyboard focus is
                // shown instead through the :focus-visible background style further down.
                theme.Add(new Setter(Control.FocusAdornerProperty, null));
                theme.Add(new Setter(TemplatedControl.TemplateProperty, new ControlTemplate
                {
                    Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>((IntPtr)(delegate*<IServiceProvider, object>)&BuildDefaultMenuItemTemplate, context)
                }));

                // While the submenu is open, the chevron path named PART_ChevronPath is filled
                // with ForegroundHighBrush.
                Style openChevron = new Style
                {
                    Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.Nesting(null), ":open")), typeof(Path)), "PART_ChevronPath")
                };
                openChevron.Add(new Setter(Shape.FillProperty, new DynamicResourceExtension("ForegroundHighBrush")));
                theme.Add(openChevron);

                // The icon presenter is shown only for items with the :icon pseudo-class.
                Style iconPresenter = new Style
                {
                    Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.Nesting(null), ":icon")), typeof(ContentControl)), "PART_IconPresenter")
                };
                iconPresenter.Add(new Setter(Visual.IsVisibleProperty, true));
                theme.Add(iconPresenter);

                // The Or selector lets a selected item and a keyboard-focused item share the same
                // LayoutBackgroundMidBrush background on PART_LayoutRoot.
                Style selected = new Style
                {
                    Selector = Selectors.Or(new List<Selector>
                    {
                        Selectors.Class(Selectors.Nesting(null), ":selected"),
                        Selectors.Class(Selectors.Nesting(null), ":focus-visible")
                    })
                };
                Style selectedLayoutRoot = new Style
                {
                    Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Nesting(null)), typeof(Border)), "PART_LayoutRoot")
                };
                selectedLayoutRoot.Add(new Setter(Border.BackgroundProperty, new DynamicResourceExtension("LayoutBackgroundMidBrush")));
                selected.Add(selectedLayoutRoot);
                theme.Add(selected);

                // The hover style is added after the selected style. When both match at the same
                // priority, the later style's PART_LayoutRoot background is the one that applies.
                // The item's foreground and the input gesture text each get their own setter.
                Style pointerOver = new Style
                {
                    Selector = Selectors.Class(Selectors.Nesting(null), ":pointerover")
                };
                Style pointerOverLayoutRoot = new Style
                {
                    Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Nesting(null)), typeof(Border)), "PART_LayoutRoot")
                };
                pointerOverLayoutRoot.Add(new Setter(Border.BackgroundProperty, new DynamicResourceExtension("ControlBackgroundAccentMidBrush")));
                pointerOver.Add(pointerOverLayoutRoot);
                Style pointerOverSelf = new Style
                {
                    Selector = Selectors.Nesting(null)
                };
                pointerOverSelf.Add(new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("ControlForegroundAccentHighBrush")));
                pointerOver.Add(pointerOverSelf);
                Style pointerOverGesture = new Style
                {
                    Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Nesting(null)), typeof(TextBlock)), "PART_InputGestureText")
                };
                pointerOverGesture.Add(new Setter(TextBlock.ForegroundProperty, new DynamicResourceExtension("ControlForegroundAccentHighBrush")));
                pointerOver.Add(pointerOverGesture);
                theme.Add(pointerOver);

                // The disabled style is added after hover, so a disabled item under the pointer
                // still shows ForegroundLowBrush on its text and gesture text.
                Style disabled = new Style
                {
                    Selector = Selectors.Class(Selectors.Nesting(null), ":disabled")
                };
                Style disabledSelf = new Style
                {
                    Selector = Selectors.Nesting(null)
                };
                disabledSelf.Add(new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("ForegroundLowBrush")));
                disabled.Add(disabledSelf);
                Style disabledGesture = new Style
                {
                    Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Nesting(null)), typeof(TextBlock)), "PART_InputGestureText")
                };
                disabledGesture.Add(new Setter(TextBlock.ForegroundProperty, new DynamicResourceExtension("ForegroundLowBrush")));
                disabled.Add(disabledGesture);
                theme.Add(disabled);

                // Items with the :empty pseudo-class hide the chevron.
                Style emptyChevron = new Style
                {
                    Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.Nesting(null), ":empty")), typeof(Path)), "PART_ChevronPath")
                };
                emptyChevron.Add(new Setter(Visual.IsVisibleProperty, false));
                theme.Add(emptyChevron);

                Style separator = new Style
                {
                    Selector = Selectors.Class(Selectors.Nesting(null), ":separator")
                };
                // A separator swaps out the whole template for the one built by
                // BuildSeparatorMenuItemTemplate. It does not just hide parts of the normal
                // template.
                separator.Add(new Setter(TemplatedControl.TemplateProperty, new ControlTemplate
                {
                    Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>((IntPtr)(delegate*<IServiceProvider, object>)&BuildSeparatorMenuItemTemplate, context)
                }));
                theme.Add(separator);

                // This selector has no pseudo-class, so PART_ToggleIconImage is made visible on
                // every menu item whose template contains it.
                Style toggleIconImage = new Style
                {
                    Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Nesting(null)), typeof(Image)), "PART_ToggleIconImage")
                };
                toggleIconImage.Add(new Setter(Visual.IsVisibleProperty, true));
                theme.Add(toggleIconImage);

                // The chained Class calls require both :checked and :toggle. The presenter then
                // becomes visible and its content is a template built by BuildMenuItemCheckMark.
                Style checkedToggle = new Style
                {
                    Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.Class(Selectors.Nesting(null), ":checked"), ":toggle")), typeof(ContentControl)), "PART_ToggleIconPresenter")
                };
                checkedToggle.Add(new Setter(Visual.IsVisibleProperty, true));
                checkedToggle.Add(new Setter(ContentControl.ContentProperty, new Template
                {
                    Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>((IntPtr)(delegate*<IServiceProvider, object>)&BuildMenuItemCheckMark, context)
                }));
                theme.Add(checkedToggle);

                // This works like the check-mark style, but requires :checked together with :radio
                // and fills the presenter from BuildMenuItemRadioDot.
                Style checkedRadio = new Style
                {
                    Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.Class(Selectors.Nesting(null), ":checked"), ":radio")), typeof(ContentControl)), "PART_ToggleIconPresenter")
                };
                checkedRadio.Add(new Setter(Visual.IsVisibleProperty, true));
                checkedRadio.Add(new Setter(ContentControl.ContentProperty, new Template
                {
                    Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>((IntPtr)(delegate*<IServiceProvider, object>)&BuildMenuItemRadioDot, context)
                }));
                theme.Add(checkedRadio);

                // The theme is returned without any parent-stack bookkeeping, because nothing was
                // pushed on the context.
                return theme;
            }
        }
    }
}

#pragma warning restore 1591

/*
 * Builds two Avalonia control themes in code, one for ContextMenu and one for
 * EmbeddableControlRoot. Each builder creates a context from the service provider. It pushes each
 * new theme, setter or template as the current parent while that object's values are resolved,
 * then pops it, so resource lookups run against the right parent chain. Most setter values come
 * from DynamicResourceExtension and so follow later changes to their resource keys; the rest are
 * fixed values or static resources. Template content is not built up front: it is handed over as a
 * deferred factory that later calls the matching template builder with the same context.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Embedding;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Styling;

#pragma warning disable 1591

namespace Daldevel.AvaloniaTheme.MacOS.Internal
{
    internal partial class MacOsTheme : Styles
    {
        private partial class XamlBuilders
        {
            /// <summary>
            /// Returns a ControlTheme for ContextMenu. It has seven resource-backed setters, four
            /// fixed setters and one template setter. The template setter wraps
            /// BuildContextMenuTemplate so the visual tree is created only when a menu applies the
            /// template.
            /// </summary>
            public static object BuildContextMenuTheme(IServiceProvider sp)
            {
                var context = CreateContext(sp);
                ControlTheme theme = new ControlTheme();
                // The theme stays pushed for the whole method and is popped just before returning,
                // so every setter below resolves its resources with the theme as an ancestor.
                context.PushParent(theme);
                theme.TargetType = typeof(ContextMenu);
                {
                    Setter setter = new Setter();
                    // Each resource-backed setter is pushed only while its extension resolves and
                    // is popped before being added to the theme. Adding it while it is still
                    // pushed would leave the context stack unbalanced for the next setter.
                    context.PushParent(setter);
                    setter.Property = TemplatedControl.BackgroundProperty;
                    // The result is what the extension provides for this context rather than a
                    // resolved brush, so a theme or resource switch later changes the menu's
                    // background without rebuilding the theme.
                    setter.Value = new DynamicResourceExtension("MenuFlyoutPresenterBackground").ProvideValue(context);
                    context.PopParent();
                    theme.Add(setter);
                }

                {
                    Setter setter = new Setter();
                    context.PushParent(setter);
                    setter.Property = TemplatedControl.BorderBrushProperty;
                    setter.Value = new DynamicResourceExtension("MenuFlyoutPresenterBorderBrush").ProvideValue(context);
                    context.PopParent();
                    theme.Add(setter);
                }

                {
                    Setter setter = new Setter();
                    context.PushParent(setter);
                    setter.Property = TemplatedControl.BorderThicknessProperty;
                    setter.Value = new DynamicResourceExtension("MenuFlyoutPresenterBorderThickness").ProvideValue(context);
                    context.PopParent();
                    theme.Add(setter);
                }

                {
                    Setter setter = new Setter();
                    context.PushParent(setter);
                    setter.Property = TemplatedControl.PaddingProperty;
                    setter.Value = new DynamicResourceExtension("MenuFlyoutPresenterThemePadding").ProvideValue(context);
                    context.PopParent();
                    theme.Add(setter);
                }

                // Fixed values need no resource lookup, so these setters are built directly and
                // never touch the context stack.
                theme.Add(new Setter(InputElement.FocusableProperty, true));
                // The menu stays focusable but has no focus adorner, so taking focus draws no
                // extra focus visual around it.
                theme.Add(new Setter(Control.FocusAdornerProperty, null));
                {
                    Setter setter = new Setter();
                    context.PushParent(setter);
                    setter.Property = Layoutable.MaxWidthProperty;
                    setter.Value = new DynamicResourceExtension("FlyoutThemeMaxWidth").ProvideValue(context);
                    context.PopParent();
                    theme.Add(setter);
                }

                {
                    Setter setter = new Setter();
                    context.PushParent(setter);
                    setter.Property = Layoutable.MinHeightProperty;
                    setter.Value = new DynamicResourceExtension("MenuFlyoutThemeMinHeight").ProvideValue(context);
                    context.PopParent();
                    theme.Add(setter);
                }

                theme.Add(new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch));
                // The window-manager shadow is turned off; the template instead draws a shadow
                // through the Border's BoxShadow, bound to the PopupShadow resource.
                theme.Add(new Setter(ContextMenu.WindowManagerAddShadowHintProperty, false));
                {
                    Setter setter = new Setter();
                    context.PushParent(setter);
                    setter.Property = TemplatedControl.CornerRadiusProperty;
                    setter.Value = new DynamicResourceExtension("OverlayCornerRadius").ProvideValue(context);
                    context.PopParent();
                    theme.Add(setter);
                }

                {
                    Setter setter = new Setter();
                    context.PushParent(setter);
                    setter.Property = TemplatedControl.TemplateProperty;
                    ControlTemplate template = new ControlTemplate();
                    // Both the setter and the template are pushed while the deferred factory is
                    // created. They are popped in reverse order: the template first, then the
                    // setter.
                    context.PushParent(template);
                    // The template content is built lazily through BuildContextMenuTemplate, once for
                    // each ContextMenu that applies this template, so every menu gets its own Border,
                    // ScrollViewer and ItemsPresenter tree.
                    template.Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(BuildContextMenuTemplate, context);
                    context.PopParent();
                    setter.Value = template;
                    context.PopParent();
                    theme.Add(setter);
                }

                context.PopParent();
                return theme;
            }

            /// <summary>
            /// Builds one ContextMenu visual tree: a Border containing a ScrollViewer containing
            /// the ItemsPresenter. Each control is created, given BeginInit, attached to its parent
            /// and pushed. EndInit and PopParent then run innermost first, so no control finishes
            /// initialisation before its children are set.
            /// </summary>
            public static object BuildContextMenuTemplate(IServiceProvider sp)
            {
                var context = CreateContext(sp);
                Border border = new Border();
                // Marks the Border as the root of the tree this context is building.
                context.IntermediateRoot = border;
                border.BeginInit();
                context.PushParent(border);
                // ProvideTargetProperty is set only while one extension resolves and is cleared
                // right after, so a later lookup never sees a stale target property.
                context.ProvideTargetProperty = Layoutable.MarginProperty;
                // A static resource is resolved once here and stored at Template priority. Dynamic
                // resources below are bound instead, so they can change later.
                var popupMargin = new StaticResourceExtension("PopupMargin").ProvideValue(context);
                context.ProvideTargetProperty = null;
                border.SetValue(Layoutable.MarginProperty, popupMargin, BindingPriority.Template);
                // TemplateBindings forward the ContextMenu's own properties to the Border. For
                // example, the theme sets the menu's Background from
                // MenuFlyoutPresenterBackground, and this binding carries that value onto the
                // Border that is actually drawn.
                AvaloniaObjectExtensions.Bind(border, Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty).ProvideValue());
                AvaloniaObjectExtensions.Bind(border, Border.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty).ProvideValue());
                AvaloniaObjectExtensions.Bind(border, Border.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty).ProvideValue());
                // The Border's padding comes from the MenuFlyoutPadding resource, not from the
                // menu's Padding property.
                context.ProvideTargetProperty = Decorator.PaddingProperty;
                var padding = new DynamicResourceExtension("MenuFlyoutPadding").ProvideValue(context);
                context.ProvideTargetProperty = null;
                AvaloniaObjectExtensions.Bind(border, Decorator.PaddingProperty, padding);
                AvaloniaObjectExtensions.Bind(border, Border.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty).ProvideValue());
                context.ProvideTargetProperty = Border.BoxShadowProperty;
                var boxShadow = new DynamicResourceExtension("PopupShadow").ProvideValue(context);
                context.ProvideTargetProperty = null;
                AvaloniaObjectExtensions.Bind(border, Border.BoxShadowProperty, boxShadow);
                // MaxWidth, MinHeight and HorizontalAlignment, set on the menu by the theme, are
                // applied to the Border, so the popup content is sized by those resources.
                AvaloniaObjectExtensions.Bind(border, Layoutable.MaxWidthProperty, new TemplateBinding(Layoutable.MaxWidthProperty).ProvideValue());
                AvaloniaObjectExtensions.Bind(border, Layoutable.MinHeightProperty, new TemplateBinding(Layoutable.MinHeightProperty).ProvideValue());
                AvaloniaObjectExtensions.Bind(border, Layoutable.HorizontalAlignmentProperty, new TemplateBinding(Layoutable.HorizontalAlignmentProperty).ProvideValue());
                ScrollViewer scrollViewer = new ScrollViewer();
                scrollViewer.BeginInit();
                // The ScrollViewer becomes the Border's child before it is pushed, so its parent
                // is in place while its own resources resolve.
                border.Child = scrollViewer;
                context.PushParent(scrollViewer);
                context.ProvideTargetProperty = StyledElement.ThemeProperty;
                // The ScrollViewer's theme is looked up once under the FluentMenuScrollViewer key
                // and applied at Template priority.
                var scrollViewerTheme = new StaticResourceExtension("FluentMenuScrollViewer").ProvideValue(context);
                context.ProvideTargetProperty = null;
                scrollViewer.SetValue(StyledElement.ThemeProperty, scrollViewerTheme, BindingPriority.Template);
                // Scroll bar visibility follows the attached ScrollViewer properties set on the
                // ContextMenu itself.
                AvaloniaObjectExtensions.Bind(scrollViewer, ScrollViewer.HorizontalScrollBarVisibilityProperty, new TemplateBinding(ScrollViewer.HorizontalScrollBarVisibilityProperty).ProvideValue());
                AvaloniaObjectExtensions.Bind(scrollViewer, ScrollViewer.VerticalScrollBarVisibilityProperty, new TemplateBinding(ScrollViewer.VerticalScrollBarVisibilityProperty).ProvideValue());
                ItemsPresenter itemsPresenter = new ItemsPresenter();
                itemsPresenter.BeginInit();
                scrollViewer.Content = itemsPresenter;
                context.PushParent(itemsPresenter);
                // The presenter is both named and registered in the template's name scope, so the
                // menu can find it by the PART_ItemsPresenter name when the template is applied.
                itemsPresenter.Name = "PART_ItemsPresenter";
                context.AvaloniaNameScope.Register("PART_ItemsPresenter", itemsPresenter);
                AvaloniaObjectExtensions.Bind(itemsPresenter, ItemsPresenter.ItemsPanelProperty, new TemplateBinding(ItemsControl.ItemsPanelProperty).ProvideValue());
                context.ProvideTargetProperty = Layoutable.MarginProperty;
                var scrollerMargin = new DynamicResourceExtension("MenuFlyoutScrollerMargin").ProvideValue(context);
                context.ProvideTargetProperty = null;
                // The margin comes from the MenuFlyoutScrollerMargin resource and is bound, so it
                // tracks changes to that resource.
                AvaloniaObjectExtensions.Bind(itemsPresenter, Layoutable.MarginProperty, scrollerMargin);
                // With Continue, Tab moves through the items and then on past the presenter
                // instead of stopping or cycling inside it.
                itemsPresenter.SetValue(KeyboardNavigation.TabNavigationProperty, KeyboardNavigationMode.Continue, BindingPriority.Template);
                // Making the presenter a shared size scope lets Grids inside separate menu items
                // align columns that share a SharedSizeGroup.
                itemsPresenter.SetValue(Grid.IsSharedSizeScopeProperty, true, BindingPriority.Template);
                // Pops and EndInit calls run in the reverse order of creation: presenter, then
                // ScrollViewer, then Border.
                context.PopParent();
                itemsPresenter.EndInit();
                context.PopParent();
                scrollViewer.EndInit();
                context.PopParent();
                border.EndInit();
                return border;
            }

            /// <summary>
            /// Returns a ControlTheme for EmbeddableControlRoot. Its four resource-backed values
            /// are dynamic and its font family is static, and its template content is deferred to
            /// BuildEmbeddableControlRootTemplateContent.
            /// </summary>
            public static object BuildEmbeddableControlRootTheme(IServiceProvider sp)
            {
                var context = CreateContext(sp);
                ControlTheme theme = new ControlTheme();
                context.PushParent(theme);
                theme.TargetType = typeof(EmbeddableControlRoot);
                {
                    Setter setter = new Setter();
                    context.PushParent(setter);
                    setter.Property = TemplatedControl.BackgroundProperty;
                    setter.Value = new DynamicResourceExtension("SystemRegionBrush").ProvideValue(context);
                    context.PopParent();
                    theme.Add(setter);
                }

                {
                    Setter setter = new Setter();
                    context.PushParent(setter);
                    // The system bar colour takes a brush resource,
                    // SystemControlBackgroundAltHighBrush, through a dynamic lookup.
                    setter.Property = TopLevel.SystemBarColorProperty;
                    setter.Value = new DynamicResourceExtension("SystemControlBackgroundAltHighBrush").ProvideValue(context);
                    context.PopParent();
                    theme.Add(setter);
                }

                {
                    Setter setter = new Setter();
                    context.PushParent(setter);
                    setter.Property = TemplatedControl.ForegroundProperty;
                    setter.Value = new DynamicResourceExtension("ForegroundHighBrush").ProvideValue(context);
                    context.PopParent();
                    theme.Add(setter);
                }

                {
                    Setter setter = new Setter();
                    context.PushParent(setter);
                    setter.Property = TemplatedControl.FontSizeProperty;
                    setter.Value = new DynamicResourceExtension("DefaultFontSize").ProvideValue(context);
                    context.PopParent();
                    theme.Add(setter);
                }

                {
                    Setter setter = new Setter();
                    context.PushParent(setter);
                    setter.Property = TemplatedControl.FontFamilyProperty;
                    // The font family is a static resource, so it is read once when the theme is
                    // built and does not follow later changes to MacOsThemeFontFamily.
                    setter.Value = new StaticResourceExtension("MacOsThemeFontFamily").ProvideValue(context);
                    context.PopParent();
                    theme.Add(setter);
                }

                // The template content is deferred through BuildEmbeddableControlRootTemplateContent
                // and shares this builder's context.
                theme.Add(new Setter(TemplatedControl.TemplateProperty, new ControlTemplate
                {
                    Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(BuildEmbeddableControlRootTemplateContent, context),
                }));
                // Pops the theme pushed at the start. Unlike the ContextMenu version, the template
                // setter above was added without pushing the setter or template onto the context.
                context.PopParent();
                return theme;
            }
        }
    }
}
#pragma warning restore 1591

/*
 * Builds, in code, the Avalonia control themes and templates for a menu bar and its drop-down
 * flyout pop-up. Each builder creates a context from the service provider and pushes each object
 * it is filling as the current parent while resource extensions resolve, then pops it in reverse
 * order. The two theme builders return ControlThemes whose template setters hold deferred
 * factories pointing at BuildMenuTemplate and BuildMenuFlyoutPresenterTemplate, so template
 * content is built per control when the template is applied. Dynamic resources are looked up by
 * key at runtime and follow later changes to that resource.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;

namespace Daldevel.AvaloniaTheme.MacOS.Internal
{
    internal partial class MacOsTheme : Styles
    {
        private partial class XamlBuilders
        {
            /// <summary>
            /// Returns a vertical separator: its height stretches to the available space, and its
            /// width is bound to the resource keyed MenuFlyoutSeparatorThemeHeight.
            /// </summary>
            public static object BuildTopLevelMenuItemSeparatorTemplate(IServiceProvider? serviceProvider)
            {
                var context = CreateContext(serviceProvider);
                var separator = new Separator();
                // Marks the separator as the root being built, so resource lookups made through
                // this context start from it.
                context.IntermediateRoot = separator;
                // Initialization stays open until EndInit below, so the property changes that
                // follow are applied as one batch.
                separator.BeginInit();
                context.PushParent(separator);
                // NaN clears any fixed height, so with the Stretch alignment below the separator
                // spans the full height its container gives it.
                separator.SetValue(Layoutable.HeightProperty, double.NaN, BindingPriority.Template);
                // The dynamic resource extension reads the target property from the context, so it
                // is set just for this call and cleared right after to avoid leaking into later
                // lookups.
                context.ProvideTargetProperty = Layoutable.WidthProperty;
                var widthBinding = new DynamicResourceExtension("MenuFlyoutSeparatorThemeHeight").ProvideValue(context);
                context.ProvideTargetProperty = null;
                separator.Bind(Layoutable.WidthProperty, widthBinding);
                separator.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center, BindingPriority.Template);
                separator.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Stretch, BindingPriority.Template);
                // Leaves 4 units on each side and 1 above and below, so the separator takes its
                // resource width plus 8 across.
                separator.SetValue(Layoutable.MarginProperty, new Thickness(4.0, 1.0, 4.0, 1.0), BindingPriority.Template);
                context.PopParent();
                separator.EndInit();
                return separator;
            }

            /// <summary>
            /// Marked unsafe because the template setter takes the raw function-pointer address of
            /// BuildMenuTemplate.
            /// </summary>
            public static unsafe object BuildMenuTheme(IServiceProvider? serviceProvider)
            {
                var context = CreateContext(serviceProvider);
                var theme = new ControlTheme();
                // The theme stays on the parent stack until the matching pop at the end, so every
                // resource lookup below runs with the theme as an ancestor.
                context.PushParent(theme);
                theme.TargetType = typeof(Menu);
                // The bar background is fully transparent, so the window behind shows through.
                theme.Add(new Setter
                {
                    Property = TemplatedControl.BackgroundProperty,
                    Value = new ImmutableSolidColorBrush(Colors.Transparent)
                });

                var itemContainerThemeSetter = new Setter();
                context.PushParent(itemContainerThemeSetter);
                itemContainerThemeSetter.Property = ItemsControl.ItemContainerThemeProperty;
                // A static resource is resolved once, here at build time, so changing that
                // resource later does not update the menu items already themed.
                itemContainerThemeSetter.Value = new StaticResourceExtension("DaldevelMacOsTopLevelMenuItem").ProvideValue(context);
                context.PopParent();
                theme.Add(itemContainerThemeSetter);

                var paddingSetter = new Setter();
                context.PushParent(paddingSetter);
                paddingSetter.Property = TemplatedControl.PaddingProperty;
                paddingSetter.Value = new DynamicResourceExtension("MenuBarPadding").ProvideValue(context);
                context.PopParent();
                theme.Add(paddingSetter);

                // The template content is a deferred factory that captures this context and calls
                // BuildMenuTemplate each time the template is applied, giving every Menu its own
                // visual tree.
                theme.Add(new Setter
                {
                    Property = TemplatedControl.TemplateProperty,
                    Value = new ControlTemplate
                    {
                        Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>((IntPtr)(delegate*<IServiceProvider, object>)&BuildMenuTemplate, context)
                    }
                });
                context.PopParent();
                return theme;
            }

            /// <summary>
            /// Builds a Border whose background, border, corner radius and padding mirror the
            /// templated Menu through TemplateBinding, with the items presenter as its only child.
            /// </summary>
            public static object BuildMenuTemplate(IServiceProvider? serviceProvider)
            {
                var context = CreateContext(serviceProvider);
                var border = new Border();
                context.IntermediateRoot = border;
                border.BeginInit();
                border.Bind(Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty), BindingPriority.Template);
                border.Bind(Border.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty), BindingPriority.Template);
                border.Bind(Border.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty), BindingPriority.Template);
                border.Bind(Border.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty), BindingPriority.Template);
                border.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.Template);
                border.Bind(Decorator.PaddingProperty, new TemplateBinding(TemplatedControl.PaddingProperty), BindingPriority.Template);

                var itemsPresenter = new ItemsPresenter();
                // The presenter's initialization is opened and closed inside the border's, so it
                // completes before the border's EndInit.
                itemsPresenter.BeginInit();
                border.Child = itemsPresenter;
                itemsPresenter.Name = "PART_ItemsPresenter";
                // Registering in the template's name scope, as well as setting Name, lets lookups
                // by this part name inside the template find the presenter.
                context.AvaloniaNameScope.Register("PART_ItemsPresenter", itemsPresenter);
                itemsPresenter.Bind(ItemsPresenter.ItemsPanelProperty, new TemplateBinding(ItemsControl.ItemsPanelProperty), BindingPriority.Template);
                itemsPresenter.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Stretch, BindingPriority.Template);
                // Continue lets Tab move through the menu items and then on to the next control,
                // instead of cycling inside the menu.
                itemsPresenter.SetValue(KeyboardNavigation.TabNavigationProperty, KeyboardNavigationMode.Continue, BindingPriority.Template);
                itemsPresenter.EndInit();

                border.EndInit();
                return border;
            }

            /// <summary>
            /// Returns the flyout pop-up theme, taking its background, border, padding, size limits
            /// and corner radius from dynamic resources, followed by a deferred template.
            /// </summary>
            public static unsafe object BuildMenuFlyoutPresenterTheme(IServiceProvider? serviceProvider)
            {
                var context = CreateContext(serviceProvider);
                var theme = new ControlTheme();
                context.PushParent(theme);
                theme.TargetType = typeof(MenuFlyoutPresenter);

                // Each setter is pushed as parent only while its value is resolved, then popped
                // before it is added to the theme; the same pattern repeats for every
                // resource-backed setter below.
                var backgroundSetter = new Setter();
                context.PushParent(backgroundSetter);
                backgroundSetter.Property = TemplatedControl.BackgroundProperty;
                backgroundSetter.Value = new DynamicResourceExtension("MenuFlyoutPresenterBackground").ProvideValue(context);
                context.PopParent();
                theme.Add(backgroundSetter);

                var borderBrushSetter = new Setter();
                context.PushParent(borderBrushSetter);
                borderBrushSetter.Property = TemplatedControl.BorderBrushProperty;
                borderBrushSetter.Value = new DynamicResourceExtension("MenuFlyoutPresenterBorderBrush").ProvideValue(context);
                context.PopParent();
                theme.Add(borderBrushSetter);

                var borderThicknessSetter = new Setter();
                context.PushParent(borderThicknessSetter);
                borderThicknessSetter.Property = TemplatedControl.BorderThicknessProperty;
                borderThicknessSetter.Value = new DynamicResourceExtension("MenuFlyoutPresenterBorderThickness").ProvideValue(context);
                context.PopParent();
                theme.Add(borderThicknessSetter);

                var paddingSetter = new Setter();
                context.PushParent(paddingSetter);
                paddingSetter.Property = TemplatedControl.PaddingProperty;
                paddingSetter.Value = new DynamicResourceExtension("MenuFlyoutPresenterThemePadding").ProvideValue(context);
                context.PopParent();
                theme.Add(paddingSetter);

                var maxWidthSetter = new Setter();
                context.PushParent(maxWidthSetter);
                maxWidthSetter.Property = Layoutable.MaxWidthProperty;
                // Caps the pop-up's width at the FlyoutThemeMaxWidth resource, while MinHeight
                // below keeps a near-empty menu from collapsing.
                maxWidthSetter.Value = new DynamicResourceExtension("FlyoutThemeMaxWidth").ProvideValue(context);
                context.PopParent();
                theme.Add(maxWidthSetter);

                var minHeightSetter = new Setter();
                context.PushParent(minHeightSetter);
                minHeightSetter.Property = Layoutable.MinHeightProperty;
                minHeightSetter.Value = new DynamicResourceExtension("MenuFlyoutThemeMinHeight").ProvideValue(context);
                context.PopParent();
                theme.Add(minHeightSetter);

                // Auto is the ScrollViewer mode that shows a bar only when content overflows the
                // visible area.
                theme.Add(new Setter
                {
                    Property = ScrollViewer.HorizontalScrollBarVisibilityProperty,
                    Value = ScrollBarVisibility.Auto
                });
                theme.Add(new Setter
                {
                    Property = ScrollViewer.VerticalScrollBarVisibilityProperty,
                    Value = ScrollBarVisibility.Auto
                });

                var cornerRadiusSetter = new Setter();
                context.PushParent(cornerRadiusSetter);
                cornerRadiusSetter.Property = TemplatedControl.CornerRadiusProperty;
                // The corner radius shares the LayoutCornerRadius key, so a change to it reshapes
                // these pop-ups along with anything else bound to that key.
                cornerRadiusSetter.Value = new DynamicResourceExtension("LayoutCornerRadius").ProvideValue(context);
                context.PopParent();
                theme.Add(cornerRadiusSetter);

                var templateSetter = new Setter();
                context.PushParent(templateSetter);
                templateSetter.Property = TemplatedControl.TemplateProperty;
                var controlTemplate = new ControlTemplate();
                context.PushParent(controlTemplate);
                // BuildMenuFlyoutPresenterTemplate supplies the pop-up template; the template object
                // is pushed as parent first so the deferred factory captures it in its context.
                controlTemplate.Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>((IntPtr)(delegate*<IServiceProvider, object>)&BuildMenuFlyoutPresenterTemplate, context);
                context.PopParent();
                templateSetter.Value = controlTemplate;
                // Pops the template setter; the pop that follows removes the theme, leaving the
                // parent stack as it was when this method started.
                context.PopParent();
                theme.Add(templateSetter);

                context.PopParent();
                return theme;
            }
        }
    }
}

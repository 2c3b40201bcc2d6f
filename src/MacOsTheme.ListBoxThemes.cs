/*
 * Builds the object trees for a list box control template and a list box item control theme
 * directly in code. Each builder creates a context from the service provider and pushes every
 * object onto the context's parent stack while its bindings, setters or resource extensions are
 * provided, then pops it, so pushes and pops must stay paired and nested. Helpers bind template
 * parts to the templated parent, wrap dynamic resources in setters and styles, and pick scroll bar
 * visibility through a toggled binding.
 */
using System;
using System.ComponentModel;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Styling;
using Daldevel.AvaloniaControls.MarkupExtensions;
using Daldevel.AvaloniaTheme.MacOS.Converters;
using XamlContext = CompiledAvaloniaXaml.XamlIlContext.Context<Daldevel.AvaloniaTheme.MacOS.Internal.MacOsTheme>;

namespace Daldevel.AvaloniaTheme.MacOS.Internal
{
    internal partial class MacOsTheme : Styles
    {
        private partial class XamlBuilders
        {
            /// <summary>
            /// Returns a Border holding a ScrollViewer holding an ItemsPresenter, with each part
            /// registered by name in the context's name scope so it can be found by name when the
            /// template is applied.
            /// </summary>
            public static object BuildListBoxTemplate(IServiceProvider serviceProvider)
            {
                XamlContext context = CreateContext(serviceProvider);
                var border = new Border();
                // Set before any child is built, so services that ask the context for the root
                // during provision already see the border.
                context.IntermediateRoot = border;
                ((ISupportInitialize)border).BeginInit();
                // Paired with the last PopParent below; the border stays the current parent while
                // the scroll viewer and its extensions are provided.
                context.PushParent(border);
                border.Name = "border";
                context.AvaloniaNameScope.Register("border", border);
                // These five bindings make the border follow the list box's own clipping,
                // background, border brush, thickness and corner radius.
                BindToTemplatedParent(border, Visual.ClipToBoundsProperty, Visual.ClipToBoundsProperty);
                BindToTemplatedParent(border, Border.BackgroundProperty, TemplatedControl.BackgroundProperty);
                BindToTemplatedParent(border, Border.BorderBrushProperty, TemplatedControl.BorderBrushProperty);
                BindToTemplatedParent(border, Border.BorderThicknessProperty, TemplatedControl.BorderThicknessProperty);
                BindToTemplatedParent(border, Border.CornerRadiusProperty, TemplatedControl.CornerRadiusProperty);

                var scrollViewer = new ScrollViewer();
                ((ISupportInitialize)scrollViewer).BeginInit();
                border.Child = scrollViewer;
                context.PushParent(scrollViewer);
                scrollViewer.Name = "PART_ScrollViewer";
                context.AvaloniaNameScope.Register("PART_ScrollViewer", scrollViewer);
                BindToTemplatedParent(scrollViewer, ScrollViewer.VerticalSnapPointsTypeProperty, ScrollViewer.VerticalSnapPointsTypeProperty);
                BindToTemplatedParent(scrollViewer, ScrollViewer.HorizontalSnapPointsTypeProperty, ScrollViewer.HorizontalSnapPointsTypeProperty);
                BindToTemplatedParent(scrollViewer, ScrollViewer.IsScrollChainingEnabledProperty, ScrollViewer.IsScrollChainingEnabledProperty);
                BindToTemplatedParent(scrollViewer, ScrollViewer.IsScrollInertiaEnabledProperty, ScrollViewer.IsScrollInertiaEnabledProperty);
                BindToTemplatedParent(scrollViewer, ScrollViewer.IsDeferredScrollingEnabledProperty, ScrollViewer.IsDeferredScrollingEnabledProperty);
                BindToTemplatedParent(scrollViewer, ScrollViewer.AllowAutoHideProperty, ScrollViewer.AllowAutoHideProperty);
                BindToTemplatedParent(scrollViewer, ScrollViewer.BringIntoViewOnFocusChangeProperty, ScrollViewer.BringIntoViewOnFocusChangeProperty);
                // The two calls pass their keys in swapped order: the horizontal bar gets "Auto"
                // as the first choice and "Disabled" as the second, the vertical bar the reverse,
                // so the scroll axis flips with the converter result.
                SetScrollBarVisibility(context, scrollViewer, ScrollViewer.HorizontalScrollBarVisibilityProperty, "ScrollBarVisibilityAuto", "ScrollBarVisibilityDisabled");
                SetScrollBarVisibility(context, scrollViewer, ScrollViewer.VerticalScrollBarVisibilityProperty, "ScrollBarVisibilityDisabled", "ScrollBarVisibilityAuto");

                var itemsPresenter = new ItemsPresenter();
                ((ISupportInitialize)itemsPresenter).BeginInit();
                // The presenter is never pushed as a parent, since none of its values are provided
                // through the context.
                scrollViewer.Content = itemsPresenter;
                itemsPresenter.Name = "PART_ItemsPresenter";
                context.AvaloniaNameScope.Register("PART_ItemsPresenter", itemsPresenter);
                BindToTemplatedParent(itemsPresenter, ItemsPresenter.ItemsPanelProperty, ItemsControl.ItemsPanelProperty);
                // The list box's Padding becomes the presenter's Margin, so the padding lies
                // inside the scrolled content rather than around the scroll viewer.
                BindToTemplatedParent(itemsPresenter, Layoutable.MarginProperty, TemplatedControl.PaddingProperty);
                ((ISupportInitialize)itemsPresenter).EndInit();

                // Pops run in reverse push order, and each EndInit follows its children's EndInit,
                // inner before outer.
                context.PopParent();
                ((ISupportInitialize)scrollViewer).EndInit();
                context.PopParent();
                ((ISupportInitialize)border).EndInit();
                return border;
            }

            /// <summary>
            /// Returns a ControlTheme for ListBoxItem whose padding and margin reuse the combo box
            /// item resources. It is unsafe only because it takes the address of the item template
            /// builder.
            /// </summary>
            public static unsafe object BuildListBoxItemTheme(IServiceProvider serviceProvider)
            {
                XamlContext context = CreateContext(serviceProvider);
                var theme = new ControlTheme();
                context.PushParent(theme);
                theme.TargetType = typeof(ListBoxItem);
                // Every value comes from a dynamic resource, so it updates when the resource
                // changes instead of being fixed when the theme is built.
                theme.Add(CreateResourceSetter(context, TemplatedControl.PaddingProperty, "ComboBoxItemPadding"));
                theme.Add(CreateResourceSetter(context, Layoutable.MarginProperty, "ComboBoxItemMargin"));
                theme.Add(CreateResourceSetter(context, TemplatedControl.CornerRadiusProperty, "ControlCornerRadius"));
                theme.Add(CreateResourceSetter(context, TemplatedControl.FontSizeProperty, "ControlFontSize"));
                theme.Add(CreateResourceSetter(context, TemplatedControl.ForegroundProperty, "ForegroundHighBrush"));

                var templateSetter = new Setter();
                context.PushParent(templateSetter);
                // The setter and the template are each pushed while being filled, then popped in
                // reverse order before the setter joins the theme.
                templateSetter.Property = TemplatedControl.TemplateProperty;
                var template = new ControlTemplate();
                context.PushParent(template);
                // The template content is created lazily through a function pointer to BuildListBoxItemTemplate,
                // once for each templated item rather than once when the theme is built.
                template.Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>(
                    (nint)(delegate*<IServiceProvider, object>)&BuildListBoxItemTemplate, context);
                context.PopParent();
                templateSetter.Value = template;
                context.PopParent();
                theme.Add(templateSetter);

                // A selected item's CheckMark path inside the template is filled with the high
                // foreground brush.
                theme.Add(CreateResourceStyle(context,
                    x => x.Nesting().Class(":selected").Template().OfType<Path>().Name("CheckMark"),
                    Shape.FillProperty, "ForegroundHighBrush"));

                // Child styles start with Nesting, so each one applies only while the item also
                // matches :pointerover.
                var pointerOver = new Style(x => x.Nesting().Class(":pointerover"));
                context.PushParent(pointerOver);
                pointerOver.Add(CreateResourceStyle(context,
                    x => x.Nesting().Template().OfType<Border>().Name("RootPanel"),
                    Border.BackgroundProperty, "ControlBackgroundAccentRaisedBrush"));
                pointerOver.Add(CreateResourceStyle(context,
                    x => x.Nesting().Class(":selected").Template().OfType<Path>().Name("CheckMark"),
                    Shape.FillProperty, "ControlForegroundAccentHighBrush"));
                pointerOver.Add(CreateResourceStyle(context,
                    x => x.Nesting().Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                    ContentPresenter.ForegroundProperty, "ControlForegroundAccentHighBrush"));
                context.PopParent();
                theme.Add(pointerOver);

                // Disabled items dim the content presenter's foreground to the low brush.
                theme.Add(CreateResourceStyle(context,
                    x => x.Nesting().Class(":disabled").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"),
                    ContentPresenter.ForegroundProperty, "ForegroundLowBrush"));

                context.PopParent();
                return theme;
            }

            /// <summary>
            /// Creates a TemplateBinding to the source property of the templated parent and binds
            /// the target property to it, with no anchor.
            /// </summary>
            private static void BindToTemplatedParent(AvaloniaObject target, AvaloniaProperty property, AvaloniaProperty source)
            {
                target.Bind(property, new TemplateBinding(source).ProvideValue(), null);
            }

            /// <summary>
            /// Combines a multi-column test with two dynamic resources: whenMultiColumnKey is
            /// passed to the toggler as its first choice, otherwiseKey as its second.
            /// </summary>
            private static void SetScrollBarVisibility(XamlContext context, ScrollViewer scrollViewer, AvaloniaProperty property,
                string whenMultiColumnKey, string otherwiseKey)
            {
                // "$parent[ListBox]" resolves to the nearest ListBox ancestor, and the converter
                // turns it into the multi-column test.
                var isMultiColumnBinding = new ReflectionBindingExtension("$parent[ListBox]")
                {
                    Converter = MacOSConverters.IsVerticalMultiColumnListBoxConverter
                };
                // The target property is set so the extensions provided next can see which
                // property they serve; it is cleared afterwards so later provisions on this
                // context do not see a stale target.
                context.ProvideTargetProperty = property;
                Binding isMultiColumn = isMultiColumnBinding.ProvideValue(context);
                IBinding whenMultiColumn = new DynamicResourceExtension(whenMultiColumnKey).ProvideValue(context);
                IBinding otherwise = new DynamicResourceExtension(otherwiseKey).ProvideValue(context);
                object value = new BindingTogglerExtension(isMultiColumn, whenMultiColumn, otherwise).ProvideValue(context);
                context.ProvideTargetProperty = null;

                // The toggler may return a binding or a plain value; a binding is attached,
                // anything else is set at Template priority like other template-set values.
                if (value is IBinding binding)
                {
                    scrollViewer.Bind(property, binding, null);
                }
                else
                {
                    scrollViewer.SetValue(property, value, BindingPriority.Template);
                }
            }

            /// <summary>
            /// Pushes the setter while its dynamic resource is provided, so the extension sees the
            /// setter as its parent, and pops it before returning.
            /// </summary>
            private static Setter CreateResourceSetter(XamlContext context, AvaloniaProperty property, string resourceKey)
            {
                var setter = new Setter();
                context.PushParent(setter);
                setter.Property = property;
                setter.Value = new DynamicResourceExtension(resourceKey).ProvideValue(context);
                context.PopParent();
                return setter;
            }

            /// <summary>
            /// Wraps a single resource setter in a style with the given selector, pushing the style
            /// as parent while the setter is built.
            /// </summary>
            private static Style CreateResourceStyle(XamlContext context, Func<Selector?, Selector> selector,
                AvaloniaProperty property, string resourceKey)
            {
                var style = new Style(selector);
                context.PushParent(style);
                style.Add(CreateResourceSetter(context, property, resourceKey));
                context.PopParent();
                return style;
            }
        }
    }
}

/*
 * Builds, in code, a few visual pieces of a macOS-style theme: the template for a multi-select
 * combo box's "select all" row and the control themes for a scroll bar's thumb and page buttons.
 * The "select all" builder returns a Border holding a CheckBox whose checked state is two-way
 * bound to the item's IsSelected. Each theme builder returns a ControlTheme whose Template setter
 * points to the matching template builder below it. The templates are produced through a deferred
 * factory that receives the same service provider.
 */
using System;
using System.ComponentModel;
using Avalonia;
using Avalonia.Animation;
using Avalonia.Controls;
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
using Daldevel.AvaloniaControls.Controls;
namespace Daldevel.AvaloniaTheme.MacOS.Internal
{
    internal partial class MacOsTheme : global::Avalonia.Styling.Styles
    {
        private partial class XamlBuilders
        {
            public static object BuildMultiComboBoxSelectAllItemTemplate(global::System.IServiceProvider p)
            {
                // The provider and its name scope may both be absent; in that case the Border is
                // still built, just not registered under its name.
                var nameScope = p?.GetService(typeof(INameScope)) as INameScope;
                // Every element sits between BeginInit and EndInit so its property changes are
                // batched until setup ends; the child's EndInit runs before its parent's.
                Border temp = new Border();
                ((ISupportInitialize)temp).BeginInit();
                temp.Name = "RootPanel";
                // Registering "RootPanel" lets other template code look up this Border by name
                // within the templated item.
                nameScope?.Register("RootPanel", temp);
                AvaloniaObjectExtensions.Bind(temp, Border.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty), null);
                AvaloniaObjectExtensions.Bind(temp, Decorator.PaddingProperty, new TemplateBinding(TemplatedControl.PaddingProperty), null);
                // Set at Template priority, so a local value or a style applied to the Border can
                // still replace this fixed brush.
                temp.SetValue(Border.BackgroundProperty, new ImmutableSolidColorBrush(16777215u), BindingPriority.Template);
                var temp1 = new CheckBox();
                ((ISupportInitialize)temp1).BeginInit();
                temp.Child = temp1;
                AvaloniaObjectExtensions.Bind(temp1, ContentControl.ContentProperty, new TemplateBinding(ContentControl.ContentProperty), null);
                AvaloniaObjectExtensions.Bind(temp1, ContentControl.ContentTemplateProperty, new TemplateBinding(ContentControl.ContentTemplateProperty), null);
                // TwoWay means clicking the checkbox writes its new state back to the item's
                // IsSelected, and any change to IsSelected updates the box.
                AvaloniaObjectExtensions.Bind(temp1, ToggleButton.IsCheckedProperty, new TemplateBinding(MultiComboBoxSelectAllItem.IsSelectedProperty) { Mode = BindingMode.TwoWay }, null);
                temp1.SetValue(Layoutable.MarginProperty, new Thickness(4, 0, 6, 0), BindingPriority.Template);
                temp1.SetValue(TemplatedControl.PaddingProperty, new Thickness(0, 0, 0, 0), BindingPriority.Template);
                // With IsThreeState the box can show and cycle through an indeterminate state as
                // well as checked and unchecked.
                temp1.SetValue(ToggleButton.IsThreeStateProperty, true, BindingPriority.Template);
                temp1.SetValue(InputElement.IsTabStopProperty, false, BindingPriority.Template);
                // The checkbox never takes keyboard focus or a tab stop of its own.
                temp1.SetValue(InputElement.FocusableProperty, false, BindingPriority.Template);
                temp1.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.Template);
                temp1.SetValue(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.Template);
                ((ISupportInitialize)temp1).EndInit();
                ((ISupportInitialize)temp).EndInit();
                return temp;
            }

            public static object BuildScrollBarThumbTheme(global::System.IServiceProvider p)
            {
                var theme = new ControlTheme
                {
                    TargetType = typeof(Thumb)
                };
                theme.Add(new Setter
                {
                    Property = TemplatedControl.BackgroundProperty,
                    Value = new DynamicResourceExtension("ScrollBarThumbBrush")
                });
                // The ControlTemplate does not build its content here; the factory calls
                // BuildScrollBarThumbTemplate when the template is applied.
                theme.Add(new Setter
                {
                    Property = TemplatedControl.TemplateProperty,
                    Value = new ControlTemplate { Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(BuildScrollBarThumbTemplate, p) }
                });
                theme.Add(new Setter
                {
                    Property = Animatable.TransitionsProperty,
                    Value = new Transitions
                    {
                        new CornerRadiusTransition
                        {
                            // 1,000,000 ticks at 100 ns per tick is 0.1 seconds, the same length
                            // as the render-transform transition below, so radius and scale
                            // changes animate together.
                            Property = TemplatedControl.CornerRadiusProperty,
                            Duration = TimeSpan.FromTicks(1000000)
                        },
                        new TransformOperationsTransition
                        {
                            Property = Visual.RenderTransformProperty,
                            Duration = TimeSpan.FromTicks(1000000)
                        }
                    }
                });
                // The selector reads "^:disabled /template/ Border": while the Thumb is disabled,
                // the Border inside its template gets the disabled thumb brush.
                theme.Add(new Style
                {
                    Selector = Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.Nesting(null), ":disabled")), typeof(Border)),
                    Setters =
                    {
                        new Setter
                        {
                            Property = Border.BackgroundProperty,
                            Value = new DynamicResourceExtension("ScrollBarDisabledThumbBrush")
                        }
                    }
                });
                return theme;
            }

            public static object BuildScrollBarThumbTemplate(global::System.IServiceProvider p)
            {
                Border border = new Border();
                ((ISupportInitialize)border).BeginInit();
                AvaloniaObjectExtensions.Bind(border, Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty), null);
                // The radius comes from the ControlCornerRadius resource, not from the Thumb's own
                // CornerRadius, and is re-read if that resource changes.
                AvaloniaObjectExtensions.Bind(border, Border.CornerRadiusProperty, new DynamicResourceExtension("ControlCornerRadius"), null);
                ((ISupportInitialize)border).EndInit();
                return border;
            }

            public static object BuildScrollBarPageButtonTheme(global::System.IServiceProvider p)
            {
                // Unlike the thumb theme, this one passes the target type through the constructor;
                // the result is the same.
                var theme = new ControlTheme(typeof(RepeatButton));
                theme.Add(new Setter
                {
                    Property = TemplatedControl.BackgroundProperty,
                    Value = new ImmutableSolidColorBrush(16777215u)
                });
                theme.Add(new Setter
                {
                    Property = Layoutable.VerticalAlignmentProperty,
                    Value = VerticalAlignment.Stretch
                });
                theme.Add(new Setter
                {
                    Property = Layoutable.HorizontalAlignmentProperty,
                    Value = HorizontalAlignment.Stretch
                });
                // Opacity 0 keeps the page buttons invisible, while the stretch setters above
                // still make them fill the track space on either side of the thumb.
                theme.Add(new Setter
                {
                    Property = Visual.OpacityProperty,
                    Value = 0d
                });
                theme.Add(new Setter
                {
                    Property = TemplatedControl.TemplateProperty,
                    Value = new ControlTemplate { Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(BuildScrollBarPageButtonTemplate, p) }
                });
                return theme;
            }

            public static object BuildScrollBarPageButtonTemplate(global::System.IServiceProvider p)
            {
                Border border = new Border();
                ((ISupportInitialize)border).BeginInit();
                // The Border follows the RepeatButton's Background, so restyling the button's
                // background reaches the drawn surface.
                AvaloniaObjectExtensions.Bind(border, Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty), null);
                ((ISupportInitialize)border).EndInit();
                return border;
            }
        }
    }
}

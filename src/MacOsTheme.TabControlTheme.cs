/*
 * Builds the TabControl theme as one object-initializer tree, choosing the template from
 * TabStripPlacement. Base setters give 10-pixel padding and a fixed background brush. A Top style
 * swaps in the framed template and styles the items presenter, its WrapPanel and the
 * selected-content host. A style matching Left or Right swaps in the vertical-strip template and
 * turns the WrapPanel vertical. Bottom matches neither style, so this theme supplies no template
 * for that placement.
 */
using System;
using System.Collections.Generic;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media.Immutable;
using Avalonia.Styling;

namespace Daldevel.AvaloniaTheme.MacOS.Internal
{
    internal partial class MacOsTheme : Avalonia.Styling.Styles
    {
        private partial class XamlBuilders
        {
            /// <summary>
            /// No context is created here. The incoming service provider goes straight to both
            /// deferred template factories, and all resources stay unresolved dynamic resource
            /// extensions.
            /// </summary>
            public static unsafe object BuildTabControlTheme(global::System.IServiceProvider serviceProvider)
            {
                var theme = new global::Avalonia.Styling.ControlTheme() {
                    TargetType = typeof(global::Avalonia.Controls.TabControl),
                    Setters = {
                        new global::Avalonia.Styling.Setter() {
                            // This base padding is overridden in the Top style, so it applies as
                            // is only when Left, Right or Bottom is chosen.
                            Property = global::Avalonia.Controls.Primitives.TemplatedControl.PaddingProperty,
                            Value = new global::Avalonia.Thickness(10, 10, 10, 10)
                        },
                        new global::Avalonia.Styling.Setter() {
                            // The background is a fixed brush rather than a resource lookup, so it
                            // does not follow theme-variant changes.
                            Property = global::Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty,
                            Value = new global::Avalonia.Media.Immutable.ImmutableSolidColorBrush(16777215u)
                        }
                    },
                    Children = {
                        new global::Avalonia.Styling.Style() {
                            // Matches only while TabStripPlacement equals Dock.Top, and stops
                            // applying as soon as the property changes.
                            Selector = global::Avalonia.Styling.Selectors.PropertyEquals(global::Avalonia.Styling.Selectors.Nesting(null), global::Avalonia.Controls.TabControl.TabStripPlacementProperty, global::Avalonia.Controls.Dock.Top),
                            Setters = {
                                new global::Avalonia.Styling.Setter() {
                                    Property = global::Avalonia.Controls.Primitives.TemplatedControl.BorderBrushProperty,
                                    Value = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("LayoutBorderMidBrush")
                                },
                                new global::Avalonia.Styling.Setter() {
                                    // With Top placement the frame has a fixed 0.6-pixel border on
                                    // all sides, unlike the resource-driven thickness used for
                                    // Left and Right.
                                    Property = global::Avalonia.Controls.Primitives.TemplatedControl.BorderThicknessProperty,
                                    Value = new global::Avalonia.Thickness(0.6, 0.6, 0.6, 0.6)
                                },
                                new global::Avalonia.Styling.Setter() {
                                    Property = global::Avalonia.Controls.Primitives.TemplatedControl.CornerRadiusProperty,
                                    Value = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("LayoutCornerRadius")
                                },
                                new global::Avalonia.Styling.Setter() {
                                    Property = global::Avalonia.Visual.ClipToBoundsProperty,
                                    Value = false
                                },
                                new global::Avalonia.Styling.Setter() {
                                    // Compared with the base padding, only the top value changes,
                                    // from 10 to -10. Left, right and bottom stay at 10.
                                    Property = global::Avalonia.Controls.Primitives.TemplatedControl.PaddingProperty,
                                    Value = new global::Avalonia.Thickness(10, -10, 10, 10)
                                },
                                new global::Avalonia.Styling.Setter() {
                                    Property = global::Avalonia.Controls.Primitives.TemplatedControl.TemplateProperty,
                                    Value = new global::Avalonia.Markup.Xaml.Templates.ControlTemplate() {
                                        // The framed template is built per TabControl instance by
                                        // BuildFramedTabControlTemplate through the deferred
                                        // factory.
                                        Content = global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<global::Avalonia.Controls.Control>((nint)(delegate*<global::System.IServiceProvider, object>)&BuildFramedTabControlTemplate, serviceProvider)
                                    }
                                }
                            },
                            Children = {
                                new global::Avalonia.Styling.Style() {
                                    // Clears any margin on the items presenter named
                                    // PART_ItemsPresenter inside the framed template.
                                    Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Nesting(null)), typeof(global::Avalonia.Controls.Presenters.ItemsPresenter)), "PART_ItemsPresenter"),
                                    Setters = {
                                        new global::Avalonia.Styling.Setter() {
                                            Property = global::Avalonia.Layout.Layoutable.MarginProperty,
                                            Value = new global::Avalonia.Thickness(0, 0, 0, 0)
                                        }
                                    }
                                },
                                new global::Avalonia.Styling.Style() {
                                    // Child selects only a WrapPanel that is a direct child of
                                    // PART_ItemsPresenter, the panel that arranges the tab
                                    // headers, and resets its margin to zero.
                                    Selector = global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Child(global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Nesting(null)), typeof(global::Avalonia.Controls.Presenters.ItemsPresenter)), "PART_ItemsPresenter")), typeof(global::Avalonia.Controls.WrapPanel)),
                                    Setters = {
                                        new global::Avalonia.Styling.Setter() {
                                            Property = global::Avalonia.Layout.Layoutable.MarginProperty,
                                            Value = new global::Avalonia.Thickness(0, 0, 0, 0)
                                        }
                                    }
                                },
                                new global::Avalonia.Styling.Style() {
                                    // The selected tab's content sits 20 pixels inside the host on
                                    // every side, on LayoutBackgroundLowBrush. Stretch makes the
                                    // host fill the height the template gives it.
                                    Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Nesting(null)), typeof(global::Avalonia.Controls.Presenters.ContentPresenter)), "PART_SelectedContentHost"),
                                    Setters = {
                                        new global::Avalonia.Styling.Setter() {
                                            Property = global::Avalonia.Controls.Presenters.ContentPresenter.PaddingProperty,
                                            Value = new global::Avalonia.Thickness(20, 20, 20, 20)
                                        },
                                        new global::Avalonia.Styling.Setter() {
                                            Property = global::Avalonia.Controls.Presenters.ContentPresenter.BackgroundProperty,
                                            Value = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("LayoutBackgroundLowBrush")
                                        },
                                        new global::Avalonia.Styling.Setter() {
                                            Property = global::Avalonia.Layout.Layoutable.VerticalAlignmentProperty,
                                            Value = global::Avalonia.Layout.VerticalAlignment.Stretch
                                        }
                                    }
                                }
                            }
                        },
                        new global::Avalonia.Styling.Style() {
                            // The Or selector lets Left and Right share one set of setters and the
                            // same vertical-strip template.
                            Selector = global::Avalonia.Styling.Selectors.Or(new global::System.Collections.Generic.List<global::Avalonia.Styling.Selector>() { global::Avalonia.Styling.Selectors.PropertyEquals(global::Avalonia.Styling.Selectors.Nesting(null), global::Avalonia.Controls.TabControl.TabStripPlacementProperty, global::Avalonia.Controls.Dock.Left), global::Avalonia.Styling.Selectors.PropertyEquals(global::Avalonia.Styling.Selectors.Nesting(null), global::Avalonia.Controls.TabControl.TabStripPlacementProperty, global::Avalonia.Controls.Dock.Right) }),
                            Setters = {
                                new global::Avalonia.Styling.Setter() {
                                    Property = global::Avalonia.Controls.Primitives.TemplatedControl.BorderBrushProperty,
                                    Value = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("LayoutBorderMidBrush")
                                },
                                new global::Avalonia.Styling.Setter() {
                                    // For side strips the border thickness comes from the
                                    // ControlBorderThickness resource, and the corners are square.
                                    Property = global::Avalonia.Controls.Primitives.TemplatedControl.BorderThicknessProperty,
                                    Value = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("ControlBorderThickness")
                                },
                                new global::Avalonia.Styling.Setter() {
                                    Property = global::Avalonia.Controls.Primitives.TemplatedControl.CornerRadiusProperty,
                                    Value = new global::Avalonia.CornerRadius(0, 0, 0, 0)
                                },
                                new global::Avalonia.Styling.Setter() {
                                    Property = global::Avalonia.Controls.Primitives.TemplatedControl.TemplateProperty,
                                    Value = new global::Avalonia.Markup.Xaml.Templates.ControlTemplate() {
                                        // BuildVerticalStripTabControlTemplate supplies the
                                        // side-strip template, built lazily per instance like the
                                        // framed one.
                                        Content = global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<global::Avalonia.Controls.Control>((nint)(delegate*<global::System.IServiceProvider, object>)&BuildVerticalStripTabControlTemplate, serviceProvider)
                                    }
                                }
                            },
                            Children = {
                                new global::Avalonia.Styling.Style() {
                                    // The same direct-child WrapPanel under PART_ItemsPresenter is
                                    // switched to vertical, so tab headers stack downwards along
                                    // the side.
                                    Selector = global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Child(global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Nesting(null)), typeof(global::Avalonia.Controls.Presenters.ItemsPresenter)), "PART_ItemsPresenter")), typeof(global::Avalonia.Controls.WrapPanel)),
                                    Setters = {
                                        new global::Avalonia.Styling.Setter() {
                                            Property = global::Avalonia.Controls.WrapPanel.OrientationProperty,
                                            Value = global::Avalonia.Layout.Orientation.Vertical
                                        }
                                    }
                                }
                            }
                        }
                    }
                };
                // The finished theme is returned as object, which fits the service-provider
                // builder delegate that Register accepts.
                return theme;
            }
        }
    }
}

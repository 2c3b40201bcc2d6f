/*
 * Builds two Avalonia control themes in code, one for RepeatButton and one for ButtonSpinner, and
 * returns each as a plain object. Each theme builder creates a context from the service provider
 * and sets default property values. It then installs a ControlTemplate whose content comes from a
 * separate static builder, passed as a function pointer together with that context. Nested styles
 * reach into the built template by type and name to restyle single parts: the RepeatButton's
 * presenter while pressed, the Path glyphs inside disabled spinner buttons, and the spinner
 * panel's dock side under :left. Every brush is a dynamic resource, so it follows resource changes
 * at runtime.
 */
namespace Daldevel.AvaloniaTheme.MacOS.Internal {
    internal partial class MacOsTheme
        : global::Avalonia.Styling.Styles
    {
        private partial class XamlBuilders
        {
            /// <summary>
            /// Returns a ControlTheme for RepeatButton with a minimum size of 14 by 10, a template
            /// of one ContentPresenter, and a nested style that swaps the presenter background
            /// during a press.
            /// </summary>
            public static unsafe object BuildRepeatButtonTheme(global::System.IServiceProvider serviceProvider)
            {
                // One context serves both the deferred template factory and the DynamicResource
                // lookup in the pressed style below.
                var xamlIlContext = CreateContext(serviceProvider);
                var theme = new global::Avalonia.Styling.ControlTheme() {
                    TargetType = typeof(global::Avalonia.Controls.RepeatButton),
                    Setters = {new global::Avalonia.Styling.Setter {
                        // These are style setters, so a MinWidth or MinHeight set directly on a
                        // RepeatButton still takes precedence over the 14 and 10 defaults.
                        Property = global::Avalonia.Layout.Layoutable.MinWidthProperty,
                        Value = 14d
                    }, new global::Avalonia.Styling.Setter {
                        Property = global::Avalonia.Layout.Layoutable.MinHeightProperty,
                        Value = 10d
                    }, new global::Avalonia.Styling.Setter {
                        // The template setter gives the RepeatButton its visual tree; without it
                        // the control would have no presenter for the pressed style to target.
                        Property = global::Avalonia.Controls.Primitives.TemplatedControl.TemplateProperty,
                        Value = new global::Avalonia.Markup.Xaml.Templates.ControlTemplate {
                            // The template content is built on demand by BuildRepeatButtonTemplateContent
                            // each time the template is applied, so every RepeatButton gets its own
                            // presenter.
                            Content = global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<global::Avalonia.Controls.Control>(
                                (nint)(delegate*<global::System.IServiceProvider, object>)&BuildRepeatButtonTemplateContent,
                                xamlIlContext)
                        }
                    }},
                    Children = {new global::Avalonia.Styling.Style {
                        // While the button has :pressed, this setter on the named presenter
                        // outranks the presenter's template binding to Background, so the pressed
                        // brush shows only during a press and the button's own Background returns
                        // on release. The selector matches only a ContentPresenter named
                        // PART_ContentPresenter inside the template, so it depends on the name
                        // registered in BuildRepeatButtonTemplateContent.
                        Selector = global::Avalonia.Styling.Selectors.Name(
                            global::Avalonia.Styling.Selectors.OfType(
                                global::Avalonia.Styling.Selectors.Template(
                                    global::Avalonia.Styling.Selectors.Class(
                                        global::Avalonia.Styling.Selectors.Nesting(null),
                                        ":pressed"
                                    )
                                ),
                                typeof(global::Avalonia.Controls.Presenters.ContentPresenter)
                            ),
                            "PART_ContentPresenter"
                        ),
                        Setters = {new global::Avalonia.Styling.Setter {
                            // The pressed brush is looked up by key through a dynamic resource
                            // rather than fixed at build time, so swapping the resource later
                            // changes the pressed colour of existing buttons.
                            Property = global::Avalonia.Controls.Presenters.ContentPresenter.BackgroundProperty,
                            Value = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("ButtonSpinnerButtonPressedBrush").ProvideValue(xamlIlContext)
                        }}
                    }}
                };
                // The theme is returned as object because the caller receives it through a general
                // builder signature, not a typed one.
                return theme;
            }

            /// <summary>
            /// Builds the root of the RepeatButton template, a single ContentPresenter that mirrors
            /// the templated button's visual properties through template bindings and fixes its own
            /// padding and alignment.
            /// </summary>
            public static object BuildRepeatButtonTemplateContent(global::System.IServiceProvider serviceProvider)
            {
                // A fresh context is made from the provider the deferred factory passes in, and
                // its name scope is where the presenter's name is registered below.
                var xamlIlContext = CreateContext(serviceProvider);
                var child = new global::Avalonia.Controls.Presenters.ContentPresenter();
                ((global::System.ComponentModel.ISupportInitialize)child).BeginInit();
                // This name must stay identical to the one in the :pressed selector of BuildRepeatButtonTheme.
                // If it is renamed, pressing the button no longer changes its colour.
                child.Name = "PART_ContentPresenter";
                // Registering the presenter in the template's name scope lets code that looks up
                // template parts by name find it; setting Name alone does not add it to that
                // scope.
                xamlIlContext.AvaloniaNameScope.Register("PART_ContentPresenter", child);
                // Each template binding copies a property from the RepeatButton to the presenter.
                // For example, Background="Red" on a button reaches the presenter through the
                // Background binding below, except while :pressed, when the theme's style setter
                // outranks it.
                global::Avalonia.AvaloniaObjectExtensions.Bind(child, global::Avalonia.Controls.Presenters.ContentPresenter.ForegroundProperty, new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.ForegroundProperty).ProvideValue());
                global::Avalonia.AvaloniaObjectExtensions.Bind(child, global::Avalonia.Controls.Presenters.ContentPresenter.BackgroundProperty, new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty).ProvideValue());
                global::Avalonia.AvaloniaObjectExtensions.Bind(child, global::Avalonia.Controls.Presenters.ContentPresenter.BorderBrushProperty, new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.BorderBrushProperty).ProvideValue());
                global::Avalonia.AvaloniaObjectExtensions.Bind(child, global::Avalonia.Controls.Presenters.ContentPresenter.BorderThicknessProperty, new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.BorderThicknessProperty).ProvideValue());
                global::Avalonia.AvaloniaObjectExtensions.Bind(child, global::Avalonia.Controls.Presenters.ContentPresenter.CornerRadiusProperty, new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.CornerRadiusProperty).ProvideValue());
                // Content and ContentTemplate are forwarded so that whatever the RepeatButton
                // holds, such as an arrow Path, is drawn by this presenter.
                global::Avalonia.AvaloniaObjectExtensions.Bind(child, global::Avalonia.Controls.Presenters.ContentPresenter.ContentProperty, new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.ContentControl.ContentProperty).ProvideValue());
                global::Avalonia.AvaloniaObjectExtensions.Bind(child, global::Avalonia.Controls.Presenters.ContentPresenter.ContentTemplateProperty, new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.ContentControl.ContentTemplateProperty).ProvideValue());
                // Padding and the two content alignments are set as fixed values at Template
                // priority rather than bound. As a result, Padding or content alignment set on the
                // RepeatButton itself does not reach the presenter.
                child.SetValue(global::Avalonia.Controls.Presenters.ContentPresenter.PaddingProperty, new global::Avalonia.Thickness(0, 0, 0, 0), global::Avalonia.Data.BindingPriority.Template);
                child.SetValue(global::Avalonia.Controls.Presenters.ContentPresenter.HorizontalContentAlignmentProperty, global::Avalonia.Layout.HorizontalAlignment.Center, global::Avalonia.Data.BindingPriority.Template);
                // With horizontal and vertical content alignment both centred, a small glyph sits
                // in the middle of a button at least 14 wide and 10 high.
                child.SetValue(global::Avalonia.Controls.Presenters.ContentPresenter.VerticalContentAlignmentProperty, global::Avalonia.Layout.VerticalAlignment.Center, global::Avalonia.Data.BindingPriority.Template);
                ((global::System.ComponentModel.ISupportInitialize)child).EndInit();
                // The presenter is returned as the template's single root control.
                return child;
            }

            /// <summary>
            /// Returns a ControlTheme for ButtonSpinner with default foreground, zero padding,
            /// centred content, focusability and a template. It adds three nested styles: two that
            /// recolour arrow glyphs in disabled buttons and one that moves the spinner panel to
            /// the left.
            /// </summary>
            public static unsafe object BuildButtonSpinnerTheme(global::System.IServiceProvider serviceProvider)
            {
                // This context is shared by the template factory and all three DynamicResource
                // lookups in this theme.
                var xamlIlContext = CreateContext(serviceProvider);
                var theme = new global::Avalonia.Styling.ControlTheme() {
                    TargetType = typeof(global::Avalonia.Controls.ButtonSpinner),
                    Setters = {new global::Avalonia.Styling.Setter {
                        // Foreground comes from the ForegroundColor resource by dynamic lookup, so
                        // it tracks changes to that resource.
                        Property = global::Avalonia.Controls.Primitives.TemplatedControl.ForegroundProperty,
                        Value = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("ForegroundColor").ProvideValue(xamlIlContext)
                    }, new global::Avalonia.Styling.Setter {
                        // Zero padding and centred content alignment are only defaults at style
                        // priority; values set on a particular spinner override them.
                        Property = global::Avalonia.Controls.Primitives.TemplatedControl.PaddingProperty,
                        Value = new global::Avalonia.Thickness(0, 0, 0, 0)
                    }, new global::Avalonia.Styling.Setter {
                        Property = global::Avalonia.Controls.ContentControl.HorizontalContentAlignmentProperty,
                        Value = global::Avalonia.Layout.HorizontalAlignment.Center
                    }, new global::Avalonia.Styling.Setter {
                        Property = global::Avalonia.Controls.ContentControl.VerticalContentAlignmentProperty,
                        Value = global::Avalonia.Layout.VerticalAlignment.Center
                    }, new global::Avalonia.Styling.Setter {
                        // Focusable is set to true so the spinner itself can receive keyboard
                        // focus.
                        Property = global::Avalonia.Input.InputElement.FocusableProperty,
                        Value = true
                    }, new global::Avalonia.Styling.Setter {
                        Property = global::Avalonia.Controls.Primitives.TemplatedControl.TemplateProperty,
                        Value = new global::Avalonia.Markup.Xaml.Templates.ControlTemplate {
                            // The spinner template is likewise built on demand by
                            // BuildButtonSpinnerTemplateContent for each ButtonSpinner.
                            Content = global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<global::Avalonia.Controls.Control>(
                                (nint)(delegate*<global::System.IServiceProvider, object>)&BuildButtonSpinnerTemplateContent,
                                xamlIlContext)
                        }
                    }},
                    Children = {new global::Avalonia.Styling.Style {
                        // The selector reads from the inside out: inside this spinner's template,
                        // a StackPanel named PART_SpinnerPanel, then a descendant RepeatButton
                        // named PART_IncreaseButton that has :disabled, then any Path below that
                        // button. The match depends on those part names and types existing in the
                        // spinner template.
                        Selector = global::Avalonia.Styling.Selectors.OfType(
                            global::Avalonia.Styling.Selectors.Descendant(
                                global::Avalonia.Styling.Selectors.Class(
                                    global::Avalonia.Styling.Selectors.Name(
                                        global::Avalonia.Styling.Selectors.OfType(
                                            global::Avalonia.Styling.Selectors.Descendant(
                                                global::Avalonia.Styling.Selectors.Name(
                                                    global::Avalonia.Styling.Selectors.OfType(
                                                        global::Avalonia.Styling.Selectors.Template(
                                                            global::Avalonia.Styling.Selectors.Nesting(null)
                                                        ),
                                                        typeof(global::Avalonia.Controls.StackPanel)
                                                    ),
                                                    "PART_SpinnerPanel"
                                                )
                                            ),
                                            typeof(global::Avalonia.Controls.RepeatButton)
                                        ),
                                        "PART_IncreaseButton"
                                    ),
                                    ":disabled"
                                )
                            ),
                            typeof(global::Avalonia.Controls.Shapes.Path)
                        ),
                        Setters = {new global::Avalonia.Styling.Setter {
                            // While the increase button is disabled, its Path glyph is filled with
                            // ControlBorderHighColor; once the button is enabled again, the setter
                            // stops applying and the Path's own fill returns.
                            Property = global::Avalonia.Controls.Shapes.Shape.FillProperty,
                            Value = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("ControlBorderHighColor").ProvideValue(xamlIlContext)
                        }}
                    }, new global::Avalonia.Styling.Style {
                        // This mirrors the previous style for PART_DecreaseButton, so each arrow
                        // is recoloured on its own. For example, at the lower limit only the
                        // decrease glyph changes while the increase glyph keeps its normal fill.
                        Selector = global::Avalonia.Styling.Selectors.OfType(
                            global::Avalonia.Styling.Selectors.Descendant(
                                global::Avalonia.Styling.Selectors.Class(
                                    global::Avalonia.Styling.Selectors.Name(
                                        global::Avalonia.Styling.Selectors.OfType(
                                            global::Avalonia.Styling.Selectors.Descendant(
                                                global::Avalonia.Styling.Selectors.Name(
                                                    global::Avalonia.Styling.Selectors.OfType(
                                                        global::Avalonia.Styling.Selectors.Template(
                                                            global::Avalonia.Styling.Selectors.Nesting(null)
                                                        ),
                                                        typeof(global::Avalonia.Controls.StackPanel)
                                                    ),
                                                    "PART_SpinnerPanel"
                                                )
                                            ),
                                            typeof(global::Avalonia.Controls.RepeatButton)
                                        ),
                                        "PART_DecreaseButton"
                                    ),
                                    ":disabled"
                                )
                            ),
                            typeof(global::Avalonia.Controls.Shapes.Path)
                        ),
                        Setters = {new global::Avalonia.Styling.Setter {
                            // Uses the same ControlBorderHighColor resource as the increase glyph,
                            // so both disabled arrows look the same.
                            Property = global::Avalonia.Controls.Shapes.Shape.FillProperty,
                            Value = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("ControlBorderHighColor").ProvideValue(xamlIlContext)
                        }}
                    }, new global::Avalonia.Styling.Style{
                        // The parent style matches the spinner itself when it carries the :left
                        // pseudo-class. Its child's Nesting(null) refers back to that match, so
                        // the inner selector applies only to spinners in that state.
                        Selector = global::Avalonia.Styling.Selectors.Class(
                            global::Avalonia.Styling.Selectors.Nesting(null),
                            ":left"
                        ),
                        Children = {new global::Avalonia.Styling.Style {
                            // Within a :left spinner's template, this selects the StackPanel named
                            // PART_SpinnerPanel that holds the buttons.
                            Selector = global::Avalonia.Styling.Selectors.Name(
                                global::Avalonia.Styling.Selectors.OfType(
                                    global::Avalonia.Styling.Selectors.Template(
                                        global::Avalonia.Styling.Selectors.Nesting(null)
                                    ),
                                    typeof(global::Avalonia.Controls.StackPanel)
                                ),
                                "PART_SpinnerPanel"
                            ),
                            Setters = {new global::Avalonia.Styling.Setter {
                                // Dock is an attached property that takes effect only when the
                                // panel's parent is a DockPanel; there it moves the button panel
                                // from its template position to the left edge.
                                Property = global::Avalonia.Controls.DockPanel.DockProperty,
                                Value = global::Avalonia.Controls.Dock.Left
                            }}
                        }}
                    }}
                };
                // The finished spinner theme is returned as object, in the same way as the
                // RepeatButton theme.
                return theme;
            }
        }
    }
}

/*
 * Builds the macOS theme's pieces for multi-select combo box items: a template for each item and a
 * control theme for the select-all item. The item template wraps a CheckBox in a named Border. The
 * Border takes the owner's padding and corner radius, and the check box shows the item's content
 * and stays in sync with its IsSelected value. The select-all theme sets base layout, font and
 * colour values from dynamic resources and installs a template from a shared builder. It then adds
 * nested styles for the selected, pointer-over, focused and disabled states. Those styles find the
 * check mark, root border and content presenter by name, so the installed template must contain
 * parts with exactly those names.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;
using Daldevel.AvaloniaControls.Controls;

namespace Daldevel.AvaloniaTheme.MacOS.Internal;

internal partial class MacOsTheme : Styles
{
    /// <summary>
    /// Runs once per templated item, with the name scope of that template instance, and returns the
    /// root Border as the visual tree.
    /// </summary>
    private static Control BuildMultiComboBoxItemTemplate(TemplatedControl owner, INameScope scope)
    {
        var rootPanel = new Border { Name = "RootPanel" };
        // Registering the name lets styles that use Template().Name("RootPanel") find this Border
        // in the item's template.
        rootPanel.RegisterInNameScope(scope);
        rootPanel.Bind(Border.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty), BindingPriority.Template);
        rootPanel.Bind(Decorator.PaddingProperty, new TemplateBinding(TemplatedControl.PaddingProperty), BindingPriority.Template);
        // Sets a concrete brush rather than leaving the background null, so the whole padded area
        // of the border is drawn and receives pointer input.
        rootPanel.SetValue(Border.BackgroundProperty, new ImmutableSolidColorBrush(16777215u), BindingPriority.Template);

        var checkBox = new CheckBox();
        rootPanel.Child = checkBox;
        checkBox.Bind(ContentControl.ContentProperty, new TemplateBinding(ContentControl.ContentProperty), BindingPriority.Template);
        checkBox.Bind(ContentControl.ContentTemplateProperty, new TemplateBinding(ContentControl.ContentTemplateProperty), BindingPriority.Template);
        // TwoWay links the two values in both directions: clicking the box writes to the item's
        // IsSelected, and a selection change made elsewhere updates the tick. A one-way binding
        // would let a click change the box without changing the selection.
        checkBox.Bind(ToggleButton.IsCheckedProperty, new TemplateBinding(MultiComboBoxItem.IsSelectedProperty)
        {
            Mode = BindingMode.TwoWay
        }, BindingPriority.Template);
        checkBox.SetValue(Layoutable.MarginProperty, new Thickness(4.0, 0.0, 6.0, 0.0), BindingPriority.Template);
        // Neither a tab stop nor focusable, so keyboard focus and tab order stay on the item
        // itself instead of moving to the inner check box.
        checkBox.SetValue(InputElement.IsTabStopProperty, false, BindingPriority.Template);
        checkBox.SetValue(InputElement.FocusableProperty, false, BindingPriority.Template);
        // Stretching the box and its content makes the clickable label fill the width of the row
        // instead of shrinking to the text.
        checkBox.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.Template);
        checkBox.SetValue(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.Template);

        return rootPanel;
    }

    /// <summary>
    /// Applies to every MultiComboBoxSelectAllItem that uses this theme. Its template comes from
    /// the shared builder, and all state changes are made by the nested styles rather than by code.
    /// </summary>
    private static ControlTheme BuildMultiComboBoxSelectAllItemTheme(IServiceProvider serviceProvider)
    {
        // The null focus adorner removes the default focus rectangle, because the focus style
        // below shows focus through the background instead. Margin, corner radius, font size and
        // foreground are dynamic resources, so they update when the active resources change.
        return new ControlTheme(typeof(MultiComboBoxSelectAllItem))
        {
            Setters =
            {
                new Setter(Control.FocusAdornerProperty, null),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(0.0, 0.0, 0.0, 0.0)),
                new Setter(Layoutable.MarginProperty, new DynamicResourceExtension("ComboBoxItemMargin")),
                new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch),
                new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Left),
                new Setter(TemplatedControl.CornerRadiusProperty, new DynamicResourceExtension("ControlCornerRadius")),
                new Setter(TemplatedControl.FontSizeProperty, new DynamicResourceExtension("ControlFontSize")),
                new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("ForegroundHighBrush")),
                new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate((_, scope) => BuildTemplate(XamlBuilders.BuildMultiComboBoxSelectAllItemTemplate, scope)))
            },
            Children =
            {
                new Style(x => x.Nesting().Class(":selected").Template().OfType<Path>().Name("CheckMark"))
                {
                    // A selected item draws its check mark with the normal foreground brush; the
                    // hover and focus blocks below replace this brush with an accent colour.
                    Setters =
                    {
                        new Setter(Shape.FillProperty, new DynamicResourceExtension("ForegroundHighBrush"))
                    }
                },
                new Style(x => x.Nesting().Class(":pointerover"))
                {
                    Children =
                    {
                        new Style(x => x.Nesting().Template().OfType<Border>().Name("RootPanel"))
                        {
                            // Only this Border changes its background on hover; the control's own
                            // Background is not set anywhere in this theme.
                            Setters =
                            {
                                new Setter(Border.BackgroundProperty, new DynamicResourceExtension("ControlBackgroundAccentRaisedBrush"))
                            }
                        },
                        new Style(x => x.Nesting().Class(":selected").Template().OfType<Path>().Name("CheckMark"))
                        {
                            Setters =
                            {
                                new Setter(Shape.FillProperty, new DynamicResourceExtension("ControlForegroundAccentHighBrush"))
                            }
                        },
                        new Style(x => x.Nesting().Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
                        {
                            Setters =
                            {
                                new Setter(ContentPresenter.ForegroundProperty, new DynamicResourceExtension("ControlForegroundAccentHighBrush"))
                            }
                        }
                    }
                },
                new Style(x => Selectors.Or(
                    x.Nesting().Class(":focus"),
                    x.Nesting().PropertyEquals(InputElement.IsFocusedProperty, true)))
                {
                    // The Or selector matches the :focus pseudo-class or an IsFocused value of
                    // true. It repeats the pointer-over block's three setters, so changing the
                    // colours in only one block makes hover and focus look different.
                    Children =
                    {
                        new Style(x => x.Nesting().Template().OfType<Border>().Name("RootPanel"))
                        {
                            // Uses the same raised accent brush as hover, so a focused row and a
                            // hovered row look the same.
                            Setters =
                            {
                                new Setter(Border.BackgroundProperty, new DynamicResourceExtension("ControlBackgroundAccentRaisedBrush"))
                            }
                        },
                        new Style(x => x.Nesting().Class(":selected").Template().OfType<Path>().Name("CheckMark"))
                        {
                            Setters =
                            {
                                new Setter(Shape.FillProperty, new DynamicResourceExtension("ControlForegroundAccentHighBrush"))
                            }
                        },
                        new Style(x => x.Nesting().Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
                        {
                            Setters =
                            {
                                new Setter(ContentPresenter.ForegroundProperty, new DynamicResourceExtension("ControlForegroundAccentHighBrush"))
                            }
                        }
                    }
                },
                new Style(x => x.Nesting().Class(":disabled").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
                {
                    Setters =
                    {
                        new Setter(ContentPresenter.ForegroundProperty, new DynamicResourceExtension("ForegroundLowBrush"))
                    }
                }
            }
        };
    }
}

/*
 * Builds the visual tree of a ComboBox control template in code rather than markup, for the
 * macOS-styled theme. A root panel holds a bordered grid with the placeholder text, the
 * selected-item presenter and a drop-down toggle. The same panel also holds a focus border and a
 * popup that hosts the item list in a scroll viewer. Named parts are registered in the template's
 * name scope so styles and the ComboBox can find them. The toggle and the popup are both bound
 * two-way to IsDropDownOpen, so either one drives the other through the ComboBox. Local helpers
 * resolve static resources once, dynamic resources live, and bindings.
 */
#pragma warning disable 1591

namespace Daldevel.AvaloniaTheme.MacOS.Internal {
    using System;
    using Avalonia;
    using Avalonia.Media;
    using Avalonia.Media.Imaging;
    using Avalonia.Platform;
    using Avalonia.Styling;
    using Avalonia.Controls;
    using Avalonia.Controls.Presenters;
    using Avalonia.Controls.Primitives;
    using Avalonia.Controls.Primitives.PopupPositioning;
    using Avalonia.Data;
    using Avalonia.Input;
    using Avalonia.Layout;
    using Avalonia.Markup.Xaml.MarkupExtensions;
    using Avalonia.Data.Converters;
    using Avalonia.Controls.Templates;
    using System.Reflection.Metadata;
    using Avalonia.Data.Core.Plugins;
    using Daldevel.AvaloniaControls.Converters;
    
    
    internal partial class MacOsTheme : global::Avalonia.Styling.Styles {
        
        private partial class XamlBuilders {
            
            /// <summary>
            /// Returns the root panel of one template instance; serviceProvider supplies the name
            /// scope and is reused by every static resource lookup below, and when it has no
            /// INameScope the elements are still built but no names are registered.
            /// </summary>
            public static object BuildComboBoxTemplate(IServiceProvider serviceProvider) {
                var nameScope = serviceProvider.GetService(typeof(INameScope)) as INameScope;

                var root = new Panel { Name = "ReservedSpaceForFocus" };
                nameScope?.Register("ReservedSpaceForFocus", root);
                // Clipping is turned off so children that extend past the panel's bounds are not
                // cut off; the panel's own margin comes from a resource looked up once.
                root.SetValue(Visual.ClipToBoundsProperty, false, BindingPriority.Template);
                ApplyStaticResource(root, Layoutable.MarginProperty, "InputControlsSpaceForFocusBorder");

                var border = new Border { Name = "BorderElement" };
                root.Children.Add(border);
                nameScope?.Register("BorderElement", border);
                // Background and corner radius follow the ComboBox's own properties, while
                // thickness, brush and shadow track theme resources and update when those
                // resources change.
                ApplyBinding(border, Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty));
                ApplyDynamicResource(border, Border.BorderThicknessProperty, "ControlBorderThickness");
                ApplyDynamicResource(border, Border.BorderBrushProperty, "ControlBorderRaisedBrush");
                ApplyDynamicResource(border, Border.BoxShadowProperty, "ControlBorderBoxShadow");
                ApplyBinding(border, Border.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty));

                var grid = new Grid();
                border.Child = grid;
                // Column 0 takes all remaining width for the text; column 1 sizes to the toggle,
                // which is 16 wide plus 2 + 2 margin, so 20.
                grid.ColumnDefinitions = new ColumnDefinitions {
                    new ColumnDefinition(new GridLength(1, GridUnitType.Star)),
                    new ColumnDefinition(GridLength.Auto),
                };

                // The placeholder and the selection box share column 0 and overlap; the selection
                // box is added later and so is drawn above it.
                var placeholder = new TextBlock { Name = "PlaceholderTextBlock" };
                grid.Children.Add(placeholder);
                nameScope?.Register("PlaceholderTextBlock", placeholder);
                placeholder.SetValue(Grid.ColumnProperty, 0, BindingPriority.Template);
                ApplyBinding(placeholder, Layoutable.MarginProperty, new TemplateBinding(TemplatedControl.PaddingProperty));
                ApplyBinding(placeholder, TextBlock.ForegroundProperty, new TemplateBinding(ComboBox.PlaceholderForegroundProperty));
                ApplyBinding(placeholder, Layoutable.HorizontalAlignmentProperty, new TemplateBinding(ComboBox.HorizontalContentAlignmentProperty));
                ApplyBinding(placeholder, Layoutable.VerticalAlignmentProperty, new TemplateBinding(ComboBox.VerticalContentAlignmentProperty));
                // The IsNull converter makes the placeholder visible only while SelectionBoxItem
                // is null, that is, while nothing is selected.
                ApplyBinding(placeholder, Visual.IsVisibleProperty, new TemplateBinding(ComboBox.SelectionBoxItemProperty) { Converter = ObjectConverters.IsNull });
                ApplyBinding(placeholder, TextBlock.TextProperty, new TemplateBinding(ComboBox.PlaceholderTextProperty));

                // Shows the current selection using its item template; unlike the other parts it
                // gets no name, so styles cannot address it by name.
                var selectionBox = new ContentControl();
                grid.Children.Add(selectionBox);
                selectionBox.SetValue(Grid.ColumnProperty, 0, BindingPriority.Template);
                ApplyBinding(selectionBox, Layoutable.MarginProperty, new TemplateBinding(TemplatedControl.PaddingProperty));
                ApplyBinding(selectionBox, TemplatedControl.ForegroundProperty, new TemplateBinding(TemplatedControl.ForegroundProperty));
                ApplyBinding(selectionBox, ContentControl.HorizontalContentAlignmentProperty, new TemplateBinding(ComboBox.HorizontalContentAlignmentProperty));
                ApplyBinding(selectionBox, ContentControl.VerticalContentAlignmentProperty, new TemplateBinding(ComboBox.VerticalContentAlignmentProperty));
                ApplyBinding(selectionBox, ContentControl.ContentProperty, new TemplateBinding(ComboBox.SelectionBoxItemProperty));
                ApplyBinding(selectionBox, ContentControl.ContentTemplateProperty, new TemplateBinding(ComboBox.SelectionBoxItemTemplateProperty));

                var toggle = new ToggleButton { Name = "Toggle" };
                grid.Children.Add(toggle);
                nameScope?.Register("Toggle", toggle);
                toggle.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);
                ApplyStaticResource(toggle, StyledElement.ThemeProperty, "PopUpToggleButton");
                toggle.SetValue(Layoutable.WidthProperty, 16d, BindingPriority.Template);
                toggle.SetValue(Layoutable.HeightProperty, 16d, BindingPriority.Template);
                toggle.SetValue(Layoutable.MarginProperty, new Thickness(2, 2, 2, 2), BindingPriority.Template);
                // Press mode opens the list on mouse down rather than release, and making the
                // toggle unfocusable keeps keyboard focus on the ComboBox itself.
                toggle.SetValue(Button.ClickModeProperty, ClickMode.Press, BindingPriority.Template);
                toggle.SetValue(InputElement.FocusableProperty, false, BindingPriority.Template);
                // Two-way binding lets a click on the toggle set IsDropDownOpen, which the popup's
                // own two-way binding then follows; a light-dismiss close of the popup flows back
                // the same way and unchecks the toggle.
                ApplyBinding(toggle, ToggleButton.IsCheckedProperty, new TemplateBinding(ComboBox.IsDropDownOpenProperty) { Mode = BindingMode.TwoWay });

                var focusBorder = new Border { Name = "FocusBorderElement" };
                root.Children.Add(focusBorder);
                nameScope?.Register("FocusBorderElement", focusBorder);
                ApplyStaticResource(focusBorder, Layoutable.MarginProperty, "FocusBorderMargin");
                ApplyStaticResource(focusBorder, Border.BorderThicknessProperty, "FocusBorderThickness");
                // This radius is fixed at 7 on every corner and does not follow the ComboBox's
                // CornerRadius.
                focusBorder.SetValue(Border.CornerRadiusProperty, new CornerRadius(7, 7, 7, 7), BindingPriority.Template);

                // PART_Popup is the name the Avalonia ComboBox looks up in its template to find
                // its drop-down.
                var popup = new Popup { Name = "PART_Popup" };
                root.Children.Add(popup);
                nameScope?.Register("PART_Popup", popup);
                ApplyBinding(popup, Layoutable.MaxHeightProperty, new TemplateBinding(ComboBox.MaxDropDownHeightProperty));
                popup.SetValue(Popup.IsLightDismissEnabledProperty, true, BindingPriority.Template);
                ApplyBinding(popup, Popup.IsOpenProperty, new TemplateBinding(ComboBox.IsDropDownOpenProperty) { Mode = BindingMode.TwoWay });
                // A TemplateBinding with no property binds to the templated ComboBox itself, so
                // the popup is placed relative to the control.
                ApplyBinding(popup, Popup.PlacementTargetProperty, new TemplateBinding());
                popup.SetValue(Popup.InheritsTransformProperty, true, BindingPriority.Template);
                popup.SetValue(Popup.PlacementProperty, PlacementMode.AnchorAndGravity, BindingPriority.Template);
                popup.SetValue(Popup.PlacementAnchorProperty, PopupAnchor.Bottom, BindingPriority.Template);
                popup.SetValue(Popup.PlacementGravityProperty, PopupGravity.Bottom, BindingPriority.Template);
                // Bottom anchor with bottom gravity opens the popup below the control, shifted 13
                // units to the left; the vertical offset is set by the binding further down.
                popup.SetValue(Popup.HorizontalOffsetProperty, -13d, BindingPriority.Template);

                // Recomputed whenever the ComboBox's Bounds.Width changes; the side-margin value
                // is resolved once at build time, and how the two are combined is left to the
                // converter.
                var minWidthBinding = new MultiBinding {
                    Converter = DalvimexMultiConverters.TotalWidthConverter,
                    Bindings = {
                        new Binding("Bounds.Width") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent) },
                        new Binding { Source = LookupStaticResource("PopupSideMarginWidth") },
                    },
                };
                ApplyBinding(popup, Layoutable.MinWidthProperty, minWidthBinding);

                // Recomputed whenever SelectedIndex or MaxDropDownHeight changes; the item height,
                // first-item distance and trim height are read once when the template is built.
                var verticalOffsetBinding = new MultiBinding {
                    Converter = DalvimexMultiConverters.SelectedIndexToPopupOffsetConverter,
                    Bindings = {
                        new Binding("SelectedIndex") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent) },
                        new Binding { Source = LookupStaticResource("ComboBoxItemHeight") },
                        new Binding { Source = LookupStaticResource("InitialFirstItemDistance") },
                        new Binding("MaxDropDownHeight") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent) },
                        new Binding { Source = LookupStaticResource("PopupTrimHeight") },
                    },
                };
                ApplyBinding(popup, Popup.VerticalOffsetProperty, verticalOffsetBinding);

                // All popup chrome comes from dynamic resources, so it follows theme switches
                // while the popup exists.
                var popupBorder = new Border();
                popup.Child = popupBorder;
                ApplyDynamicResource(popupBorder, Border.BackgroundProperty, "PopupBackgroundBrush");
                ApplyDynamicResource(popupBorder, Border.BorderBrushProperty, "MenuFlyoutPresenterBorderBrush");
                ApplyDynamicResource(popupBorder, Border.BorderThicknessProperty, "MenuFlyoutPresenterBorderThickness");
                ApplyDynamicResource(popupBorder, Border.CornerRadiusProperty, "LayoutCornerRadius");
                ApplyDynamicResource(popupBorder, Layoutable.MarginProperty, "PopupMargin");
                ApplyDynamicResource(popupBorder, Decorator.PaddingProperty, "PopupPadding");
                ApplyDynamicResource(popupBorder, Border.BoxShadowProperty, "PopupShadow");

                var scrollViewer = new ScrollViewer();
                popupBorder.Child = scrollViewer;
                // The class is a style hook that lets theme styles target this scroll viewer.
                scrollViewer.Classes.Add("MacOS_TransparentTrack");
                // These TemplateBindings read ScrollViewer's attached properties from the
                // ComboBox, so values set on the ComboBox pass through to the scroll viewer.
                ApplyBinding(scrollViewer, ScrollViewer.HorizontalScrollBarVisibilityProperty, new TemplateBinding(ScrollViewer.HorizontalScrollBarVisibilityProperty));
                ApplyBinding(scrollViewer, ScrollViewer.VerticalScrollBarVisibilityProperty, new TemplateBinding(ScrollViewer.VerticalScrollBarVisibilityProperty));
                ApplyBinding(scrollViewer, ScrollViewer.IsDeferredScrollingEnabledProperty, new TemplateBinding(ScrollViewer.IsDeferredScrollingEnabledProperty));

                // PART_ItemsPresenter is where the ComboBox's item containers are generated, laid
                // out in the panel taken from its ItemsPanel.
                var itemsPresenter = new ItemsPresenter { Name = "PART_ItemsPresenter" };
                scrollViewer.Content = itemsPresenter;
                nameScope?.Register("PART_ItemsPresenter", itemsPresenter);
                ApplyBinding(itemsPresenter, ItemsPresenter.ItemsPanelProperty, new TemplateBinding(ItemsControl.ItemsPanelProperty));

                return root;

                // Uses the same service provider the template was built with, so the value is
                // fixed at build time and later resource changes are not seen.
                object LookupStaticResource(string key) {
                    return new StaticResourceExtension(key).ProvideValue(serviceProvider);
                }

                // Some resources may hold a binding instead of a plain value, so those are bound
                // rather than set. Plain values are set at Template priority, so a local value on
                // the element still wins over them.
                void ApplyStaticResource(AvaloniaObject target, AvaloniaProperty property, string key) {
                    var value = LookupStaticResource(key);
                    if (value is IBinding binding)
                        ApplyBinding(target, property, binding);
                    else
                        target.SetValue(property, value, BindingPriority.Template);
                }

                // Binds to the element's resource observable, so the property follows the resource
                // when it is replaced. The function is static because it needs nothing from the
                // enclosing method.
                static void ApplyDynamicResource(StyledElement target, AvaloniaProperty property, string key) {
                    target.Bind(property, target.GetResourceObservable(key), BindingPriority.Template);
                }

                // Single route for every IBinding here, whether a TemplateBinding or a
                // MultiBinding, through the Avalonia Bind extension method.
                static void ApplyBinding(AvaloniaObject target, AvaloniaProperty property, IBinding binding) {
                    AvaloniaObjectExtensions.Bind(target, property, binding);
                }
            }
        }
    }
}

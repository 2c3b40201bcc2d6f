#pragma warning disable 1591

namespace Daldevel.AvaloniaTheme.MacOS.Internal {
    using System;
    using Avalonia;
    using Avalonia.Controls;
    using Avalonia.Controls.Presenters;
    using Avalonia.Controls.Primitives;
    using Avalonia.Controls.Shapes;
    using Avalonia.Data;
    using Avalonia.Data.Converters;
    using Avalonia.Input;
    using Avalonia.Layout;
    using Avalonia.Markup.Xaml.MarkupExtensions;
    using Avalonia.Media;
    using Daldevel.AvaloniaControls.Controls;
    using Daldevel.AvaloniaControls.MarkupExtensions;

    internal partial class MacOsTheme : global::Avalonia.Styling.Styles {

        private partial class XamlBuilders {

            /// <summary>
            /// Builds the EmbeddableControlRoot template: the transparency fallback, then the
            /// background border holding the visual layer manager, which hosts the content. The
            /// layer manager is what gives popups, adorners and overlays a layer to draw in.
            /// </summary>
            public static object BuildEmbeddableControlRootTemplateContent(IServiceProvider serviceProvider) {
                var context = CreateContext(serviceProvider);

                var root = new Panel();

                // TopLevel looks this border up by name and fills it when the requested
                // transparency is not available. It takes no input, so clicks reach the content.
                var transparencyFallback = new Border { Name = "PART_TransparencyFallback" };
                root.Children.Add(transparencyFallback);
                context.AvaloniaNameScope.Register("PART_TransparencyFallback", transparencyFallback);
                transparencyFallback.SetValue(InputElement.IsHitTestVisibleProperty, false, BindingPriority.Template);

                // The background comes from the theme's SystemRegionBrush setter through the
                // root's own Background, so a local Background on the root restyles it.
                var background = new Border {
                    [!Border.BackgroundProperty] = new TemplateBinding(TemplatedControl.BackgroundProperty),
                };
                root.Children.Add(background);

                var layerManager = new VisualLayerManager();
                background.Child = layerManager;

                // The PART_ name is what ContentControl looks for to host its Content, so the
                // root's content only shows through a presenter of this name.
                var presenter = new ContentPresenter {
                    Name = "PART_ContentPresenter",
                    [!ContentPresenter.ContentProperty] = new TemplateBinding(ContentControl.ContentProperty),
                    [!ContentPresenter.ContentTemplateProperty] = new TemplateBinding(ContentControl.ContentTemplateProperty),
                    [!ContentPresenter.HorizontalContentAlignmentProperty] = new TemplateBinding(ContentControl.HorizontalContentAlignmentProperty),
                    [!ContentPresenter.VerticalContentAlignmentProperty] = new TemplateBinding(ContentControl.VerticalContentAlignmentProperty),
                    [!Layoutable.MarginProperty] = new TemplateBinding(TemplatedControl.PaddingProperty),
                };
                layerManager.Child = presenter;
                context.AvaloniaNameScope.Register("PART_ContentPresenter", presenter);

                return root;
            }

            /// <summary>
            /// Builds the ButtonSpinner template: a border drawing the field, with a dock panel
            /// inside. The spinner panel docks right (the :left style in BuildButtonSpinnerTheme docks it left)
            /// and the content presenter fills the rest. The names are the ones BuildButtonSpinnerTheme's
            /// selectors and ButtonSpinner itself look for.
            /// </summary>
            public static object BuildButtonSpinnerTemplateContent(IServiceProvider serviceProvider) {
                var context = CreateContext(serviceProvider);

                // The spinner draws the field's background, border and corners; NumericUpDown
                // binds its own onto these.
                var border = new Border {
                    [!Border.BackgroundProperty] = new TemplateBinding(TemplatedControl.BackgroundProperty),
                    [!Border.BorderBrushProperty] = new TemplateBinding(TemplatedControl.BorderBrushProperty),
                    [!Border.BorderThicknessProperty] = new TemplateBinding(TemplatedControl.BorderThicknessProperty),
                    [!Border.CornerRadiusProperty] = new TemplateBinding(TemplatedControl.CornerRadiusProperty),
                };

                var dockPanel = new DockPanel();
                border.Child = dockPanel;

                // Dock is set at Template priority, so the :left style trigger outranks it and
                // moves the buttons before the content. ShowButtonSpinner hides the whole panel.
                var spinnerPanel = new StackPanel {
                    Name = "PART_SpinnerPanel",
                    [!Visual.IsVisibleProperty] = new TemplateBinding(ButtonSpinner.ShowButtonSpinnerProperty),
                };
                dockPanel.Children.Add(spinnerPanel);
                context.AvaloniaNameScope.Register("PART_SpinnerPanel", spinnerPanel);
                spinnerPanel.SetValue(DockPanel.DockProperty, Dock.Right, BindingPriority.Template);
                spinnerPanel.SetValue(StackPanel.OrientationProperty, Orientation.Vertical, BindingPriority.Template);
                spinnerPanel.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
                spinnerPanel.SetValue(Layoutable.MarginProperty, new Thickness(2, 0, 2, 0), BindingPriority.Template);

                // The buttons take the RepeatButton theme by type. ButtonSpinner finds them by
                // these names and disables each one when spinning that way is not allowed; the
                // :disabled styles in BuildButtonSpinnerTheme then grey the arrow.
                var increaseButton = CreateSpinButton("PART_IncreaseButton", flipped: false);
                spinnerPanel.Children.Add(increaseButton);
                context.AvaloniaNameScope.Register("PART_IncreaseButton", increaseButton);

                var decreaseButton = CreateSpinButton("PART_DecreaseButton", flipped: true);
                spinnerPanel.Children.Add(decreaseButton);
                context.AvaloniaNameScope.Register("PART_DecreaseButton", decreaseButton);

                // Added last, so the dock panel gives it all the space the spinner panel leaves.
                // ContentControl hosts its Content only through a presenter with this name.
                var presenter = new ContentPresenter {
                    Name = "PART_ContentPresenter",
                    [!ContentPresenter.ContentProperty] = new TemplateBinding(ContentControl.ContentProperty),
                    [!ContentPresenter.ContentTemplateProperty] = new TemplateBinding(ContentControl.ContentTemplateProperty),
                    [!ContentPresenter.HorizontalContentAlignmentProperty] = new TemplateBinding(ContentControl.HorizontalContentAlignmentProperty),
                    [!ContentPresenter.VerticalContentAlignmentProperty] = new TemplateBinding(ContentControl.VerticalContentAlignmentProperty),
                    [!ContentPresenter.PaddingProperty] = new TemplateBinding(TemplatedControl.PaddingProperty),
                };
                dockPanel.Children.Add(presenter);
                context.AvaloniaNameScope.Register("PART_ContentPresenter", presenter);

                return border;

                // One arrow button. The ChevronPath geometry points up; the decrease arrow is the
                // same path mirrored. Mirroring is a render transform, so both arrows take the
                // same layout space.
                RepeatButton CreateSpinButton(string name, bool flipped) {
                    var button = new RepeatButton { Name = name };
                    // A transparent (not null) background lets the whole button take the click,
                    // not just the arrow's own pixels. Focus stays on the spinner's content.
                    button.SetValue(TemplatedControl.BackgroundProperty, Brushes.Transparent, BindingPriority.Template);
                    button.SetValue(InputElement.FocusableProperty, false, BindingPriority.Template);

                    // The fill follows the spinner's Foreground at Template priority, so the
                    // :disabled style triggers in BuildButtonSpinnerTheme can override it.
                    var arrow = new Path {
                        [!Shape.FillProperty] = new TemplateBinding(TemplatedControl.ForegroundProperty),
                    };
                    button.Content = arrow;
                    arrow.SetValue(Layoutable.HeightProperty, 4.4, BindingPriority.Template);
                    arrow.SetValue(Shape.StretchProperty, Stretch.Uniform, BindingPriority.Template);
                    BindTemplateResource(context, arrow, Path.DataProperty, sp => new DynamicResourceExtension("ChevronPath").ProvideValue(sp));
                    if (flipped)
                        arrow.SetValue(Visual.RenderTransformProperty, new ScaleTransform(1, -1), BindingPriority.Template);
                    return button;
                }
            }

            /// <summary>
            /// Builds the EditableComboBox.InnerComboBox template after the ComboBox template
            /// (BuildComboBoxTemplate): the field border "Background" holding the inner-left content, the
            /// selection box, the inner-right content and the drop-down glyph; the focus outline
            /// over it; and the popup with the list. The EditableComboBox lays its text box over
            /// the field from the parts "Background" and "DropDownGlyphBackground" and from the
            /// inner contents, so those must keep their names and stay in the visual tree.
            /// </summary>
            public static object BuildInnerComboBoxTemplateContent(IServiceProvider serviceProvider) {
                var context = CreateContext(serviceProvider);

                // The root reserves room around the field for the focus outline, which draws
                // outside the field border; clipping is off for the same reason.
                var root = new Panel { Name = "ReservedSpaceForFocus" };
                context.AvaloniaNameScope.Register("ReservedSpaceForFocus", root);
                root.SetValue(Visual.ClipToBoundsProperty, false, BindingPriority.Template);
                root.SetValue(Layoutable.MarginProperty, new StaticResourceExtension("InputControlsSpaceForFocusBorder").ProvideValue(context), BindingPriority.Template);

                // The field looks like a text box, as the EditableComboBox theme gives it the text
                // box background, and is at least a text box high: the text box laid over it
                // gives it no height. The border brush and thickness are Template-priority
                // bindings, so the :error and :disabled style triggers in BuildInnerComboBoxTheme override them.
                var field = new Border {
                    Name = "Background",
                    [!Border.BackgroundProperty] = new TemplateBinding(TemplatedControl.BackgroundProperty),
                    [!Border.CornerRadiusProperty] = new TemplateBinding(TemplatedControl.CornerRadiusProperty),
                };
                root.Children.Add(field);
                context.AvaloniaNameScope.Register("Background", field);
                BindTemplateResource(context, field, Border.BorderBrushProperty, sp => new DynamicResourceExtension("TextBoxBorderBrush").ProvideValue(sp));
                BindTemplateResource(context, field, Border.BorderThicknessProperty, sp => new DynamicResourceExtension("TextBoxBorderThickness").ProvideValue(sp));
                BindTemplateResource(context, field, Layoutable.MinHeightProperty, sp => new DynamicResourceExtension("TextBoxMinDimensions").ProvideValue(sp));

                // Inner-left content, selection box, inner-right content, glyph.
                var grid = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto,Auto") };
                field.Child = grid;

                // The inner contents are the EditableComboBox's own (BuildInnerComboBoxTheme binds them through).
                // Each collapses while empty, so its inset takes no room.
                var innerLeft = new ContentPresenter {
                    [!ContentPresenter.ContentProperty] = new TemplateBinding(EditableComboBox.InnerComboBox.InnerLeftContentProperty),
                    [!Visual.IsVisibleProperty] = new TemplateBinding(EditableComboBox.InnerComboBox.InnerLeftContentProperty) { Converter = ObjectConverters.IsNotNull },
                };
                grid.Children.Add(innerLeft);
                innerLeft.SetValue(Grid.ColumnProperty, 0, BindingPriority.Template);
                innerLeft.SetValue(Layoutable.MarginProperty, new Thickness(4, 2, 0, 2), BindingPriority.Template);
                innerLeft.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
                BindTemplateResource(context, innerLeft, ContentPresenter.ForegroundProperty, sp => new DynamicResourceExtension("TextBoxInnerForeground").ProvideValue(sp));

                // InnerComboBox gives the selection box an empty template (the text box above
                // shows the text); the presenter stays so a different template still has a place.
                var selectionBox = new ContentPresenter {
                    [!Layoutable.MarginProperty] = new TemplateBinding(TemplatedControl.PaddingProperty),
                    [!ContentPresenter.ContentProperty] = new TemplateBinding(ComboBox.SelectionBoxItemProperty),
                    [!ContentPresenter.ContentTemplateProperty] = new TemplateBinding(ComboBox.SelectionBoxItemTemplateProperty),
                    [!ContentPresenter.HorizontalContentAlignmentProperty] = new TemplateBinding(ContentControl.HorizontalContentAlignmentProperty),
                    [!ContentPresenter.VerticalContentAlignmentProperty] = new TemplateBinding(ContentControl.VerticalContentAlignmentProperty),
                };
                grid.Children.Add(selectionBox);
                selectionBox.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);
                selectionBox.SetValue(InputElement.IsHitTestVisibleProperty, false, BindingPriority.Template);

                var innerRight = new ContentPresenter {
                    [!ContentPresenter.ContentProperty] = new TemplateBinding(EditableComboBox.InnerComboBox.InnerRightContentProperty),
                    [!Visual.IsVisibleProperty] = new TemplateBinding(EditableComboBox.InnerComboBox.InnerRightContentProperty) { Converter = ObjectConverters.IsNotNull },
                };
                grid.Children.Add(innerRight);
                innerRight.SetValue(Grid.ColumnProperty, 2, BindingPriority.Template);
                innerRight.SetValue(Layoutable.MarginProperty, new Thickness(0, 2, 2, 2), BindingPriority.Template);
                innerRight.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
                BindTemplateResource(context, innerRight, ContentPresenter.ForegroundProperty, sp => new DynamicResourceExtension("TextBoxInnerForeground").ProvideValue(sp));

                // The glyph's background, border brush and thickness come only from BuildInnerComboBoxTheme's
                // styles (a plain style setter loses to a Template-priority value, so none is set
                // here). A click on it reaches the combo box, which opens the list.
                var glyphBackground = new Border { Name = "DropDownGlyphBackground" };
                grid.Children.Add(glyphBackground);
                context.AvaloniaNameScope.Register("DropDownGlyphBackground", glyphBackground);
                glyphBackground.SetValue(Grid.ColumnProperty, 3, BindingPriority.Template);
                BindTemplateResource(context, glyphBackground, Layoutable.WidthProperty, sp => new DynamicResourceExtension("DropdownButtonWidth").ProvideValue(sp));
                BindTemplateResource(context, glyphBackground, Layoutable.HeightProperty, sp => new DynamicResourceExtension("DropdownButtonHeight").ProvideValue(sp));
                BindTemplateResource(context, glyphBackground, Layoutable.MarginProperty, sp => new DynamicResourceExtension("DropdownButtonMargin").ProvideValue(sp));
                BindTemplateResource(context, glyphBackground, Border.CornerRadiusProperty, sp => new DynamicResourceExtension("ControlCornerRadius").ProvideValue(sp));

                // A down chevron: the shared up-pointing ChevronPath mirrored. Its colour pairs
                // with the glyph background as the PopUpToggleButton's chevrons pair with theirs:
                // accent while the window is active, the inactive accent otherwise. The :disabled
                // style trigger in BuildInnerComboBoxTheme overrides it.
                var glyph = new PathIcon { Name = "DropDownGlyph" };
                glyphBackground.Child = glyph;
                context.AvaloniaNameScope.Register("DropDownGlyph", glyph);
                glyph.SetValue(Layoutable.WidthProperty, 8d, BindingPriority.Template);
                glyph.SetValue(Layoutable.HeightProperty, 5d, BindingPriority.Template);
                glyph.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center, BindingPriority.Template);
                glyph.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
                glyph.SetValue(Visual.RenderTransformProperty, new ScaleTransform(1, -1), BindingPriority.Template);
                BindTemplateResource(context, glyph, PathIcon.DataProperty, sp => new DynamicResourceExtension("ChevronPath").ProvideValue(sp));
                BindTemplateResource(context, glyph, TemplatedControl.ForegroundProperty,
                    sp => new WindowActiveResourceTogglerExtension("ControlForegroundAccentHighBrush", "ControlForegroundAccentInactiveHighBrush").ProvideValue(sp));

                // Added after the field so it draws over it; BuildInnerComboBoxTheme colours it while the combo
                // or the text box above it has focus. The radius is fixed at 7, as in BuildComboBoxTemplate.
                var focusBorder = new Border { Name = "FocusBorderElement" };
                root.Children.Add(focusBorder);
                context.AvaloniaNameScope.Register("FocusBorderElement", focusBorder);
                focusBorder.SetValue(Layoutable.MarginProperty, new StaticResourceExtension("FocusBorderMargin").ProvideValue(context), BindingPriority.Template);
                focusBorder.SetValue(Border.BorderThicknessProperty, new StaticResourceExtension("FocusBorderThickness").ProvideValue(context), BindingPriority.Template);
                focusBorder.SetValue(Border.CornerRadiusProperty, new CornerRadius(7), BindingPriority.Template);

                // ComboBox requires PART_Popup. The list drops below the field (the text box
                // stays visible above it) and is at least as wide as the field. IsOpen is two-way,
                // so a light-dismiss close writes back to IsDropDownOpen.
                var popup = new Popup {
                    Name = "PART_Popup",
                    PlacementTarget = field,
                    [!Layoutable.MaxHeightProperty] = new TemplateBinding(ComboBox.MaxDropDownHeightProperty),
                    [!Popup.IsOpenProperty] = new TemplateBinding(ComboBox.IsDropDownOpenProperty) { Mode = BindingMode.TwoWay },
                    [!Layoutable.MinWidthProperty] = new Binding("Bounds.Width") { Source = field },
                };
                root.Children.Add(popup);
                context.AvaloniaNameScope.Register("PART_Popup", popup);
                popup.SetValue(Popup.IsLightDismissEnabledProperty, true, BindingPriority.Template);
                popup.SetValue(Popup.InheritsTransformProperty, true, BindingPriority.Template);
                popup.SetValue(Popup.PlacementProperty, PlacementMode.BottomEdgeAlignedLeft, BindingPriority.Template);

                var popupBorder = new Border();
                popup.Child = popupBorder;
                BindTemplateResource(context, popupBorder, Border.BackgroundProperty, sp => new DynamicResourceExtension("PopupBackgroundBrush").ProvideValue(sp));
                BindTemplateResource(context, popupBorder, Border.BorderBrushProperty, sp => new DynamicResourceExtension("MenuFlyoutPresenterBorderBrush").ProvideValue(sp));
                BindTemplateResource(context, popupBorder, Border.BorderThicknessProperty, sp => new DynamicResourceExtension("MenuFlyoutPresenterBorderThickness").ProvideValue(sp));
                BindTemplateResource(context, popupBorder, Border.CornerRadiusProperty, sp => new DynamicResourceExtension("LayoutCornerRadius").ProvideValue(sp));
                BindTemplateResource(context, popupBorder, Layoutable.MarginProperty, sp => new DynamicResourceExtension("PopupMargin").ProvideValue(sp));
                BindTemplateResource(context, popupBorder, Decorator.PaddingProperty, sp => new DynamicResourceExtension("PopupPadding").ProvideValue(sp));
                BindTemplateResource(context, popupBorder, Border.BoxShadowProperty, sp => new DynamicResourceExtension("PopupShadow").ProvideValue(sp));

                // Scroll bar visibility follows the ScrollViewer attached values BuildInnerComboBoxTheme sets on
                // the combo box itself.
                var scrollViewer = new ScrollViewer {
                    [!ScrollViewer.HorizontalScrollBarVisibilityProperty] = new TemplateBinding(ScrollViewer.HorizontalScrollBarVisibilityProperty),
                    [!ScrollViewer.VerticalScrollBarVisibilityProperty] = new TemplateBinding(ScrollViewer.VerticalScrollBarVisibilityProperty),
                };
                popupBorder.Child = scrollViewer;
                scrollViewer.Classes.Add("MacOS_TransparentTrack");

                // PART_ItemsPresenter is the name ItemsControl hosts the item containers under.
                var itemsPresenter = new ItemsPresenter {
                    Name = "PART_ItemsPresenter",
                    [!ItemsPresenter.ItemsPanelProperty] = new TemplateBinding(ItemsControl.ItemsPanelProperty),
                };
                scrollViewer.Content = itemsPresenter;
                context.AvaloniaNameScope.Register("PART_ItemsPresenter", itemsPresenter);

                return root;
            }

            /// <summary>
            /// Provides a markup extension's value with the element on top of the parent stack, so
            /// a dynamic resource resolves from the element's place in the tree (and at Template
            /// priority inside a template). A binding is bound; a plain value is set at Template
            /// priority.
            /// </summary>
            private static void BindTemplateResource(CompiledAvaloniaXaml.XamlIlContext.Context<MacOsTheme> context,
                StyledElement target, AvaloniaProperty property, Func<IServiceProvider, object> provide) {
                context.PushParent(target);
                context.ProvideTargetProperty = property;
                var value = provide(context);
                context.ProvideTargetProperty = null;
                context.PopParent();
                if (value is IBinding binding)
                    target.Bind(property, binding);
                else
                    target.SetValue(property, value, BindingPriority.Template);
            }
        }
    }
}

/*
 * Builds the control template for a menu item in code: a root panel holding a bordered four-column
 * row and a popup for the item's submenu. Template bindings tie the parts to the MenuItem's
 * padding, brushes, icon, header, input gesture and submenu-open state. Static resources are
 * resolved once while the tree is built, and dynamic resources keep tracking theme changes. Each
 * named part is registered in the name scope from the service provider so the control can look it
 * up by its PART_ name. The popup's IsOpen is bound two-way to IsSubMenuOpen, and the items
 * presenter inside the popup starts a shared-size scope so the child items' Auto columns line up.
 */
#pragma warning disable 1591

namespace Daldevel.AvaloniaTheme.MacOS.Internal
{
    using System;
    using Avalonia;
    using Avalonia.Controls;
    using Avalonia.Controls.Presenters;
    using Avalonia.Controls.Primitives;
    using Avalonia.Controls.Shapes;
    using Avalonia.Data;
    using Avalonia.Data.Converters;
    using Avalonia.Layout;
    using Avalonia.Media;
    using Avalonia.Styling;
    using Avalonia.Markup.Xaml.MarkupExtensions;
    internal partial class MacOsTheme : global::Avalonia.Styling.Styles
    {
        private partial class XamlBuilders
        {
            public static object BuildDefaultMenuItemTemplate(global::System.IServiceProvider serviceProvider)
            {
                // The provider is replaced first because the local StaticResource helper and the
                // name-scope lookup below both read from the replaced provider.
                serviceProvider = CreateContext(serviceProvider);
                // Each call resolves the key at once and returns a fixed value, so unlike the
                // DynamicResourceExtension bindings it does not follow later resource changes.
                object StaticResource(string key) => new StaticResourceExtension(key).ProvideValue(serviceProvider);

                // Every PART_ element below is registered in this scope, so the context must
                // supply one or the first Register call fails.
                var nameScope = (INameScope)serviceProvider.GetService(typeof(INameScope));

                // The panel lets the item row and its popup share one root, with the popup added
                // after the border as the second child.
                var root = new Panel();

                var layoutRoot = new Border();
                root.Children.Add(layoutRoot);
                layoutRoot.Name = "PART_LayoutRoot";
                nameScope.Register("PART_LayoutRoot", layoutRoot);
                // The ! indexer installs a binding rather than a value, so these four properties
                // follow the MenuItem's own values whenever they change.
                layoutRoot[!Decorator.PaddingProperty] = new TemplateBinding(TemplatedControl.PaddingProperty);
                layoutRoot[!Border.BackgroundProperty] = new TemplateBinding(TemplatedControl.BackgroundProperty);
                layoutRoot[!Border.BorderBrushProperty] = new TemplateBinding(TemplatedControl.BorderBrushProperty);
                layoutRoot[!Border.BorderThicknessProperty] = new TemplateBinding(TemplatedControl.BorderThicknessProperty);
                // Template priority lets a local value or a style trigger on this part still
                // override the corner radius.
                layoutRoot.SetValue(Border.CornerRadiusProperty, StaticResource("SelectionCornerRadius"), BindingPriority.Template);

                var grid = new Grid();
                layoutRoot.Child = grid;

                // Columns are 0 toggle icon, 1 icon, 2 header and 3 chevron or gesture. Auto
                // columns in the same SharedSizeGroup take the width of the widest member within
                // the scope. For example, if one item's icon is 16 wide and the others have none,
                // every item's icon column becomes 16 wide and all headers start at the same x.
                var toggleIconColumn = new ColumnDefinition();
                toggleIconColumn.SetValue(ColumnDefinition.WidthProperty, GridLength.Auto, BindingPriority.Template);
                toggleIconColumn.SetValue(DefinitionBase.SharedSizeGroupProperty, "ToggleIcon", BindingPriority.Template);
                grid.ColumnDefinitions.Add(toggleIconColumn);

                var iconColumn = new ColumnDefinition();
                iconColumn.SetValue(ColumnDefinition.WidthProperty, GridLength.Auto, BindingPriority.Template);
                iconColumn.SetValue(DefinitionBase.SharedSizeGroupProperty, "MenuItemIcon", BindingPriority.Template);
                grid.ColumnDefinitions.Add(iconColumn);

                var headerColumn = new ColumnDefinition();
                // The star column takes whatever width is left, which pushes column 3 to the right
                // edge of the row.
                headerColumn.SetValue(ColumnDefinition.WidthProperty, GridLength.Star, BindingPriority.Template);
                grid.ColumnDefinitions.Add(headerColumn);

                var chevronColumn = new ColumnDefinition();
                chevronColumn.SetValue(ColumnDefinition.WidthProperty, GridLength.Auto, BindingPriority.Template);
                chevronColumn.SetValue(DefinitionBase.SharedSizeGroupProperty, "MenuItemChevronAndIGT", BindingPriority.Template);
                grid.ColumnDefinitions.Add(chevronColumn);

                var toggleIconPresenter = new ContentControl();
                grid.Children.Add(toggleIconPresenter);
                toggleIconPresenter.SetValue(Grid.ColumnProperty, 0, BindingPriority.Template);
                toggleIconPresenter.Name = "PART_ToggleIconPresenter";
                nameScope.Register("PART_ToggleIconPresenter", toggleIconPresenter);
                // The part starts hidden at template priority, and its Auto column contributes no
                // width while it stays hidden.
                toggleIconPresenter.SetValue(Visual.IsVisibleProperty, false, BindingPriority.Template);
                toggleIconPresenter.SetValue(StyledElement.ThemeProperty, StaticResource("DaldevelMacOsMenuItemIconTheme"), BindingPriority.Template);
                toggleIconPresenter[!Layoutable.MarginProperty] = new DynamicResourceExtension("MenuIconPresenterMargin");

                var iconPresenter = new ContentControl();
                grid.Children.Add(iconPresenter);
                iconPresenter.Name = "PART_IconPresenter";
                nameScope.Register("PART_IconPresenter", iconPresenter);
                iconPresenter.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);
                iconPresenter.SetValue(Visual.IsVisibleProperty, false, BindingPriority.Template);
                iconPresenter.SetValue(StyledElement.ThemeProperty, StaticResource("DaldevelMacOsMenuItemIconTheme"), BindingPriority.Template);
                // Only this presenter binds Content. The toggle presenter above gets its theme and
                // margin here but no content binding.
                iconPresenter[!ContentControl.ContentProperty] = new TemplateBinding(MenuItem.IconProperty);
                iconPresenter[!Layoutable.MarginProperty] = new DynamicResourceExtension("MenuIconPresenterMargin");

                var headerPresenter = new ContentPresenter();
                grid.Children.Add(headerPresenter);
                headerPresenter.Name = "PART_HeaderPresenter";
                nameScope.Register("PART_HeaderPresenter", headerPresenter);
                headerPresenter.SetValue(Grid.ColumnProperty, 2, BindingPriority.Template);
                headerPresenter[!ContentPresenter.ForegroundProperty] = new TemplateBinding(TemplatedControl.ForegroundProperty);
                headerPresenter[!ContentPresenter.ContentProperty] = new TemplateBinding(HeaderedSelectingItemsControl.HeaderProperty);
                headerPresenter[!ContentPresenter.ContentTemplateProperty] = new TemplateBinding(HeaderedSelectingItemsControl.HeaderTemplateProperty);
                headerPresenter.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
                headerPresenter.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.Template);
                // With access-key recognition on, an underscore in a string header marks the key
                // that activates the item.
                headerPresenter.SetValue(ContentPresenter.RecognizesAccessKeyProperty, true, BindingPriority.Template);

                var inputGestureText = new TextBlock();
                grid.Children.Add(inputGestureText);
                inputGestureText.Name = "PART_InputGestureText";
                nameScope.Register("PART_InputGestureText", inputGestureText);
                inputGestureText.SetValue(Grid.ColumnProperty, 3, BindingPriority.Template);
                inputGestureText[!Layoutable.MarginProperty] = new DynamicResourceExtension("MenuInputGestureTextMargin");
                // KeyGestureConverter turns the bound gesture into the displayed shortcut text.
                inputGestureText[!TextBlock.TextProperty] = new TemplateBinding(MenuItem.InputGestureProperty)
                {
                    Converter = (IValueConverter)StaticResource("KeyGestureConverter")
                };
                inputGestureText.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Right, BindingPriority.Template);
                inputGestureText.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
                inputGestureText[!TextBlock.ForegroundProperty] = new DynamicResourceExtension("ForegroundMidLowBrush");
                // The shortcut text is shown only when the item has a gesture. A submenu entry
                // usually has none, so the chevron in column 3 stays uncovered.
                inputGestureText[!Visual.IsVisibleProperty] = new TemplateBinding(MenuItem.InputGestureProperty)
                {
                    Converter = ObjectConverters.IsNotNull
                };

                // The chevron shares column 3 with the gesture text, and both are right-aligned,
                // so they overlap whenever both are visible.
                var chevronPath = new Path();
                grid.Children.Add(chevronPath);
                chevronPath.Name = "PART_ChevronPath";
                nameScope.Register("PART_ChevronPath", chevronPath);
                chevronPath.SetValue(Grid.ColumnProperty, 3, BindingPriority.Template);
                chevronPath.SetValue(Shape.StretchProperty, Stretch.Uniform, BindingPriority.Template);
                // Width and height come from the same resource, and Stretch.Uniform scales the
                // path geometry to fit that square without distortion.
                chevronPath.SetValue(Layoutable.WidthProperty, StaticResource("TreeViewItemChevronSize"), BindingPriority.Template);
                chevronPath.SetValue(Layoutable.HeightProperty, StaticResource("TreeViewItemChevronSize"), BindingPriority.Template);
                chevronPath.SetValue(Path.DataProperty, StaticResource("ChevronPath"), BindingPriority.Template);
                // The fill is resolved by a reflection binding to the nearest ancestor MenuItem's
                // Foreground rather than by a template binding.
                chevronPath[!Shape.FillProperty] = new ReflectionBindingExtension("$parent[MenuItem].Foreground").ProvideValue(serviceProvider);
                chevronPath.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
                chevronPath.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Right, BindingPriority.Template);
                // The 90-degree rotation is applied at render time about the element's centre,
                // which is the default RenderTransformOrigin. Layout still measures the unrotated
                // square.
                var chevronTransform = new TransformGroup();
                var chevronRotation = new RotateTransform();
                chevronRotation.SetValue(RotateTransform.AngleProperty, 90.0D, BindingPriority.Template);
                chevronTransform.Children.Add(chevronRotation);
                chevronPath.SetValue(Visual.RenderTransformProperty, chevronTransform, BindingPriority.Template);

                var popup = new Popup();
                root.Children.Add(popup);
                popup.Name = "PART_Popup";
                nameScope.Register("PART_Popup", popup);
                // The window-manager shadow is turned off. The popup border draws its own shadow
                // through BoxShadow, bound to PopupShadow below.
                popup.SetValue(Popup.WindowManagerAddShadowHintProperty, false, BindingPriority.Template);
                // The submenu opens against the item's right edge with tops aligned. The two
                // dynamic offsets then shift it from that spot.
                popup.SetValue(Popup.PlacementProperty, PlacementMode.RightEdgeAlignedTop, BindingPriority.Template);
                popup[!Popup.HorizontalOffsetProperty] = new DynamicResourceExtension("MenuFlyoutSubItemPopupHorizontalOffset");
                popup[!Popup.VerticalOffsetProperty] = new DynamicResourceExtension("MenuFlyoutSubItemPopupVerticalOffset");
                // With light dismiss off, a click outside does not close this popup on its own.
                // Closing goes through the IsSubMenuOpen state.
                popup.SetValue(Popup.IsLightDismissEnabledProperty, false, BindingPriority.Template);
                // TwoWay mode writes back to IsSubMenuOpen if the popup closes by itself, so the
                // item's state and the popup never disagree.
                popup[!Popup.IsOpenProperty] = new TemplateBinding(MenuItem.IsSubMenuOpenProperty)
                {
                    Mode = BindingMode.TwoWay
                };

                var popupBorder = new Border();
                popup.Child = popupBorder;
                // The margin is the one static value on this border. Its other properties are
                // dynamic and follow theme changes.
                popupBorder.SetValue(Layoutable.MarginProperty, StaticResource("PopupMargin"), BindingPriority.Template);
                popupBorder[!Border.BackgroundProperty] = new DynamicResourceExtension("PopupBackgroundBrush");
                popupBorder[!Border.BorderBrushProperty] = new DynamicResourceExtension("MenuFlyoutPresenterBorderBrush");
                popupBorder[!Border.BorderThicknessProperty] = new DynamicResourceExtension("MenuFlyoutPresenterBorderThickness");
                popupBorder[!Decorator.PaddingProperty] = new DynamicResourceExtension("MenuFlyoutPadding");
                popupBorder[!Layoutable.MaxWidthProperty] = new DynamicResourceExtension("FlyoutThemeMaxWidth");
                popupBorder[!Layoutable.MinHeightProperty] = new DynamicResourceExtension("MenuFlyoutThemeMinHeight");
                popupBorder.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.Template);
                popupBorder[!Border.BoxShadowProperty] = new DynamicResourceExtension("PopupShadow");
                popupBorder[!Border.CornerRadiusProperty] = new DynamicResourceExtension("LayoutCornerRadius");

                var scrollViewer = new ScrollViewer();
                popupBorder.Child = scrollViewer;
                // The scroll viewer lets a submenu taller than the screen scroll instead of being
                // clipped.
                scrollViewer.SetValue(StyledElement.ThemeProperty, StaticResource("FluentMenuScrollViewer"), BindingPriority.Template);

                var itemsPresenter = new ItemsPresenter();
                scrollViewer.Content = itemsPresenter;
                itemsPresenter.Name = "PART_ItemsPresenter";
                nameScope.Register("PART_ItemsPresenter", itemsPresenter);
                // The panel that lays out the child items comes from the MenuItem's ItemsPanel, so
                // a panel set on the item replaces the default layout.
                itemsPresenter[!ItemsPresenter.ItemsPanelProperty] = new TemplateBinding(ItemsControl.ItemsPanelProperty);
                itemsPresenter[!Layoutable.MarginProperty] = new DynamicResourceExtension("MenuFlyoutScrollerMargin");
                // This scope makes the child items' shared size groups line up only with each
                // other. A nested submenu starts its own scope, so column widths do not leak
                // between menu levels.
                itemsPresenter.SetValue(Grid.IsSharedSizeScopeProperty, true, BindingPriority.Template);

                // Only the root is returned. Callers reach the individual parts through the names
                // registered in the scope.
                return root;
            }
        }
    }
}

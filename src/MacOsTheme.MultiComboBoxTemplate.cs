/*
 * Builds, in code, the visual tree of a multi-select combo box template for the macOS-style theme.
 * Build creates a root Panel that overlays a bordered grid, a focus border and a drop-down popup.
 * It registers the named parts in the supplied name scope and ties each element to the templated
 * MultiComboBox through template bindings, dynamic resources and a few multi-bindings. The grid
 * holds, in order, optional left content, then either the all-selected text or a scrollable list
 * of selected items, then optional right content and the arrow toggle. The popup opens and closes
 * two-way with the control's drop-down state and lists the items under an optional select-all row.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Primitives.PopupPositioning;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media.Immutable;
using Avalonia.Styling;
using DalvimexMultiConverters = Daldevel.AvaloniaControls.Converters.DalvimexMultiConverters;
using HorizontalWheelBehavior = Daldevel.AvaloniaControls.Behaviors.HorizontalWheelBehavior;
using MultiComboBox = Daldevel.AvaloniaControls.Controls.MultiComboBox;
using MultiComboBoxSelectAllItem = Daldevel.AvaloniaControls.Controls.MultiComboBoxSelectAllItem;
using MultiComboBoxSelectedItemList = Ursa.Controls.MultiComboBoxSelectedItemList;
using SmallScrollViewer = Daldevel.AvaloniaControls.Controls.SmallScrollViewer;

namespace Daldevel.AvaloniaTheme.MacOS.Internal;

internal partial class MacOsTheme : Styles
{
    /// <summary>
    /// Holds the single builder for this template; it keeps no state, so each Build call produces
    /// an independent tree.
    /// </summary>
    private static class MultiComboBoxTemplate
    {
        /// <summary>
        /// The parent is both the control being templated and the root for every FindResource
        /// lookup. Named elements go into scope so they can be resolved by name from it, which is
        /// why each RegisterInNameScope follows its element's creation.
        /// </summary>
        public static Control Build(MultiComboBox parent, INameScope scope)
        {
            var reservedSpaceForFocus = new Panel { Name = "ReservedSpaceForFocus" };
            reservedSpaceForFocus.RegisterInNameScope(scope);
            // FindResource reads the value once, at build time, so a later change to that resource
            // does not update this margin, unlike the DynamicResourceExtension bindings used on
            // the border below.
            reservedSpaceForFocus.SetValue(Layoutable.MarginProperty, parent.FindResource("InputControlsSpaceForFocusBorder"), BindingPriority.Template);

            var border = new Border { Name = "border" };
            reservedSpaceForFocus.Children.Add(border);
            border.RegisterInNameScope(scope);
            border[!Border.BackgroundProperty] = new TemplateBinding(TemplatedControl.BackgroundProperty);
            border[!Border.BorderThicknessProperty] = new DynamicResourceExtension("ButtonBorderThickness");
            border[!Border.BorderBrushProperty] = new DynamicResourceExtension("ControlBorderRaisedBrush");
            border[!Border.BoxShadowProperty] = new DynamicResourceExtension("ControlBorderBoxShadow");
            border[!Layoutable.MinHeightProperty] = new TemplateBinding(Layoutable.MinHeightProperty);
            border[!Border.CornerRadiusProperty] = new TemplateBinding(TemplatedControl.CornerRadiusProperty);

            // Column 0 (Auto) holds left content, column 1 (star) is shared by the placeholder,
            // the all-selected text and the selection list, column 2 (Auto) holds right content
            // and column 3 (Auto) holds the toggle.
            var grid = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto,Auto") };
            border.Child = grid;

            var placeholderTextBlock = new TextBlock { Name = "PlaceholderTextBlock" };
            grid.Children.Add(placeholderTextBlock);
            placeholderTextBlock.RegisterInNameScope(scope);
            placeholderTextBlock.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);
            placeholderTextBlock.SetValue(Visual.OpacityProperty, 0.5, BindingPriority.Template);
            // A fixed 12-unit cap keeps the watermark from growing the row beyond that height
            // regardless of font size.
            placeholderTextBlock.SetValue(Layoutable.MaxHeightProperty, 12d, BindingPriority.Template);
            placeholderTextBlock[!TextBlock.FontSizeProperty] = new TemplateBinding(TemplatedControl.FontSizeProperty);
            placeholderTextBlock[!Layoutable.MarginProperty] = new TemplateBinding(TemplatedControl.PaddingProperty);
            placeholderTextBlock[!TextBlock.TextProperty] = new TemplateBinding(MultiComboBox.WatermarkProperty);
            // Starts hidden; nothing in this builder makes it visible.
            placeholderTextBlock.SetValue(Visual.IsVisibleProperty, false, BindingPriority.Template);

            var toggle = new ToggleButton { Name = "Toggle" };
            grid.Children.Add(toggle);
            toggle.RegisterInNameScope(scope);
            toggle.SetValue(Grid.ColumnProperty, 3, BindingPriority.Template);
            toggle.SetValue(StyledElement.ThemeProperty, parent.FindResource("PopUpToggleButton") as ControlTheme, BindingPriority.Template);
            toggle.SetValue(Layoutable.WidthProperty, 16d, BindingPriority.Template);
            toggle.SetValue(Layoutable.HeightProperty, 16d, BindingPriority.Template);
            toggle.SetValue(Layoutable.MarginProperty, new Thickness(2d, 2d, 2d, 2d), BindingPriority.Template);
            toggle.SetValue(TemplatedControl.PaddingProperty, new Thickness(3d, 3d, 3d, 3d), BindingPriority.Template);
            // With hit testing and focus off, the toggle only shows the arrow; pointer input over
            // it falls through to whatever lies beneath.
            toggle.SetValue(InputElement.IsHitTestVisibleProperty, false, BindingPriority.Template);
            toggle.SetValue(InputElement.FocusableProperty, false, BindingPriority.Template);

            var backgroundBorder = new Border { Name = "PART_BackgroundBorder" };
            // Added after the toggle and placeholder, so it draws above them; the content elements
            // added later draw above it in turn.
            grid.Children.Add(backgroundBorder);
            backgroundBorder.RegisterInNameScope(scope);
            backgroundBorder.SetValue(Grid.ColumnProperty, 0, BindingPriority.Template);
            backgroundBorder.SetValue(Grid.ColumnSpanProperty, 4, BindingPriority.Template);
            backgroundBorder.SetValue(DockPanel.DockProperty, Dock.Right, BindingPriority.Template);
            // The colour has a zero alpha byte, so the border is invisible, but a non-null brush
            // still makes it take hit tests, unlike a null background.
            backgroundBorder.SetValue(Border.BackgroundProperty, new ImmutableSolidColorBrush(0x00FFFFFFu), BindingPriority.Template);
            backgroundBorder.SetValue(InputElement.IsHitTestVisibleProperty, true, BindingPriority.Template);
            backgroundBorder[!Layoutable.MarginProperty] = new DynamicResourceExtension("DropdownButtonMargin");
            backgroundBorder[!Layoutable.WidthProperty] = new DynamicResourceExtension("DropdownButtonWidth");
            backgroundBorder[!Layoutable.HeightProperty] = new DynamicResourceExtension("DropdownButtonHeight");
            // Dynamic resources re-resolve when the theme's resources change, so these sizes
            // follow theme switches.
            backgroundBorder[!Border.CornerRadiusProperty] = new DynamicResourceExtension("ControlCornerRadius");
            backgroundBorder.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.Template);
            backgroundBorder.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Stretch, BindingPriority.Template);

            var innerLeftPresenter = new ContentPresenter();
            grid.Children.Add(innerLeftPresenter);
            innerLeftPresenter.SetValue(Grid.ColumnProperty, 0, BindingPriority.Template);
            innerLeftPresenter.SetValue(Layoutable.MarginProperty, new Thickness(8d, 0d, 8d, 0d), BindingPriority.Template);
            // Not hit-testable, so clicks on the left content reach the background border instead.
            innerLeftPresenter.SetValue(InputElement.IsHitTestVisibleProperty, false, BindingPriority.Template);
            innerLeftPresenter.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
            innerLeftPresenter[!ContentPresenter.ContentProperty] = new TemplateBinding(MultiComboBox.InnerLeftContentProperty);
            innerLeftPresenter[!ContentPresenter.ForegroundProperty] = new DynamicResourceExtension("TextBoxInnerForeground");
            // Invisible elements take no layout space, so when InnerLeftContent is null the Auto
            // column, margins included, collapses to zero width.
            innerLeftPresenter[!Visual.IsVisibleProperty] = new TemplateBinding(MultiComboBox.InnerLeftContentProperty) { Converter = ObjectConverters.IsNotNull };

            var allSelectedTextBlock = new TextBlock();
            grid.Children.Add(allSelectedTextBlock);
            allSelectedTextBlock.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);
            allSelectedTextBlock[!Layoutable.MarginProperty] = new TemplateBinding(TemplatedControl.PaddingProperty);
            allSelectedTextBlock[!TextBlock.TextProperty] = new TemplateBinding(MultiComboBox.AllSelectedTextProperty);
            allSelectedTextBlock[!TextBlock.ForegroundProperty] = new TemplateBinding(TemplatedControl.ForegroundProperty);
            allSelectedTextBlock.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Left, BindingPriority.Template);
            allSelectedTextBlock.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
            allSelectedTextBlock.SetValue(InputElement.IsHitTestVisibleProperty, false, BindingPriority.Template);
            // Long text is cut with an ellipsis rather than widening the star column.
            allSelectedTextBlock.SetValue(TextBlock.TextTrimmingProperty, Avalonia.Media.TextTrimming.CharacterEllipsis, BindingPriority.Template);
            // Shown only when both inputs are true: AllSelectedText non-empty and IsAllSelected
            // set. For example, text "All" with IsAllSelected true shows this text block.
            allSelectedTextBlock[!Visual.IsVisibleProperty] = new MultiBinding
            {
                Converter = BoolConverters.And,
                Bindings =
                {
                    new TemplateBinding(MultiComboBox.AllSelectedTextProperty) { Converter = StringConverters.IsNotNullOrEmpty },
                    new TemplateBinding(MultiComboBox.IsAllSelectedProperty),
                },
            };

            var selectionScrollViewer = new SmallScrollViewer { Name = "PART_SelectionScrollViewer" };
            grid.Children.Add(selectionScrollViewer);
            selectionScrollViewer.RegisterInNameScope(scope);
            selectionScrollViewer.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);
            // This is the exact complement of the all-selected text's condition, so exactly one of
            // the two occupies column 1. With text "All" and IsAllSelected false, or with empty
            // text in any state, the selection list shows.
            selectionScrollViewer[!Visual.IsVisibleProperty] = new MultiBinding
            {
                Converter = BoolConverters.Or,
                Bindings =
                {
                    new TemplateBinding(MultiComboBox.AllSelectedTextProperty) { Converter = StringConverters.IsNullOrEmpty },
                    new TemplateBinding(MultiComboBox.IsAllSelectedProperty) { Converter = BoolConverters.Not },
                },
            };
            // Clearing the background lets the outer border's background show through behind the
            // selected items.
            selectionScrollViewer.SetValue(TemplatedControl.BackgroundProperty, null, BindingPriority.Template);
            selectionScrollViewer.SetValue(Layoutable.MarginProperty, new Thickness(1d, 0d, 1d, 0d), BindingPriority.Template);
            selectionScrollViewer[!Layoutable.MaxHeightProperty] = new TemplateBinding(MultiComboBox.MaxSelectionBoxHeightProperty);
            selectionScrollViewer[!ScrollViewer.HorizontalScrollBarVisibilityProperty] = new TemplateBinding(MultiComboBox.ScrollbarVisibilityProperty);
            // Vertical scrolling is disabled on the next line, so the selected items can scroll
            // only horizontally; this attached behavior is switched on for that same viewer.
            selectionScrollViewer.SetValue(HorizontalWheelBehavior.EnableProperty, true, BindingPriority.Template);
            // MaxSelectionBoxHeight caps the height, and with vertical scrolling off, content
            // taller than that cap is clipped rather than scrolled.
            selectionScrollViewer.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Disabled, BindingPriority.Template);

            var selectedItemList = new MultiComboBoxSelectedItemList();
            selectionScrollViewer.Content = selectedItemList;
            selectedItemList.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
            selectedItemList[!ItemsControl.ItemTemplateProperty] = new TemplateBinding(MultiComboBox.EffectiveSelectedItemTemplateProperty);
            // The list shows the control's SelectedItems; its item template and panel come from
            // the control's Effective properties rather than fixed values here.
            selectedItemList[!ItemsControl.ItemsSourceProperty] = new TemplateBinding(MultiComboBox.SelectedItemsProperty);
            // An ordinary Binding with a TemplatedParent source is used because the path names a
            // member called Remove rather than an Avalonia property, which TemplateBinding can
            // target.
            selectedItemList[!MultiComboBoxSelectedItemList.RemoveCommandProperty] = new Binding("Remove")
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent),
            };
            selectedItemList[!ItemsControl.ItemsPanelProperty] = new TemplateBinding(MultiComboBox.EffectiveSelectedItemsPanelProperty);

            var innerRightPresenter = new ContentPresenter();
            grid.Children.Add(innerRightPresenter);
            innerRightPresenter.SetValue(Grid.ColumnProperty, 2, BindingPriority.Template);
            innerRightPresenter.SetValue(Layoutable.MarginProperty, new Thickness(8d, 0d, 8d, 0d), BindingPriority.Template);
            innerRightPresenter.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
            innerRightPresenter.SetValue(InputElement.IsHitTestVisibleProperty, false, BindingPriority.Template);
            innerRightPresenter[!ContentPresenter.ContentProperty] = new TemplateBinding(MultiComboBox.InnerRightContentProperty);
            innerRightPresenter[!ContentPresenter.ForegroundProperty] = new DynamicResourceExtension("TextBoxInnerForeground");
            innerRightPresenter[!Visual.IsVisibleProperty] = new TemplateBinding(MultiComboBox.InnerRightContentProperty) { Converter = ObjectConverters.IsNotNull };

            // As a later child of the same Panel, this border is drawn over the main border and
            // sized by its own margin rather than by the grid.
            var focusBorderElement = new Border { Name = "FocusBorderElement" };
            reservedSpaceForFocus.Children.Add(focusBorderElement);
            focusBorderElement.RegisterInNameScope(scope);
            // Margin and thickness are read once from resources at build time; the 7-unit corner
            // radius is fixed in code.
            focusBorderElement.SetValue(Layoutable.MarginProperty, parent.FindResource("FocusBorderMargin"), BindingPriority.Template);
            focusBorderElement.SetValue(Border.BorderThicknessProperty, parent.FindResource("FocusBorderThickness"), BindingPriority.Template);
            focusBorderElement.SetValue(Border.CornerRadiusProperty, new CornerRadius(7d, 7d, 7d, 7d), BindingPriority.Template);

            var popup = new Popup { Name = "PART_Popup" };
            // A Popup renders its child in a separate overlay, so placing it in the Panel adds
            // nothing to the control's own layout.
            reservedSpaceForFocus.Children.Add(popup);
            popup.RegisterInNameScope(scope);
            popup[!Layoutable.MaxHeightProperty] = new TemplateBinding(MultiComboBox.MaxDropDownHeightProperty);
            popup.SetValue(Popup.IsLightDismissEnabledProperty, true, BindingPriority.Template);
            popup.SetValue(Popup.OverlayDismissEventPassThroughProperty, false, BindingPriority.Template);
            // TwoWay lets a light dismiss, which closes the popup, write false back to
            // IsDropDownOpen, keeping the control's state in step.
            popup[!Popup.IsOpenProperty] = new TemplateBinding(MultiComboBox.IsDropDownOpenProperty) { Mode = BindingMode.TwoWay };
            popup.SetValue(Popup.PlacementTargetProperty, border, BindingPriority.Template);
            // Clicks on the main border pass through the dismiss overlay to the border, while
            // OverlayDismissEventPassThrough false keeps other outside clicks from reaching what
            // lies under the overlay.
            popup[!Popup.OverlayInputPassThroughElementProperty] = new Binding { Source = border };
            popup.SetValue(Popup.InheritsTransformProperty, true, BindingPriority.Template);
            popup.SetValue(Popup.PlacementProperty, PlacementMode.AnchorAndGravity, BindingPriority.Template);
            // Bottom anchor with bottom gravity places the popup's top edge at the border's bottom
            // edge and lets it extend downward; VerticalOffset then shifts it from there.
            popup.SetValue(Popup.PlacementAnchorProperty, PopupAnchor.Bottom, BindingPriority.Template);
            popup.SetValue(Popup.PlacementGravityProperty, PopupGravity.Bottom, BindingPriority.Template);
            popup.SetValue(Popup.HorizontalOffsetProperty, 0d, BindingPriority.Template);
            // The converter combines the control's current width with the PopupSideMarginWidth
            // resource; the Bounds.Width binding recomputes it on each resize, while the resource
            // value is captured once at build time.
            popup[!Layoutable.MinWidthProperty] = new MultiBinding
            {
                Converter = DalvimexMultiConverters.TotalWidthConverter,
                Bindings =
                {
                    new Binding("Bounds.Width") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent) },
                    new Binding { Source = parent.FindResource("PopupSideMarginWidth") },
                },
            };
            // The converter receives, in this order, the selected index, item height, initial
            // first-item distance, MaxDropDownHeight and trim height; the two TemplatedParent
            // bindings update on change, while the three resources are captured at build time.
            popup[!Popup.VerticalOffsetProperty] = new MultiBinding
            {
                Converter = DalvimexMultiConverters.SelectedIndexToPopupOffsetConverter,
                Bindings =
                {
                    new Binding("SelectedIndex") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent) },
                    new Binding { Source = parent.FindResource("ComboBoxItemHeight") },
                    new Binding { Source = parent.FindResource("InitialFirstItemDistance") },
                    new Binding("MaxDropDownHeight") { RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent) },
                    new Binding { Source = parent.FindResource("PopupTrimHeight") },
                },
            };

            var popupBorder = new Border();
            popup.Child = popupBorder;
            // All popup chrome comes from dynamic resources, so it restyles when the theme's
            // resources change while open or closed.
            popupBorder[!Border.BackgroundProperty] = new DynamicResourceExtension("PopupBackgroundBrush");
            popupBorder[!Border.BorderBrushProperty] = new DynamicResourceExtension("MenuFlyoutPresenterBorderBrush");
            popupBorder[!Border.BorderThicknessProperty] = new DynamicResourceExtension("MenuFlyoutPresenterBorderThickness");
            popupBorder[!Border.CornerRadiusProperty] = new DynamicResourceExtension("LayoutCornerRadius");
            popupBorder[!Layoutable.MarginProperty] = new DynamicResourceExtension("PopupMargin");
            popupBorder[!Decorator.PaddingProperty] = new DynamicResourceExtension("PopupPadding");
            popupBorder[!Border.BoxShadowProperty] = new DynamicResourceExtension("PopupShadow");

            var dockPanel = new DockPanel();
            popupBorder.Child = dockPanel;
            // DockPanel lays out children in order: the top presenter, select-all item and
            // separator stack at the top, the bottom presenter docks at the bottom, and the scroll
            // viewer, as the last child, fills what remains, so it must stay last.
            dockPanel.SetValue(DockPanel.LastChildFillProperty, true, BindingPriority.Template);

            var popupTopPresenter = new ContentPresenter();
            dockPanel.Children.Add(popupTopPresenter);
            popupTopPresenter[!ContentPresenter.ContentProperty] = new TemplateBinding(MultiComboBox.PopupInnerTopContentProperty);
            popupTopPresenter.SetValue(DockPanel.DockProperty, Dock.Top, BindingPriority.Template);

            var selectAllItem = new MultiComboBoxSelectAllItem { Name = "PART_SelectAllItem" };
            dockPanel.Children.Add(selectAllItem);
            selectAllItem.RegisterInNameScope(scope);
            selectAllItem.SetValue(DockPanel.DockProperty, Dock.Top, BindingPriority.Template);
            // The select-all row and the separator below it share this condition, so both vanish
            // together when SelectAllText is null or empty.
            selectAllItem[!Visual.IsVisibleProperty] = new TemplateBinding(MultiComboBox.SelectAllTextProperty) { Converter = StringConverters.IsNotNullOrEmpty };
            selectAllItem.SetValue(InputElement.FocusableProperty, true, BindingPriority.Template);
            // Focusable but not a tab stop, so it can receive focus by pointer or directional
            // navigation while Tab skips it.
            selectAllItem.SetValue(InputElement.IsTabStopProperty, false, BindingPriority.Template);
            selectAllItem[!ContentControl.ContentProperty] = new TemplateBinding(MultiComboBox.SelectAllTextProperty);

            var separator = new Separator();
            dockPanel.Children.Add(separator);
            separator.SetValue(DockPanel.DockProperty, Dock.Top, BindingPriority.Template);
            separator[!Visual.IsVisibleProperty] = new TemplateBinding(MultiComboBox.SelectAllTextProperty) { Converter = StringConverters.IsNotNullOrEmpty };

            var popupBottomPresenter = new ContentPresenter();
            dockPanel.Children.Add(popupBottomPresenter);
            popupBottomPresenter[!ContentPresenter.ContentProperty] = new TemplateBinding(MultiComboBox.PopupInnerBottomContentProperty);
            popupBottomPresenter.SetValue(DockPanel.DockProperty, Dock.Bottom, BindingPriority.Template);

            var itemsScrollViewer = new ScrollViewer();
            dockPanel.Children.Add(itemsScrollViewer);
            // Marks a shared-size scope so grid columns with a SharedSizeGroup inside item
            // containers line up across all items.
            itemsScrollViewer.SetValue(Grid.IsSharedSizeScopeProperty, true, BindingPriority.Template);
            itemsScrollViewer.SetValue(Layoutable.MarginProperty, new Thickness(0d, 0d, 0d, 0d), BindingPriority.Template);
            // These bind to the ScrollViewer attached properties as set on the templated
            // MultiComboBox, so the control decides the drop-down's scroll bars.
            itemsScrollViewer[!ScrollViewer.HorizontalScrollBarVisibilityProperty] = new TemplateBinding(ScrollViewer.HorizontalScrollBarVisibilityProperty);
            itemsScrollViewer[!ScrollViewer.VerticalScrollBarVisibilityProperty] = new TemplateBinding(ScrollViewer.VerticalScrollBarVisibilityProperty);

            var itemsPresenter = new ItemsPresenter { Name = "PART_ItemsPresenter" };
            itemsScrollViewer.Content = itemsPresenter;
            itemsPresenter.RegisterInNameScope(scope);
            // TabNavigation None keeps Tab from stepping through the items inside the list.
            itemsPresenter.SetValue(KeyboardNavigation.TabNavigationProperty, KeyboardNavigationMode.None, BindingPriority.Template);
            itemsPresenter.SetValue(Layoutable.MarginProperty, new Thickness(0d, 0d, 0d, 0d), BindingPriority.Template);
            itemsPresenter.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.Template);
            // The items panel comes from the control's own ItemsPanel property.
            itemsPresenter[!ItemsPresenter.ItemsPanelProperty] = new TemplateBinding(ItemsControl.ItemsPanelProperty);

            // The root Panel is returned; the popup, focus border and main border all hang under
            // it.
            return reservedSpaceForFocus;
        }
    }
}

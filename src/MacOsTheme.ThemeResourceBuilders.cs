/*
 * Builds, in code, the control template and resources that the macOS-style theme uses. The tree
 * item template is a StackPanel with two rows. The first is a bordered header grid holding an
 * expand chevron and the header content. The second is the child items presenter, shown only while
 * the item is expanded. Each named part is registered in the supplied name scope so the templated
 * item can look it up. The remaining factories take an IServiceProvider and return a fresh
 * geometry, font family or gradient brush on every call, and the brushes take their stop colors
 * from dynamic resources.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;

namespace Daldevel.AvaloniaTheme.MacOS.Internal
{
    internal partial class MacOsTheme : Avalonia.Styling.Styles
    {
        /// <summary>
        /// Stateless holder of factory methods: none of them keeps a field, and every call builds
        /// new objects.
        /// </summary>
        private static class ThemeResourceBuilders
        {
            /// <summary>
            /// Resources are looked up through FindResource on the given item, so they must be
            /// reachable from that item's resource scope. Because of the `as` casts, a missing
            /// converter or chevron theme becomes null instead of throwing.
            /// </summary>
            public static Control BuildTreeViewItemTemplate(TreeViewItem treeViewItem, INameScope nameScope)
            {
                // Vertical stacking puts the header row first and the items presenter below it, so
                // child items appear under their parent's header.
                StackPanel stackPanel = new StackPanel();

                Border layoutRoot = new Border();
                stackPanel.Children.Add(layoutRoot);
                layoutRoot.Name = "PART_LayoutRoot";
                // The string registered here must match the part name that template lookups ask
                // the name scope for; Name alone is not what they search.
                nameScope.Register("PART_LayoutRoot", layoutRoot);
                layoutRoot.Classes.Add("TreeViewItemLayoutRoot");
                // Template priority lets values set on the TreeViewItem itself, directly or by
                // styles, flow into this border.
                layoutRoot.Bind(Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty), BindingPriority.Template);
                layoutRoot.Bind(Border.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty), BindingPriority.Template);
                layoutRoot.Bind(Border.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty), BindingPriority.Template);
                layoutRoot.Bind(Border.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty), BindingPriority.Template);
                layoutRoot.Bind(Layoutable.MinHeightProperty, new TemplateBinding(Layoutable.MinHeightProperty), BindingPriority.Template);
                // Marks this border, not the whole StackPanel, as the template's focus target.
                // That way focus visuals frame only the header row and not the expanded children
                // below it.
                layoutRoot.SetValue(TemplatedControl.IsTemplateFocusTargetProperty, true, BindingPriority.Template);

                Grid header = new Grid();
                layoutRoot.Child = header;
                header.Name = "PART_Header";
                nameScope.Register("PART_Header", header);
                // Two columns: the Auto column sizes to the chevron, and the star column gives all
                // remaining width to the header presenter in column 1.
                ColumnDefinitions columnDefinitions = new ColumnDefinitions();
                columnDefinitions.Capacity = 2;
                columnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
                columnDefinitions.Add(new ColumnDefinition(1.0, GridUnitType.Star));
                header.ColumnDefinitions = columnDefinitions;
                // The header margin is computed from the item's Level by the converter resource.
                // If that resource is absent or is not an IValueConverter, the `as` cast leaves
                // Converter null.
                header.Bind(Layoutable.MarginProperty, new TemplateBinding(TreeViewItem.LevelProperty)
                {
                    Mode = BindingMode.OneWay,
                    Converter = treeViewItem.FindResource("TreeViewItemLeftMarginConverter") as IValueConverter
                }, BindingPriority.Template);

                Panel chevronContainer = new Panel();
                header.Children.Add(chevronContainer);
                chevronContainer.Name = "PART_ExpandCollapseChevronContainer";
                nameScope.Register("PART_ExpandCollapseChevronContainer", chevronContainer);
                // The pattern match applies the margin only when the resource exists and is a
                // Thickness; otherwise the container keeps its default margin.
                if (treeViewItem.FindResource("TreeViewItemChevronMargin") is Thickness chevronMargin)
                {
                    chevronContainer.SetValue(Layoutable.MarginProperty, chevronMargin, BindingPriority.Template);
                }

                ToggleButton chevron = new ToggleButton();
                chevronContainer.Children.Add(chevron);
                chevron.Name = "PART_ExpandCollapseChevron";
                nameScope.Register("PART_ExpandCollapseChevron", chevron);
                // If the chevron theme resource is missing, `as` yields null and the toggle is
                // given no explicit theme.
                chevron.SetValue(StyledElement.ThemeProperty, treeViewItem.FindResource("FluentTreeViewExpandCollapseChevron") as ControlTheme, BindingPriority.Template);
                // Not focusable, so keyboard focus stays on the tree item rather than moving to
                // the toggle.
                chevron.SetValue(InputElement.FocusableProperty, false, BindingPriority.Template);
                // TwoWay makes clicking the chevron write IsExpanded back to the item, while
                // expanding from code updates the toggle's checked state.
                chevron.Bind(ToggleButton.IsCheckedProperty, new TemplateBinding(TreeViewItem.IsExpandedProperty)
                {
                    Mode = BindingMode.TwoWay
                }, BindingPriority.Template);

                ContentPresenter headerPresenter = new ContentPresenter();
                header.Children.Add(headerPresenter);
                headerPresenter.Name = "PART_HeaderPresenter";
                nameScope.Register("PART_HeaderPresenter", headerPresenter);
                // Column 1 is the star column defined above, so the header fills the space right
                // of the chevron.
                headerPresenter.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);
                headerPresenter.SetValue(InputElement.FocusableProperty, false, BindingPriority.Template);
                // A non-null background makes the presenter hit-testable across its whole area,
                // not only where header content is drawn.
                headerPresenter.SetValue(ContentPresenter.BackgroundProperty, new ImmutableSolidColorBrush(16777215U), BindingPriority.Template);
                headerPresenter.Bind(ContentPresenter.ContentProperty, new TemplateBinding(HeaderedItemsControl.HeaderProperty), BindingPriority.Template);
                headerPresenter.Bind(ContentPresenter.ContentTemplateProperty, new TemplateBinding(HeaderedItemsControl.HeaderTemplateProperty), BindingPriority.Template);
                headerPresenter.Bind(Layoutable.HorizontalAlignmentProperty, new TemplateBinding(Layoutable.HorizontalAlignmentProperty), BindingPriority.Template);
                headerPresenter.Bind(Layoutable.VerticalAlignmentProperty, new TemplateBinding(Layoutable.VerticalAlignmentProperty), BindingPriority.Template);
                // The item's Padding becomes the presenter's Margin, spacing the header content
                // inside the border.
                headerPresenter.Bind(Layoutable.MarginProperty, new TemplateBinding(TemplatedControl.PaddingProperty), BindingPriority.Template);

                ItemsPresenter itemsPresenter = new ItemsPresenter();
                stackPanel.Children.Add(itemsPresenter);
                itemsPresenter.Name = "PART_ItemsPresenter";
                nameScope.Register("PART_ItemsPresenter", itemsPresenter);
                // Child items are shown only while IsExpanded is true. An invisible presenter
                // takes no layout space, so collapsing shrinks the StackPanel to the header row.
                itemsPresenter.Bind(Visual.IsVisibleProperty, new TemplateBinding(TreeViewItem.IsExpandedProperty), BindingPriority.Template);
                itemsPresenter.Bind(ItemsPresenter.ItemsPanelProperty, new TemplateBinding(ItemsControl.ItemsPanelProperty), BindingPriority.Template);

                // The StackPanel is the template root; the named parts are reached through the
                // name scope, not through this return value.
                return stackPanel;
            }

            /// <summary>
            /// The service provider is ignored, and the path string is parsed again on every call,
            /// so each caller receives its own geometry instance.
            /// </summary>
            public static object BuildChevronUpGeometry(IServiceProvider serviceProvider)
            {
                return StreamGeometry.Parse("M257.2,177.4c-8.3,0-16.6-3.2-23-9.5l-89.4-89.4-89.4,89.4c-12.7,12.7-33.3,12.7-46,0-12.7-12.7-12.7-33.3,0-46L121.9,9.5c12.7-12.7,33.3-12.7,46,0l112.4,112.4c12.7,12.7,12.7,33.3,0,46s-14.7,9.5-23,9.5Z");
            }

            /// <summary>
            /// Same pattern as the other geometry builders: parse the path data once per call and
            /// return it as object.
            /// </summary>
            public static object BuildCheckMarkGeometry(IServiceProvider serviceProvider)
            {
                return StreamGeometry.Parse("M 1145.607177734375,430 C1145.607177734375,430 1141.449951171875,435.0772705078125 1141.449951171875,435.0772705078125 1141.449951171875,435.0772705078125 1139.232177734375,433.0999755859375 1139.232177734375,433.0999755859375 1139.232177734375,433.0999755859375 1138,434.5538330078125 1138,434.5538330078125 1138,434.5538330078125 1141.482177734375,438 1141.482177734375,438 1141.482177734375,438 1141.96875,437.9375 1141.96875,437.9375 1141.96875,437.9375 1147,431.34619140625 1147,431.34619140625 1147,431.34619140625 1145.607177734375,430 1145.607177734375,430 z");
            }

            /// <summary>
            /// Parsed per call like the other geometries; the argument is not used.
            /// </summary>
            public static object BuildCloseGeometry(IServiceProvider serviceProvider)
            {
                return StreamGeometry.Parse("M306.9,282.54l58.7-58.7c7.81-7.81,7.81-20.47,0-28.28-7.81-7.81-20.47-7.81-28.29,0l-58.7,58.7-58.7-58.7c-7.81-7.81-20.47-7.81-28.28,0s-7.81,20.47,0,28.28l58.7,58.7-58.7,58.7c-7.81,7.81-7.81,20.47,0,28.29,3.91,3.91,9.02,5.86,14.14,5.86s10.24-1.95,14.14-5.86l58.7-58.7,58.7,58.7c3.91,3.91,9.02,5.86,14.14,5.86s10.24-1.95,14.14-5.86c7.81-7.81,7.81-20.47,0-28.29l-58.7-58.7Z");
            }

            /// <summary>
            /// Parsed per call; the geometry's coordinates are returned as written, with no scaling
            /// applied here.
            /// </summary>
            public static object BuildEyeGeometry(IServiceProvider serviceProvider)
            {
                return StreamGeometry.Parse("M12 4.5C7 4.5 2.73 7.61 1 12C2.73 16.39 7 19.5 12 19.5C17 19.5 21.27 16.39 23 12C21.27 7.61 17 4.5 12 4.5ZM12 17C9.24 17 7 14.76 7 12C7 9.24 9.24 7 12 7C14.76 7 17 9.24 17 12C17 14.76 14.76 17 12 17ZM12 9C10.34 9 9 10.34 9 12C9 13.66 10.34 15 12 15C13.66 15 15 13.66 15 12C15 10.34 13.66 9 12 9Z");
            }

            /// <summary>
            /// Parsed per call; its path contains several closed subpaths, each starting with M and
            /// ending with Z.
            /// </summary>
            public static object BuildEyeOffGeometry(IServiceProvider serviceProvider)
            {
                return StreamGeometry.Parse("M12 7C14.76 7 17 9.24 17 12C17 12.65 16.87 13.26 16.64 13.83L19.56 16.75C21.07 15.49 22.26 13.86 22.99 12C21.26 7.61 16.99 4.5 11.99 4.5C10.59 4.5 9.25 4.75 8.01 5.2L10.17 7.36C10.74 7.13 11.35 7 12 7ZM2 4.27L4.74 7.01C3.08 8.3 1.78 10.02 1 12C2.73 16.39 7 19.5 12 19.5C13.55 19.5 15.03 19.2 16.38 18.66L19.73 22L21 20.73L3.27 3L2 4.27ZM7.53 9.8L9.08 11.35C9.03 11.56 9 11.78 9 12C9 13.66 10.34 15 12 15C12.22 15 12.44 14.97 12.65 14.92L14.2 16.47C13.53 16.8 12.79 17 12 17C9.24 17 7 14.76 7 12C7 11.21 7.2 10.47 7.53 9.8ZM11.84 9.02L14.99 12.17L15.01 12.01C15.01 10.35 13.67 9.01 12.01 9.01L11.84 9.02Z");
            }

            /// <summary>
            /// Parsed per call; this path is built from several rectangles written with H and V
            /// segments.
            /// </summary>
            public static object BuildKeyboardGeometry(IServiceProvider serviceProvider)
            {
                return StreamGeometry.Parse("M175.04,0H15C6.72,0,0,6.72,0,15V154.93C0,163.21,6.72,169.93,15,169.93H175.04C183.32,169.93,190.04,163.21,190.04,154.93V15C190.04,6.72,183.32,0,175.04,0Z M176.42,137.88C176.42,144.08,171.39,149.11,165.19,149.11H23.71C17.51,149.11,12.48,144.08,12.48,137.88V49.9C12.48,43.7,17.51,38.67,23.71,38.67H165.19C171.39,38.67,176.42,43.7,176.42,49.9V137.88Z M129.64,55.46H146.02V71.84H129.64Z M99.71,55.46H116.09V71.84H99.71Z M69.78,55.46H86.16V71.84H69.78Z M129.64,84.96H146.02V101.34H129.64Z M99.71,84.96H116.09V101.34H99.71Z M69.78,84.96H86.16V101.34H69.78Z M39.85,84.96H56.23V101.34H39.85Z M99.42,114.76H115.8V131.14H99.42Z M69.49,114.76H85.87V131.14H69.49Z M39.56,114.76H55.94V131.14H39.56Z");
            }

            public static object BuildDefaultFontFamily(IServiceProvider serviceProvider)
            {
                // The null-conditional operators let a null provider, or one without an
                // IUriContext, produce a null base URI, and the font family is still created
                // without it.
                IUriContext uriContext = serviceProvider?.GetService(typeof(IUriContext)) as IUriContext;
                // The comma-separated names form a fallback list: the first family that resolves
                // is used, ending with the generic sans-serif.
                return new FontFamily(uriContext?.BaseUri, "SF Pro Text, Inter, Helvetica Neue, Segoe UI, sans-serif");
            }

            /// <summary>
            /// Vertical two-stop gradient whose colors are bound to dynamic resources. When those
            /// resource values change, for example on a theme variant switch, the brush follows
            /// without being rebuilt.
            /// </summary>
            public static object BuildControlBorderBrush(IServiceProvider serviceProvider)
            {
                LinearGradientBrush linearGradientBrush = new LinearGradientBrush();
                // Relative points (0,0) to (0,1) run the gradient from top to bottom over whatever
                // bounds the brush paints, independent of the control's size.
                linearGradientBrush.StartPoint = new RelativePoint(0.0, 0.0, RelativeUnit.Relative);
                linearGradientBrush.EndPoint = new RelativePoint(0.0, 1.0, RelativeUnit.Relative);

                GradientStop topStop = new GradientStop();
                topStop.Offset = 0.0;
                // ProvideValue resolves the dynamic resource against the resource context of the
                // given service provider, and the stop binds to the result instead of copying a
                // fixed color.
                topStop.Bind(GradientStop.ColorProperty, new DynamicResourceExtension("ControlBorderLowColor").ProvideValue(serviceProvider));
                linearGradientBrush.GradientStops.Add(topStop);

                GradientStop bottomStop = new GradientStop();
                bottomStop.Offset = 1.0;
                // The bottom stop at offset 1.0 takes its own resource key, so the colors at the
                // two ends can differ per theme.
                bottomStop.Bind(GradientStop.ColorProperty, new DynamicResourceExtension("ControlBorderMidColor").ProvideValue(serviceProvider));
                linearGradientBrush.GradientStops.Add(bottomStop);

                return linearGradientBrush;
            }

            /// <summary>
            /// Same construction as the border brush, with different resource keys for the accent
            /// button's top and bottom colors.
            /// </summary>
            public static object BuildAccentButtonBackgroundBrush(IServiceProvider serviceProvider)
            {
                LinearGradientBrush linearGradientBrush = new LinearGradientBrush();
                linearGradientBrush.StartPoint = new RelativePoint(0.0, 0.0, RelativeUnit.Relative);
                linearGradientBrush.EndPoint = new RelativePoint(0.0, 1.0, RelativeUnit.Relative);

                GradientStop topStop = new GradientStop();
                topStop.Offset = 0.0;
                topStop.Bind(GradientStop.ColorProperty, new DynamicResourceExtension("AccentButtonTopColor").ProvideValue(serviceProvider));
                linearGradientBrush.GradientStops.Add(topStop);

                GradientStop bottomStop = new GradientStop();
                bottomStop.Offset = 1.0;
                // Offsets 0.0 and 1.0 pin the two colors to the top and bottom edges, and the
                // renderer interpolates between them.
                bottomStop.Bind(GradientStop.ColorProperty, new DynamicResourceExtension("AccentButtonBottomColor").ProvideValue(serviceProvider));
                linearGradientBrush.GradientStops.Add(bottomStop);

                return linearGradientBrush;
            }
        }
    }
}

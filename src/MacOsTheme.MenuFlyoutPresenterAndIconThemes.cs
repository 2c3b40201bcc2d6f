/*
 * Builds in code the control themes and templates for menu flyout presenters and for small scaled
 * content. The presenter layout nests a bordered root, a themed scroll viewer and an items
 * presenter, and registers the named parts in the supplied name scope so the templated control can
 * find them. The horizontal theme builds on the existing MenuFlyoutPresenter theme and replaces
 * only the minimum width and the items panel. The scaled content theme fixes a 10 by 10 box whose
 * viewbox shrinks content but never enlarges it.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Converters;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Styling;

namespace Daldevel.AvaloniaTheme.MacOS.Internal;

internal partial class MacOsTheme : Styles
{
    /// <summary>
    /// Returns the border root as the template's visual tree, and the caller's name scope receives
    /// both named parts.
    /// </summary>
    private Control BuildMenuFlyoutPresenterLayout(INameScope nameScope)
    {
        var layoutRoot = new Border { Name = "LayoutRoot" };
        nameScope.Register("LayoutRoot", layoutRoot);
        // The margin is read once from a static resource at Template priority, while the padding
        // and shadow below use dynamic resources so they follow resource changes at runtime.
        layoutRoot.SetValue(Layoutable.MarginProperty, FindStaticResource("PopupMargin"), BindingPriority.Template);
        layoutRoot[!Border.BackgroundProperty] = new TemplateBinding(TemplatedControl.BackgroundProperty);
        layoutRoot[!Border.BorderBrushProperty] = new TemplateBinding(TemplatedControl.BorderBrushProperty);
        layoutRoot[!Border.BorderThicknessProperty] = new TemplateBinding(TemplatedControl.BorderThicknessProperty);
        layoutRoot[!Decorator.PaddingProperty] = new DynamicResourceExtension("MenuFlyoutPadding");
        layoutRoot[!Border.CornerRadiusProperty] = new TemplateBinding(TemplatedControl.CornerRadiusProperty);
        layoutRoot[!Border.BoxShadowProperty] = new DynamicResourceExtension("PopupShadow");
        // Binding size limits and alignment to the presenter's own values makes constraints set on
        // the presenter apply to the visible border.
        layoutRoot[!Layoutable.MaxWidthProperty] = new TemplateBinding(Layoutable.MaxWidthProperty);
        layoutRoot[!Layoutable.MinHeightProperty] = new TemplateBinding(Layoutable.MinHeightProperty);
        layoutRoot[!Layoutable.HorizontalAlignmentProperty] = new TemplateBinding(Layoutable.HorizontalAlignmentProperty);

        var scrollViewer = new ScrollViewer();
        layoutRoot.Child = scrollViewer;
        scrollViewer.SetValue(StyledElement.ThemeProperty, FindStaticResource("FluentMenuScrollViewer"), BindingPriority.Template);
        scrollViewer[!ScrollViewer.HorizontalScrollBarVisibilityProperty] = new TemplateBinding(ScrollViewer.HorizontalScrollBarVisibilityProperty);
        scrollViewer[!ScrollViewer.VerticalScrollBarVisibilityProperty] = new TemplateBinding(ScrollViewer.VerticalScrollBarVisibilityProperty);

        var itemsPresenter = new ItemsPresenter { Name = "PART_ItemsPresenter" };
        scrollViewer.Content = itemsPresenter;
        // Registered under the same name as the control so that part lookups in this template's
        // scope resolve to this presenter.
        nameScope.Register("PART_ItemsPresenter", itemsPresenter);
        itemsPresenter[!ItemsPresenter.ItemsPanelProperty] = new TemplateBinding(ItemsControl.ItemsPanelProperty);
        itemsPresenter[!Layoutable.MarginProperty] = new DynamicResourceExtension("MenuFlyoutScrollerMargin");
        // Continue mode lets Tab move through the items in turn and then leave the presenter.
        itemsPresenter.SetValue(KeyboardNavigation.TabNavigationProperty, KeyboardNavigationMode.Continue, BindingPriority.Template);
        // Grid columns that use a SharedSizeGroup inside different items resolve to one common
        // width within this scope.
        itemsPresenter.SetValue(Grid.IsSharedSizeScopeProperty, true, BindingPriority.Template);

        return layoutRoot;
    }

    private ControlTheme CreateHorizontalMenuFlyoutPresenterTheme()
    {
        // Inherits every setter of the theme keyed by the MenuFlyoutPresenter type, so only the
        // two setters added here differ.
        var theme = new ControlTheme(typeof(MenuFlyoutPresenter))
        {
            BasedOn = (ControlTheme?)FindStaticResource(typeof(MenuFlyoutPresenter)),
        };
        theme.Setters.Add(new Setter(Layoutable.MinWidthProperty, new DynamicResourceExtension("HorizontalMenuFlyoutThemeMinWidth")));
        // The FuncTemplate calls the builder for each presenter that needs a panel, so no
        // StackPanel instance is shared.
        theme.Setters.Add(new Setter(ItemsControl.ItemsPanelProperty, new FuncTemplate<Panel?>(BuildHorizontalItemsPanel)));
        return theme;
    }

    private static Panel? BuildHorizontalItemsPanel()
    {
        var panel = new StackPanel();
        panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal, BindingPriority.Template);
        return panel;
    }

    private static PlatformKeyGestureConverter CreatePlatformKeyGestureConverter()
    {
        return new PlatformKeyGestureConverter();
    }

    private static ControlTheme CreateScaledContentControlTheme()
    {
        var theme = new ControlTheme(typeof(ContentControl));
        // A fixed 10 by 10 box. The viewbox template below fits its content into this box.
        theme.Setters.Add(new Setter(Layoutable.WidthProperty, 10d));
        theme.Setters.Add(new Setter(Layoutable.HeightProperty, 10d));
        theme.Setters.Add(new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<ContentControl>((_, nameScope) => BuildScaledContentLayout(nameScope))));
        return theme;
    }

    private static Control BuildScaledContentLayout(INameScope nameScope)
    {
        var viewbox = new Viewbox();
        // DownOnly only ever shrinks, with uniform scaling. A 20 by 16 icon scales by 0.5 to 10 by
        // 8, while an 8 by 8 icon stays 8 by 8 and is centred.
        viewbox.SetValue(Viewbox.StretchDirectionProperty, StretchDirection.DownOnly, BindingPriority.Template);
        viewbox.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center, BindingPriority.Template);
        viewbox.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);

        var contentPresenter = new ContentPresenter { Name = "PART_ContentPresenter" };
        viewbox.Child = contentPresenter;
        nameScope.Register("PART_ContentPresenter", contentPresenter);
        // Carries the control's Content into the presenter, which the viewbox then scales.
        contentPresenter[!ContentPresenter.ContentProperty] = new TemplateBinding(ContentControl.ContentProperty);

        return viewbox;
    }
}

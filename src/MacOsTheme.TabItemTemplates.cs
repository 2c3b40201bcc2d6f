/*
 * Builds the visual trees for tab item templates in code rather than markup, in two layouts,
 * horizontal and vertical. Each builder gets a name scope from the service provider, registers its
 * named parts there, and uses the same header presenter helper. The presenter takes its padding,
 * alignment, brushes, corners and header from the templated tab item through template bindings.
 * Theme values come either from live resource lookups or from static resources resolved once
 * through SetTemplateValue.
 */
namespace Daldevel.AvaloniaTheme.MacOS.Internal;

using global::System;
using global::Avalonia;
using global::Avalonia.Controls;
using global::Avalonia.Controls.Presenters;
using global::Avalonia.Controls.Primitives;
using global::Avalonia.Data;
using global::Avalonia.Layout;
using global::Avalonia.Markup.Xaml.MarkupExtensions;
using global::Avalonia.Media.Immutable;
using global::Avalonia.Styling;

internal partial class MacOsTheme : Styles
{
    private static partial class XamlBuilders
    {
        /// <summary>
        /// A Panel overlaps its children, and each later child draws above the earlier ones. So the
        /// divider sits at the bottom, the outer border with the header is above it, and the focus
        /// border is on top.
        /// </summary>
        public static object BuildHorizontalTabItemTemplate(IServiceProvider serviceProvider)
        {
            // A null provider or a missing scope leaves nameScope null. Every Register call is
            // then skipped, although each element still gets its Name.
            var nameScope = serviceProvider?.GetService(typeof(INameScope)) as INameScope;

            var panel = new Panel();
            panel.BeginInit();

            var tabDivider = new Border();
            tabDivider.BeginInit();
            panel.Children.Add(tabDivider);
            tabDivider.Name = "TabDivider";
            nameScope?.Register("TabDivider", tabDivider);
            // With a 12-unit height, vertical centering and only a 1-unit right border, the
            // divider is a short vertical line at the tab's right edge.
            tabDivider.SetValue(Layoutable.HeightProperty, 12d, BindingPriority.Template);
            tabDivider.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
            tabDivider.SetValue(Border.BackgroundProperty, new ImmutableSolidColorBrush(16777215u), BindingPriority.Template);
            tabDivider.SetValue(Border.BorderThicknessProperty, new Thickness(0, 0, 1, 0), BindingPriority.Template);
            // Because the brush comes from a resource observable, it updates whenever the
            // ForegroundLowBrush resource changes, instead of being fixed when the template is
            // built.
            tabDivider.Bind(Border.BorderBrushProperty, tabDivider.GetResourceObservable("ForegroundLowBrush"), BindingPriority.Template);
            tabDivider.EndInit();

            var outerBorder = new Border();
            outerBorder.BeginInit();
            panel.Children.Add(outerBorder);
            outerBorder.Name = "OuterBorder";
            nameScope?.Register("OuterBorder", outerBorder);
            // A null anchor with TemplateBinding passes the tab item's own BorderBrush and
            // CornerRadius through to this border.
            AvaloniaObjectExtensions.Bind(outerBorder, Border.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty), null);
            outerBorder.Bind(Border.BorderThicknessProperty, outerBorder.GetResourceObservable("TabItemOuterBorderThickness"), BindingPriority.Template);
            AvaloniaObjectExtensions.Bind(outerBorder, Border.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty), null);
            // The header presenter becomes this border's single child.
            AddHeaderPresenter(outerBorder, nameScope);
            outerBorder.EndInit();

            var focusBorder = new Border();
            focusBorder.BeginInit();
            panel.Children.Add(focusBorder);
            focusBorder.Name = "FocusBorderElement";
            nameScope?.Register("FocusBorderElement", focusBorder);
            // Negative margins let the focus border extend past the panel, by 1 unit on the left
            // and 3 units on the top, right and bottom.
            focusBorder.SetValue(Layoutable.MarginProperty, new Thickness(-1, -3, -3, -3), BindingPriority.Template);
            // The static resource can resolve to a binding or to a plain value, so
            // SetTemplateValue handles both cases.
            SetTemplateValue(focusBorder, Border.BorderThicknessProperty, new StaticResourceExtension("FocusBorderThickness").ProvideValue(serviceProvider));
            focusBorder.SetValue(Border.CornerRadiusProperty, new CornerRadius(7, 7, 7, 7), BindingPriority.Template);
            focusBorder.EndInit();

            panel.EndInit();
            return panel;
        }

        /// <summary>
        /// The vertical layout has no divider and no outer border. The focus border wraps the
        /// header directly, and its margin comes from a resource instead of fixed numbers.
        /// </summary>
        public static object BuildVerticalTabItemTemplate(IServiceProvider serviceProvider)
        {
            var nameScope = serviceProvider?.GetService(typeof(INameScope)) as INameScope;

            var focusBorder = new Border();
            focusBorder.BeginInit();
            focusBorder.Name = "FocusBorderElement";
            nameScope?.Register("FocusBorderElement", focusBorder);
            SetTemplateValue(focusBorder, Layoutable.MarginProperty, new StaticResourceExtension("FocusBorderMargin").ProvideValue(serviceProvider));
            SetTemplateValue(focusBorder, Border.BorderThicknessProperty, new StaticResourceExtension("FocusBorderThickness").ProvideValue(serviceProvider));
            focusBorder.SetValue(Border.CornerRadiusProperty, new CornerRadius(7, 7, 7, 7), BindingPriority.Template);
            AddHeaderPresenter(focusBorder, nameScope);
            focusBorder.EndInit();
            return focusBorder;
        }

        /// <summary>
        /// Sets the presenter as the decorator's child and registers it as PART_ContentPresenter in
        /// the name scope when one is given.
        /// </summary>
        private static void AddHeaderPresenter(Decorator parent, INameScope? nameScope)
        {
            var presenter = new ContentPresenter();
            presenter.BeginInit();
            parent.Child = presenter;
            presenter.Name = "PART_ContentPresenter";
            nameScope?.Register("PART_ContentPresenter", presenter);
            AvaloniaObjectExtensions.Bind(presenter, ContentPresenter.PaddingProperty, new TemplateBinding(TemplatedControl.PaddingProperty), null);
            AvaloniaObjectExtensions.Bind(presenter, ContentPresenter.HorizontalContentAlignmentProperty, new TemplateBinding(ContentControl.HorizontalContentAlignmentProperty), null);
            AvaloniaObjectExtensions.Bind(presenter, ContentPresenter.VerticalContentAlignmentProperty, new TemplateBinding(ContentControl.VerticalContentAlignmentProperty), null);
            AvaloniaObjectExtensions.Bind(presenter, ContentPresenter.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty), null);
            AvaloniaObjectExtensions.Bind(presenter, ContentPresenter.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty), null);
            AvaloniaObjectExtensions.Bind(presenter, ContentPresenter.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty), null);
            // Content and ContentTemplate are bound to Header and HeaderTemplate, so the tab shows
            // its header here, not its content.
            AvaloniaObjectExtensions.Bind(presenter, ContentPresenter.ContentProperty, new TemplateBinding(HeaderedContentControl.HeaderProperty), null);
            AvaloniaObjectExtensions.Bind(presenter, ContentPresenter.ContentTemplateProperty, new TemplateBinding(HeaderedContentControl.HeaderTemplateProperty), null);
            AvaloniaObjectExtensions.Bind(presenter, ContentPresenter.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty), null);
            // Lets the presenter handle access keys in the header text.
            presenter.SetValue(ContentPresenter.RecognizesAccessKeyProperty, true, BindingPriority.Template);
            presenter.EndInit();
        }

        /// <summary>
        /// Values that are bindings are attached with Bind. Any other value, null included, is
        /// stored directly at Template priority.
        /// </summary>
        private static void SetTemplateValue(AvaloniaObject target, AvaloniaProperty property, object? value)
        {
            if (value is IBinding binding)
            {
                AvaloniaObjectExtensions.Bind(target, property, binding, null);
            }
            else
            {
                target.SetValue(property, value, BindingPriority.Template);
            }
        }
    }
}

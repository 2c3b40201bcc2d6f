/*
 * Builds two pieces of control styling in code: the visual tree for an expander and a control
 * theme for small icons. The expander tree puts a toggle header and a content tray in a dock panel
 * and registers each named part in the template's name scope. The header's checked state and the
 * content's visibility both follow the expander's IsExpanded through two-way template bindings.
 * The small-icon theme limits a content control to 15 by 15 and draws its content through a
 * viewbox that only scales down.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Styling;
using Ursa.Controls;

namespace Daldevel.AvaloniaTheme.MacOS.Internal
{
    internal partial class MacOsTheme : Styles
    {
        /// <summary>
        /// Returns the dock panel root. No DockPanel.Dock value is set, so the content tray, as the
        /// last child, fills whatever space the header leaves.
        /// </summary>
        private static Control BuildExpanderTemplate(INameScope scope)
        {
            var root = new DockPanel();
            root.Bind(Layoutable.MinWidthProperty, new TemplateBinding(Layoutable.MinWidthProperty), BindingPriority.Template);
            root.Bind(Layoutable.MaxWidthProperty, new TemplateBinding(Layoutable.MaxWidthProperty), BindingPriority.Template);

            var header = new ToggleButton { Name = "ExpanderHeader" };
            root.Children.Add(header);
            // Registering the part in the template's name scope, not just setting Name, is what
            // lets template selectors and part lookups find it.
            scope.Register("ExpanderHeader", header);
            header.Bind(Layoutable.MinHeightProperty, new TemplateBinding(Layoutable.MinHeightProperty), BindingPriority.Template);
            header.Bind(TemplatedControl.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty), BindingPriority.Template);
            header.Bind(InputElement.IsEnabledProperty, new TemplateBinding(InputElement.IsEnabledProperty), BindingPriority.Template);
            header.Bind(ContentControl.ContentProperty, new TemplateBinding(HeaderedContentControl.HeaderProperty), BindingPriority.Template);
            header.Bind(ContentControl.ContentTemplateProperty, new TemplateBinding(HeaderedContentControl.HeaderTemplateProperty), BindingPriority.Template);
            // TwoWay makes a header click write its new checked state back to IsExpanded. Without
            // it, clicking would toggle only the button and the expander would stay as it was.
            header.Bind(ToggleButton.IsCheckedProperty, new TemplateBinding(Expander.IsExpandedProperty) { Mode = BindingMode.TwoWay }, BindingPriority.Template);

            // A plain Panel overlays its children in the same space, so the bottom border is drawn
            // over the content area rather than below it.
            var contentTray = new Panel { Name = "ContentTray" };
            root.Children.Add(contentTray);
            scope.Register("ContentTray", contentTray);

            var content = new Border { Name = "ExpanderContent" };
            contentTray.Children.Add(content);
            scope.Register("ExpanderContent", content);
            // Visibility tracks IsExpanded, so collapsing hides the content while the header stays
            // in place. Because the binding is two-way, hiding this border also clears IsExpanded.
            content.Bind(Visual.IsVisibleProperty, new TemplateBinding(Expander.IsExpandedProperty) { Mode = BindingMode.TwoWay }, BindingPriority.Template);
            content.Bind(Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty), BindingPriority.Template);
            content.Bind(Border.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty), BindingPriority.Template);
            content.Bind(Border.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty), BindingPriority.Template);
            content.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.Template);
            content.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Stretch, BindingPriority.Template);
            content.Bind(Decorator.PaddingProperty, new TemplateBinding(TemplatedControl.PaddingProperty), BindingPriority.Template);

            // ContentControl looks for a presenter with the name PART_ContentPresenter, so this
            // exact name must be kept for the expander's content to be shown.
            var presenter = new ContentPresenter { Name = "PART_ContentPresenter" };
            content.Child = presenter;
            scope.Register("PART_ContentPresenter", presenter);
            presenter.Bind(ContentPresenter.ContentProperty, new TemplateBinding(ContentControl.ContentProperty), BindingPriority.Template);
            presenter.Bind(ContentPresenter.ContentTemplateProperty, new TemplateBinding(ContentControl.ContentTemplateProperty), BindingPriority.Template);
            presenter.Bind(ContentPresenter.ForegroundProperty, new TemplateBinding(TemplatedControl.ForegroundProperty), BindingPriority.Template);
            presenter.Bind(ContentPresenter.HorizontalContentAlignmentProperty, new TemplateBinding(ContentControl.HorizontalContentAlignmentProperty), BindingPriority.Template);
            presenter.Bind(ContentPresenter.VerticalContentAlignmentProperty, new TemplateBinding(ContentControl.VerticalContentAlignmentProperty), BindingPriority.Template);

            var bottomBorder = new Border { Name = "BottomBorder" };
            contentTray.Children.Add(bottomBorder);
            scope.Register("BottomBorder", bottomBorder);
            // With only a bottom edge of thickness 1 and opacity 0, this line is invisible until
            // its opacity is raised.
            bottomBorder.SetValue(Visual.OpacityProperty, 0d, BindingPriority.Template);
            bottomBorder.Bind(Border.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty), BindingPriority.Template);
            bottomBorder.SetValue(Border.BorderThicknessProperty, new Thickness(0, 0, 0, 1), BindingPriority.Template);
            bottomBorder.Bind(Border.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty), BindingPriority.Template);

            return root;
        }

        /// <summary>
        /// Creates a theme for any ContentControl. MaxWidth and MaxHeight of 15 limit how large the
        /// icon can be laid out.
        /// </summary>
        private static ControlTheme CreateSmallIconTheme()
        {
            var theme = new ControlTheme(typeof(ContentControl));
            theme.Setters.Add(new Setter(Layoutable.MaxWidthProperty, 15d));
            theme.Setters.Add(new Setter(Layoutable.MaxHeightProperty, 15d));
            theme.Setters.Add(new Setter(TemplatedControl.TemplateProperty,
                new FuncControlTemplate<ContentControl>((_, scope) => BuildSmallIconTemplate(scope))));
            return theme;
        }

        private static Control BuildSmallIconTemplate(INameScope scope)
        {
            var viewbox = new Viewbox();
            // DownOnly, together with the viewbox's default uniform stretch, shrinks large content
            // and leaves small content alone. For example, a 30 by 20 icon limited to 15 by 15
            // becomes 15 by 10, while a 10 by 10 icon stays 10 by 10.
            viewbox.SetValue(Viewbox.StretchDirectionProperty, StretchDirection.DownOnly, BindingPriority.Template);
            viewbox.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center, BindingPriority.Template);
            viewbox.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);

            var presenter = new ContentPresenter { Name = "PART_ContentPresenter" };
            viewbox.Child = presenter;
            scope.Register("PART_ContentPresenter", presenter);
            // Only Content is passed through, so the presenter shows the control's content at its
            // own size before the viewbox scales it.
            presenter.Bind(ContentPresenter.ContentProperty, new TemplateBinding(ContentControl.ContentProperty), BindingPriority.Template);

            return viewbox;
        }
    }
}

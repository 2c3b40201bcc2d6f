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
        /// Builds the Expander template: a toggle header docked first, then a tray holding the
        /// bordered content and a bottom line stacked in the same Panel cell.
        /// </summary>
        private static Control BuildExpanderTemplate(INameScope scope)
        {
            var root = new DockPanel();
            root.Bind(Layoutable.MinWidthProperty, new TemplateBinding(Layoutable.MinWidthProperty));
            root.Bind(Layoutable.MaxWidthProperty, new TemplateBinding(Layoutable.MaxWidthProperty));

            var header = new ToggleButton { Name = "ExpanderHeader" };
            // The header is added before the tray, so the DockPanel docks it first and the tray
            // fills the remaining space as the last child.
            root.Children.Add(header);
            // Each part is registered by name so styles and the control can find it in the
            // template scope.
            scope.Register("ExpanderHeader", header);
            header.Bind(Layoutable.MinHeightProperty, new TemplateBinding(Layoutable.MinHeightProperty));
            header.Bind(TemplatedControl.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty));
            header.Bind(InputElement.IsEnabledProperty, new TemplateBinding(InputElement.IsEnabledProperty));
            header.Bind(ContentControl.ContentProperty, new TemplateBinding(HeaderedContentControl.HeaderProperty));
            header.Bind(ContentControl.ContentTemplateProperty, new TemplateBinding(HeaderedContentControl.HeaderTemplateProperty));
            // Two-way, so clicking the header writes IsExpanded back to the Expander, and setting
            // IsExpanded in code updates the toggle state.
            header.Bind(ToggleButton.IsCheckedProperty, new TemplateBinding(Expander.IsExpandedProperty) { Mode = BindingMode.TwoWay });

            var contentTray = new Panel { Name = "ContentTray" };
            root.Children.Add(contentTray);
            scope.Register("ContentTray", contentTray);

            var content = new Border { Name = "ExpanderContent" };
            contentTray.Children.Add(content);
            scope.Register("ExpanderContent", content);
            // Visibility follows IsExpanded, so collapsed content takes no space in the DockPanel
            // and the section shrinks to its header.
            content.Bind(Visual.IsVisibleProperty, new TemplateBinding(Expander.IsExpandedProperty) { Mode = BindingMode.TwoWay });
            content.Bind(Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty));
            content.Bind(Border.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty));
            content.Bind(Border.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty));
            // Set at Template priority so styles can still override the stretch.
            content.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.Template);
            content.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Stretch, BindingPriority.Template);
            content.Bind(Decorator.PaddingProperty, new TemplateBinding(TemplatedControl.PaddingProperty));

            // The PART_ContentPresenter name is the part Avalonia's content controls look up to
            // host their content.
            var presenter = new ContentPresenter { Name = "PART_ContentPresenter" };
            content.Child = presenter;
            scope.Register("PART_ContentPresenter", presenter);
            presenter.Bind(ContentPresenter.ContentProperty, new TemplateBinding(ContentControl.ContentProperty));
            presenter.Bind(ContentPresenter.ContentTemplateProperty, new TemplateBinding(ContentControl.ContentTemplateProperty));
            presenter.Bind(ContentPresenter.ForegroundProperty, new TemplateBinding(TemplatedControl.ForegroundProperty));
            presenter.Bind(ContentPresenter.HorizontalContentAlignmentProperty, new TemplateBinding(ContentControl.HorizontalContentAlignmentProperty));
            presenter.Bind(ContentPresenter.VerticalContentAlignmentProperty, new TemplateBinding(ContentControl.VerticalContentAlignmentProperty));

            var bottomBorder = new Border { Name = "BottomBorder" };
            contentTray.Children.Add(bottomBorder);
            scope.Register("BottomBorder", bottomBorder);
            // BottomBorder starts fully transparent; it draws nothing until something raises its
            // opacity, so the bottom line never shows by default.
            bottomBorder.SetValue(Visual.OpacityProperty, 0d, BindingPriority.Template);
            bottomBorder.Bind(Border.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty));
            bottomBorder.SetValue(Border.BorderThicknessProperty, new Thickness(0, 0, 0, 1), BindingPriority.Template);
            bottomBorder.Bind(Border.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty));

            return root;
        }

        private static ControlTheme CreateSmallIconTheme()
        {
            var theme = new ControlTheme(typeof(ContentControl));
            // Caps the icon at 15 by 15 pixels; with the DownOnly Viewbox below, a 30 pixel glyph
            // scales to 15, while a 10 pixel glyph stays 10 and is centred.
            theme.Setters.Add(new Setter(Layoutable.MaxWidthProperty, 15d));
            theme.Setters.Add(new Setter(Layoutable.MaxHeightProperty, 15d));
            theme.Setters.Add(new Setter(TemplatedControl.TemplateProperty,
                new FuncControlTemplate<ContentControl>((_, scope) => BuildSmallIconTemplate(scope))));
            return theme;
        }

        private static Control BuildSmallIconTemplate(INameScope scope)
        {
            var viewbox = new Viewbox();
            // DownOnly shrinks large content to fit but never enlarges small content.
            viewbox.SetValue(Viewbox.StretchDirectionProperty, StretchDirection.DownOnly, BindingPriority.Template);
            viewbox.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center, BindingPriority.Template);
            viewbox.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);

            var presenter = new ContentPresenter { Name = "PART_ContentPresenter" };
            viewbox.Child = presenter;
            scope.Register("PART_ContentPresenter", presenter);
            presenter.Bind(ContentPresenter.ContentProperty, new TemplateBinding(ContentControl.ContentProperty));

            return viewbox;
        }
    }
}

/*
 * Builds the look of a combo box drop-down row in code: a ControlTheme for ComboBoxItem with
 * resource-backed setters, nested state styles and a template factory. The theme's Template setter
 * hands each item to BuildComboBoxItemTemplate, which creates and registers the parts "RootPanel",
 * "CheckMark" and "PART_ContentPresenter". The nested styles reach those parts by type and name,
 * so the names must stay identical in both methods. Dynamic resources let colors, sizes and the
 * check-mark shape follow resource changes at runtime.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Media;
using Avalonia.Styling;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Media.Immutable;

namespace Daldevel.AvaloniaTheme.MacOS.Internal
{
    internal partial class MacOsTheme : Styles
    {
        /// <summary>
        /// Returns a new theme object on each call; the template it installs is created separately
        /// for every item.
        /// </summary>
        private static ControlTheme BuildComboBoxItemTheme()
        {
            var theme = new ControlTheme(typeof(ComboBoxItem));
            theme.Add(new Setter(TemplatedControl.PaddingProperty, new DynamicResourceExtension("ComboBoxItemPadding")));
            theme.Add(new Setter(Layoutable.MarginProperty, new DynamicResourceExtension("ComboBoxItemMargin")));
            theme.Add(new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch));
            theme.Add(new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Left));
            theme.Add(new Setter(TemplatedControl.CornerRadiusProperty, new DynamicResourceExtension("ControlCornerRadius")));
            theme.Add(new Setter(TemplatedControl.FontSizeProperty, new DynamicResourceExtension("ControlFontSize")));
            theme.Add(new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("ForegroundHighBrush")));
            theme.Add(new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<ComboBoxItem>(BuildComboBoxItemTemplate)));

            // The template paints the check mark transparent, so only a selected item shows it,
            // while unselected rows still reserve its 10x10 space and their text stays aligned.
            var selectedCheckMark = new Style(x => x.Nesting().Class(":selected").Template().OfType<Path>().Name("CheckMark"));
            selectedCheckMark.Add(new Setter(Shape.FillProperty, new DynamicResourceExtension("ForegroundHighBrush")));
            theme.Add(selectedCheckMark);

            // The styles added to this one are nested, so each applies only while the pointer is
            // over the item.
            var pointerOver = new Style(x => x.Nesting().Class(":pointerover"));

            var pointerOverRoot = new Style(x => x.Nesting().Template().OfType<Border>().Name("RootPanel"));
            pointerOverRoot.Add(new Setter(Border.BackgroundProperty, new DynamicResourceExtension("ControlBackgroundAccentRaisedBrush")));
            pointerOver.Add(pointerOverRoot);

            // This selector needs both :pointerover and :selected, so the check mark switches to
            // the accent brush only on a hovered, selected row.
            var pointerOverCheckMark = new Style(x => x.Nesting().Class(":selected").Template().OfType<Path>().Name("CheckMark"));
            pointerOverCheckMark.Add(new Setter(Shape.FillProperty, new DynamicResourceExtension("ControlForegroundAccentHighBrush")));
            pointerOver.Add(pointerOverCheckMark);

            // Hover and disabled colors are set on the presenter itself, not on the item's
            // Foreground.
            var pointerOverContent = new Style(x => x.Nesting().Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"));
            pointerOverContent.Add(new Setter(ContentPresenter.ForegroundProperty, new DynamicResourceExtension("ControlForegroundAccentHighBrush")));
            pointerOver.Add(pointerOverContent);

            theme.Add(pointerOver);

            var disabledContent = new Style(x => x.Nesting().Class(":disabled").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"));
            disabledContent.Add(new Setter(ContentPresenter.ForegroundProperty, new DynamicResourceExtension("ForegroundLowBrush")));
            theme.Add(disabledContent);

            return theme;
        }

        /// <summary>
        /// Produces Border "RootPanel" holding a horizontal StackPanel with the check mark followed
        /// by the content presenter. Registering each named part in the scope is what makes it
        /// findable by the theme's Name selectors.
        /// </summary>
        private static Control BuildComboBoxItemTemplate(ComboBoxItem item, INameScope scope)
        {
            var rootPanel = new Border { Name = "RootPanel" };
            scope.Register("RootPanel", rootPanel);
            rootPanel[!Border.CornerRadiusProperty] = new TemplateBinding(TemplatedControl.CornerRadiusProperty);
            // A transparent brush, not a missing one, keeps the whole row hit-testable for hover.
            // Setting it at Template priority lets the :pointerover style replace it.
            rootPanel.SetValue(Border.BackgroundProperty, new ImmutableSolidColorBrush(Colors.Transparent), BindingPriority.Template);

            var panel = new StackPanel();
            rootPanel.Child = panel;
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal, BindingPriority.Template);
            // The item's Padding becomes the inner panel's margin, so the hover background fills
            // the padded area inside the rounded border.
            panel[!Layoutable.MarginProperty] = new TemplateBinding(TemplatedControl.PaddingProperty);

            var checkMark = new Path { Name = "CheckMark" };
            panel.Children.Add(checkMark);
            scope.Register("CheckMark", checkMark);
            checkMark.SetValue(Layoutable.WidthProperty, 10d, BindingPriority.Template);
            checkMark.SetValue(Layoutable.HeightProperty, 10d, BindingPriority.Template);
            checkMark.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center, BindingPriority.Template);
            checkMark.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
            // The glyph comes from the "CheckMarkPath" resource, and Stretch.Fill scales it to the
            // 10x10 box.
            checkMark[!Path.DataProperty] = new DynamicResourceExtension("CheckMarkPath");
            checkMark.SetValue(Shape.FillProperty, new ImmutableSolidColorBrush(Colors.Transparent), BindingPriority.Template);
            // Fixing left-to-right keeps the glyph from being mirrored in right-to-left layouts.
            checkMark.SetValue(Visual.FlowDirectionProperty, FlowDirection.LeftToRight, BindingPriority.Template);
            checkMark.SetValue(Shape.StretchProperty, Stretch.Fill, BindingPriority.Template);

            var presenter = new ContentPresenter { Name = "PART_ContentPresenter" };
            panel.Children.Add(presenter);
            scope.Register("PART_ContentPresenter", presenter);
            // Adds 4 units on each side, separating the text from the check mark.
            presenter.SetValue(ContentPresenter.PaddingProperty, new Thickness(4, 0, 4, 0), BindingPriority.Template);
            presenter[!ContentPresenter.HorizontalContentAlignmentProperty] = new TemplateBinding(ContentControl.HorizontalContentAlignmentProperty);
            presenter[!ContentPresenter.VerticalContentAlignmentProperty] = new TemplateBinding(ContentControl.VerticalContentAlignmentProperty);
            // The item's Foreground flows to the content through this binding. The state styles
            // target the presenter's own Foreground instead.
            presenter[!ContentPresenter.ForegroundProperty] = new TemplateBinding(TemplatedControl.ForegroundProperty);
            presenter[!ContentPresenter.BorderBrushProperty] = new TemplateBinding(TemplatedControl.BorderBrushProperty);
            presenter[!ContentPresenter.BorderThicknessProperty] = new TemplateBinding(TemplatedControl.BorderThicknessProperty);
            presenter[!ContentPresenter.ContentProperty] = new TemplateBinding(ContentControl.ContentProperty);
            presenter[!ContentPresenter.ContentTemplateProperty] = new TemplateBinding(ContentControl.ContentTemplateProperty);

            return rootPanel;
        }
    }
}

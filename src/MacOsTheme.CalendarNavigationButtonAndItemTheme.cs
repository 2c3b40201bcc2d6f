/*
 * Builds, in code, the control themes for the calendar's navigation buttons and for CalendarItem,
 * with no XAML involved. The button theme stretches the button, takes its background from a
 * resource and templates it as a single ContentPresenter; nested styles recolour that presenter
 * when pressed or disabled. The CalendarItem theme sets corner radius, padding, a per-day title
 * template and the template from CalendarItemTemplate.Build. It also fills arrow polygons inside
 * pressed template buttons.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Metadata;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Media;
using Avalonia.Styling;
namespace Daldevel.AvaloniaTheme.MacOS.Internal
{
    internal partial class MacOsTheme : Styles
    {
        private static ControlTheme BuildCalendarNavigationButtonTheme()
        {
            var theme = new ControlTheme(typeof(Button));
            theme.Setters.Add(new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch));
            theme.Setters.Add(new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Stretch));
            theme.Setters.Add(new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));
            theme.Setters.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("BackgroundBrush")));
            // The template is a delegate, so each templated Button gets its own fresh presenter
            // from CreateNavigationButtonContent.
            theme.Setters.Add(new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<Button>(CreateNavigationButtonContent)));

            // Matches the presenter by name, so it depends on the template naming and registering
            // it as PART_ContentPresenter; renaming either side silently stops the pressed colour.
            var pressedStyle = new Style(x => x.Nesting().Class(":pressed").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"));
            pressedStyle.Setters.Add(new Setter(ContentPresenter.ForegroundProperty, new DynamicResourceExtension("CalendarViewNavigationButtonForegroundPressed")));
            theme.Children.Add(pressedStyle);

            // Unlike the pressed style, this matches any ContentPresenter in the template, not
            // only the named one.
            var disabledStyle = new Style(x => x.Nesting().Class(":disabled").Template().OfType<ContentPresenter>());
            disabledStyle.Setters.Add(new Setter(ContentPresenter.ForegroundProperty, new DynamicResourceExtension("ForegroundLowBrush")));
            theme.Children.Add(disabledStyle);

            return theme;
        }

        private static Control CreateNavigationButtonContent(Button button, INameScope scope)
        {
            var presenter = new ContentPresenter
            {
                Name = "PART_ContentPresenter",
            };
            // Registering in the template name scope is what makes the Name visible to the
            // pressed-style selector and to template part lookup.
            scope.Register("PART_ContentPresenter", presenter);
            // Template priority lets styles and local values on the presenter still override these
            // forwarded values.
            presenter.Bind(ContentPresenter.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty), BindingPriority.Template);
            presenter.SetValue(ContentPresenter.FontWeightProperty, FontWeight.Bold, BindingPriority.Template);
            presenter.Bind(ContentPresenter.BorderBrushProperty, new DynamicResourceExtension("CalendarViewNavigationButtonBorderBrush"));
            presenter.Bind(ContentPresenter.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty), BindingPriority.Template);
            presenter.Bind(ContentPresenter.ContentProperty, new TemplateBinding(ContentControl.ContentProperty), BindingPriority.Template);
            // The button's Padding becomes the presenter's outer Margin, so padding shrinks the
            // whole presenter, background and border included, instead of insetting only the
            // content.
            presenter.Bind(Layoutable.MarginProperty, new TemplateBinding(TemplatedControl.PaddingProperty), BindingPriority.Template);
            presenter.SetValue(ContentPresenter.HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.Template);
            presenter.Bind(ContentPresenter.VerticalContentAlignmentProperty, new TemplateBinding(ContentControl.VerticalContentAlignmentProperty), BindingPriority.Template);
            return presenter;
        }

        private static ControlTheme BuildCalendarItemTheme()
        {
            var theme = new ControlTheme(typeof(CalendarItem));
            theme.Setters.Add(new Setter(TemplatedControl.CornerRadiusProperty, new DynamicResourceExtension("ControlCornerRadius")));
            theme.Setters.Add(new Setter(TemplatedControl.PaddingProperty, new Thickness(2, 2, 2, 2)));
            // FuncTemplate calls CreateDayTitle once per use, giving each day-of-week header its
            // own Border and TextBlock.
            theme.Setters.Add(new Setter(CalendarItem.DayTitleTemplateProperty, new FuncTemplate<Control>(CreateDayTitle)));
            theme.Setters.Add(new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<CalendarItem>(CalendarItemTemplate.Build)));

            // Selects only Polygons that are direct children of a pressed Button inside this
            // CalendarItem's template; a Polygon nested deeper is not matched.
            var pressedArrowStyle = new Style(x => x.Nesting().Template().OfType<Button>().Class(":pressed").Child().OfType<Polygon>());
            pressedArrowStyle.Setters.Add(new Setter(Shape.FillProperty, new DynamicResourceExtension("ForegroundColor")));
            theme.Children.Add(pressedArrowStyle);

            return theme;
        }

        private static Control CreateDayTitle()
        {
            // The bottom-only border thickness of 1 draws an underline beneath the title, and the
            // 2-unit bottom padding keeps the text off that line.
            var border = new Border
            {
                BorderThickness = new Thickness(0, 0, 0, 1),
                Padding = new Thickness(0, 0, 0, 2),
            };
            border.Bind(Border.BorderBrushProperty, new DynamicResourceExtension("ForegroundLowBrush"));

            var text = new TextBlock
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Bottom,
                FontWeight = FontWeight.Bold,
            };
            border.Child = text;
            // A Binding with no path binds Text to the DataContext itself, so the title shows
            // whatever object the template is given as data.
            text.Bind(TextBlock.TextProperty, new Binding());
            text.Bind(TextBlock.ForegroundProperty, new DynamicResourceExtension("CalendarIconBrush"));
            text.Bind(TextBlock.FontSizeProperty, new DynamicResourceExtension("CalendarDayButtonFontSize"));
            return border;
        }
    }
}

namespace Daldevel.AvaloniaTheme.MacOS.Internal
{
    using global::System;
    using global::Avalonia;
    using global::Avalonia.Controls;
    using global::Avalonia.Controls.Primitives;
    using global::Avalonia.Controls.Templates;
    using global::Avalonia.Data;
    using global::Avalonia.Layout;
    using global::Avalonia.Markup.Xaml.MarkupExtensions;
    using global::Avalonia.Styling;
    using global::Daldevel.AvaloniaControls.MarkupExtensions;

    internal partial class MacOsTheme : Styles
    {
        private static ControlTheme BuildCalendarDatePickerTheme(IServiceProvider serviceProvider)
        {
            var theme = new ControlTheme(typeof(CalendarDatePicker));

            theme.Add(new Setter(CalendarDatePicker.IsTodayHighlightedProperty, true));
            theme.Add(new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("ForegroundHighBrush")));
            theme.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("TextBoxBackgroundBrush")));
            theme.Add(new Setter(TemplatedControl.BorderBrushProperty, new DynamicResourceExtension("TextBoxBorderBrush")));
            theme.Add(new Setter(TemplatedControl.BorderThicknessProperty, new DynamicResourceExtension("TextBoxBorderThickness")));
            theme.Add(new Setter(TemplatedControl.CornerRadiusProperty, new DynamicResourceExtension("TextBoxCornerRadius")));
            theme.Add(new Setter(TemplatedControl.FontSizeProperty, new StaticResourceExtension("ControlFontSize").ProvideValue(serviceProvider)));
            theme.Add(new Setter(Layoutable.MinHeightProperty, new DynamicResourceExtension("CalendarControlHeight")));
            theme.Add(new Setter(Layoutable.MinWidthProperty, 132d));
            theme.Add(new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));
            theme.Add(new Setter(Visual.ClipToBoundsProperty, false));
            theme.Add(new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<CalendarDatePicker>(BuildCalendarDatePickerTemplate)));

            var iconStyle = new Style(x => x.Nesting().Template().OfType<Button>().Name("PART_Button").Descendant().OfType<PathIcon>());
            var isEnabledBinding = new Binding("IsEnabled")
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
                {
                    AncestorType = typeof(CalendarDatePicker)
                }
            };
            var iconForeground = new DynamicResourceTogglerExtension(isEnabledBinding, "CalendarIconBrush", "ForegroundLowBrush").ProvideValue(serviceProvider);
            iconStyle.Add(new Setter(TemplatedControl.ForegroundProperty, iconForeground));
            theme.Add(iconStyle);

            var flyoutOpenIconStyle = new Style(x => x.Nesting().Class(":flyout-open").Template().OfType<Button>().Name("PART_Button").Descendant().OfType<PathIcon>());
            flyoutOpenIconStyle.Add(new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("AccentButtonBackground")));
            theme.Add(flyoutOpenIconStyle);

            var errorStyle = new Style(x => x.Nesting().Class(":error").Template().OfType<TextBox>().Name("PART_TextBox"));
            errorStyle.Add(new Setter(TemplatedControl.BorderBrushProperty, new DynamicResourceExtension("SystemControlErrorTextForegroundBrush")));
            errorStyle.Add(new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1d, 1d, 1d, 1d)));
            theme.Add(errorStyle);

            return theme;
        }
    }
}

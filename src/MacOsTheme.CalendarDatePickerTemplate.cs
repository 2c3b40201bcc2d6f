/*
 * Builds, in code, the control tree for a date picker's template: a text box for typed input, a
 * calendar-icon button overlaid on its right edge, and a light-dismiss popup holding a calendar.
 * Each named part is registered in the name scope of the context made from the service provider,
 * so it can be found by its PART_ name. Most values are set at Template priority or bound with
 * template bindings to the picker. The popup chrome and the button band height come from dynamic
 * resources, so they follow resource changes after the tree is built.
 */
#pragma warning disable 1573, 414, 649, 169
namespace Daldevel.AvaloniaTheme.MacOS.Internal {
    using System;
    using Avalonia;
    using Avalonia.Controls;
    using Avalonia.Controls.Primitives;
    using Avalonia.Controls.Shapes;
    using Avalonia.Data;
    using Avalonia.Layout;
    using Avalonia.Markup.Xaml.MarkupExtensions;
    using Avalonia.Media;
    using Avalonia.Media.Immutable;
    using Avalonia.Styling;

    internal partial class MacOsTheme : Avalonia.Styling.Styles {

        private partial class XamlBuilders {

            /// <summary>
            /// Called with a service provider that must be able to resolve the three static
            /// resources used below, since each lookup happens once, while the tree is built.
            /// </summary>
            public static object BuildCalendarDatePickerTemplateContent(IServiceProvider serviceProvider) {
                var context = CreateContext(serviceProvider);
                var nameScope = context.AvaloniaNameScope;

                var root = new DataValidationErrors();
                // Clipping is turned off here and on each container down to the button, so visuals
                // that extend past a parent's bounds are not cut off.
                root.SetValue(Visual.ClipToBoundsProperty, false, BindingPriority.Template);

                var layoutRoot = new Panel();
                root.Content = layoutRoot;
                layoutRoot.Name = "LayoutRoot";
                nameScope.Register("LayoutRoot", layoutRoot);
                layoutRoot.SetValue(Visual.ClipToBoundsProperty, false, BindingPriority.Template);
                layoutRoot.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.Template);

                // A plain Panel overlaps its children instead of stacking them, so the button
                // panel lies on top of the text box and is positioned only by its own alignment
                // and margin.
                var contentPanel = new Panel();
                layoutRoot.Children.Add(contentPanel);
                contentPanel.SetValue(Visual.ClipToBoundsProperty, false, BindingPriority.Template);

                var textBox = new TextBox();
                contentPanel.Children.Add(textBox);
                textBox.Name = "PART_TextBox";
                nameScope.Register("PART_TextBox", textBox);
                textBox.Bind(TextBox.WatermarkProperty, new TemplateBinding(CalendarDatePicker.WatermarkProperty), BindingPriority.Template);
                textBox.Bind(TextBox.UseFloatingWatermarkProperty, new TemplateBinding(CalendarDatePicker.UseFloatingWatermarkProperty), BindingPriority.Template);
                // The picker's Width is passed through, so an explicit width on the picker sizes
                // the text box directly.
                textBox.Bind(Layoutable.WidthProperty, new TemplateBinding(Layoutable.WidthProperty), BindingPriority.Template);
                textBox.Bind(TemplatedControl.ForegroundProperty, new TemplateBinding(TemplatedControl.ForegroundProperty), BindingPriority.Template);
                textBox.Bind(TemplatedControl.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty), BindingPriority.Template);
                textBox.Bind(TemplatedControl.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty), BindingPriority.Template);
                textBox.Bind(TemplatedControl.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty), BindingPriority.Template);
                textBox.Bind(TemplatedControl.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty), BindingPriority.Template);

                // This rectangle fills the text box's inner-right content slot. Being 20 wide and
                // fully transparent, since the top alpha byte of the ARGB value is zero, it
                // reserves space so typed text stops short of the overlaid button.
                var innerRightSpacer = new Rectangle();
                textBox.SetValue(TextBox.InnerRightContentProperty, innerRightSpacer, BindingPriority.Template);
                innerRightSpacer.SetValue(Layoutable.WidthProperty, 20D, BindingPriority.Template);
                innerRightSpacer.SetValue(Shape.FillProperty, new ImmutableSolidColorBrush(0x00FFFFFFU), BindingPriority.Template);

                var buttonPanel = new Panel();
                contentPanel.Children.Add(buttonPanel);
                // The height comes from a resource and the panel is top-aligned, so the button is
                // centred within a band of that height at the top rather than within the whole
                // panel.
                buttonPanel.Bind(Layoutable.HeightProperty, new DynamicResourceExtension("CalendarControlHeight").ProvideValue(context));
                buttonPanel.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Top, BindingPriority.Template);

                var button = new Button();
                buttonPanel.Children.Add(button);
                button.Name = "PART_Button";
                nameScope.Register("PART_Button", button);
                // The cast throws if the resource found under this key is not a ControlTheme.
                button.SetValue(StyledElement.ThemeProperty, (ControlTheme)new StaticResourceExtension("DatePickerButton").ProvideValue(context), BindingPriority.Template);
                button.SetValue(Visual.ClipToBoundsProperty, false, BindingPriority.Template);
                button.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Right, BindingPriority.Template);
                button.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
                // With right alignment, the 8-unit right margin places the button inside the area
                // kept clear by the 20-unit spacer.
                button.SetValue(Layoutable.MarginProperty, new Thickness(0D, 0D, 8D, 0D), BindingPriority.Template);

                var buttonContent = new Panel();
                button.Content = buttonContent;

                var calendarIcon = new PathIcon();
                buttonContent.Children.Add(calendarIcon);
                calendarIcon.SetValue(PathIcon.DataProperty, (Geometry)new StaticResourceExtension("CalendarIconPath").ProvideValue(context), BindingPriority.Template);
                calendarIcon.SetValue(Layoutable.HeightProperty, 13D, BindingPriority.Template);

                var popup = new Popup();
                contentPanel.Children.Add(popup);
                popup.Name = "PART_Popup";
                nameScope.Register("PART_Popup", popup);
                // A template binding with no property binds to the templated parent itself, so the
                // popup is placed against the whole picker. BottomEdgeAlignedLeft opens it below
                // with left edges aligned, then the offset moves it 10 units left.
                popup.Bind(Popup.PlacementTargetProperty, new TemplateBinding(), BindingPriority.Template);
                popup.SetValue(Popup.PlacementProperty, PlacementMode.BottomEdgeAlignedLeft, BindingPriority.Template);
                popup.SetValue(Popup.HorizontalOffsetProperty, -10D, BindingPriority.Template);
                // The window manager shadow is turned off, leaving the resource-driven box shadow
                // on the border below as the visible shadow. Clicking outside closes the popup.
                popup.SetValue(Popup.WindowManagerAddShadowHintProperty, false, BindingPriority.Template);
                popup.SetValue(Popup.IsLightDismissEnabledProperty, true, BindingPriority.Template);

                var popupBorder = new Border();
                popup.Child = popupBorder;
                popupBorder.Bind(Border.BorderThicknessProperty, new DynamicResourceExtension("MenuFlyoutPresenterBorderThickness").ProvideValue(context));
                popupBorder.Bind(Border.BorderBrushProperty, new DynamicResourceExtension("MenuFlyoutPresenterBorderBrush").ProvideValue(context));
                popupBorder.Bind(Border.BackgroundProperty, new DynamicResourceExtension("BackgroundBrush").ProvideValue(context));
                popupBorder.Bind(Border.CornerRadiusProperty, new DynamicResourceExtension("LayoutCornerRadius").ProvideValue(context));
                popupBorder.Bind(Layoutable.MarginProperty, new DynamicResourceExtension("PopupMargin").ProvideValue(context));
                popupBorder.Bind(Decorator.PaddingProperty, new DynamicResourceExtension("PopupPadding").ProvideValue(context));
                popupBorder.Bind(Border.BoxShadowProperty, new DynamicResourceExtension("PopupShadow").ProvideValue(context));

                var calendar = new Calendar();
                popupBorder.Child = calendar;
                calendar.Name = "PART_Calendar";
                nameScope.Register("PART_Calendar", calendar);
                calendar.Bind(Calendar.FirstDayOfWeekProperty, new TemplateBinding(CalendarDatePicker.FirstDayOfWeekProperty), BindingPriority.Template);
                calendar.Bind(Calendar.IsTodayHighlightedProperty, new TemplateBinding(CalendarDatePicker.IsTodayHighlightedProperty), BindingPriority.Template);
                // Only this binding is two-way, so a date picked in the calendar is written back
                // to the picker's SelectedDate. The template bindings around it are created
                // without a mode.
                calendar.Bind(Calendar.SelectedDateProperty, new Binding("SelectedDate")
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent),
                    Mode = BindingMode.TwoWay
                });
                // The display date and its start and end bounds are taken from the picker, so the
                // calendar opens on the month the picker names and stays within its range.
                calendar.Bind(Calendar.DisplayDateProperty, new TemplateBinding(CalendarDatePicker.DisplayDateProperty), BindingPriority.Template);
                calendar.Bind(Calendar.DisplayDateStartProperty, new TemplateBinding(CalendarDatePicker.DisplayDateStartProperty), BindingPriority.Template);
                calendar.Bind(Calendar.DisplayDateEndProperty, new TemplateBinding(CalendarDatePicker.DisplayDateEndProperty), BindingPriority.Template);

                // The DataValidationErrors wrapper is returned as the template's single root, with
                // every other element reachable through it.
                return root;
            }
        }
    }
}

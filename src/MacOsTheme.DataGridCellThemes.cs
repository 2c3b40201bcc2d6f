/*
 * Builds two Avalonia control themes in code: a TextBox theme for grid cells and the DataGridCell
 * theme. Both resolve resources through the given service provider. Static resources are looked up
 * once, while build time. Dynamic ones follow later resource changes. The cell theme combines
 * bindings on window activity, row selection, and the grid's focus and classes. These bindings
 * choose the foreground brush and show or hide named parts of the template from
 * BuildDataGridCellTemplate.
 */
using System;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Styling;
using Daldevel.AvaloniaControls.Converters;
using Daldevel.AvaloniaControls.MarkupExtensions;

namespace Daldevel.AvaloniaTheme.MacOS.Internal
{
    partial class MacOsTheme : Styles
    {
        private static ControlTheme BuildDataGridCellTextBoxTheme(IServiceProvider serviceProvider)
        {
            // BasedOn inherits the theme stored under the TextBox type key, so the setters below
            // only override parts of it.
            var theme = new ControlTheme(typeof(TextBox))
            {
                BasedOn = (ControlTheme)new StaticResourceExtension(typeof(TextBox)).ProvideValue(serviceProvider),
            };

            theme.Setters.Add(new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Stretch));
            theme.Setters.Add(new Setter(TemplatedControl.BackgroundProperty,
                new DynamicResourceExtension("ControlBackgroundHighBrush")));

            // Reaches into the TextBox template's DataValidationErrors and gives it the
            // tooltip-style errors theme.
            var validationErrorsStyle = new Style(x => x.Nesting().Template().OfType<DataValidationErrors>());
            validationErrorsStyle.Setters.Add(new Setter(StyledElement.ThemeProperty,
                new StaticResourceExtension("TooltipDataValidationErrors").ProvideValue(serviceProvider)));
            theme.Children.Add(validationErrorsStyle);

            return theme;
        }

        private static ControlTheme BuildDataGridCellTheme(IServiceProvider serviceProvider)
        {
            var theme = new ControlTheme(typeof(DataGridCell));

            theme.Setters.Add(new Setter(TemplatedControl.BackgroundProperty,
                new DynamicResourceExtension("TransparentBrush")));

            // Selection and window activity are ANDed for the foreground. A selected row in a
            // deactivated window gets false and falls back to ForegroundHighBrush. Only an active
            // window shows DataGridForegroundSelectedBrush.
            object windowIsActive = new WindowIsActiveBindingExtension().ProvideValue(serviceProvider);
            // Looks up the nearest DataGridRow ancestor and reads its IsSelected by reflection.
            var rowIsSelected = new ReflectionBindingExtension("IsSelected")
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
                {
                    AncestorType = typeof(DataGridRow),
                },
            }.ProvideValue(serviceProvider);
            object isSelectedAndActive = new AndBinding(windowIsActive, rowIsSelected).ProvideValue(serviceProvider);
            object foreground = new DynamicResourceTogglerExtension(isSelectedAndActive,
                "DataGridForegroundSelectedBrush", "ForegroundHighBrush").ProvideValue(serviceProvider);
            theme.Setters.Add(new Setter(TemplatedControl.ForegroundProperty, foreground));

            theme.Setters.Add(new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch));
            theme.Setters.Add(new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Stretch));
            theme.Setters.Add(new Setter(TemplatedControl.FontSizeProperty,
                new DynamicResourceExtension("ControlFontSize")));
            theme.Setters.Add(new Setter(Layoutable.MinHeightProperty, 23d));
            theme.Setters.Add(new Setter(TemplatedControl.TemplateProperty,
                new FuncControlTemplate<DataGridCell>((cell, nameScope) => BuildDataGridCellTemplate(cell, nameScope))));

            // A cell with the :current pseudo-class reveals its CurrencyVisual rectangle.
            var currentStyle = new Style(x => x.Nesting().Class(":current").Template().OfType<Rectangle>().Name("CurrencyVisual"));
            currentStyle.Setters.Add(new Setter(Visual.IsVisibleProperty, true));
            theme.Children.Add(currentStyle);

            // A focused cell hides FocusVisual. The current-cell style below is added later, so it
            // takes precedence when both match.
            var focusStyle = new Style(x => x.Nesting().Class(":focus").Template().OfType<Border>().Name("FocusVisual"));
            focusStyle.Setters.Add(new Setter(Visual.IsVisibleProperty, false));
            theme.Children.Add(focusStyle);

            // FocusVisual on the current cell shows only while the grid itself is focused and
            // carries the cell-selectable-style class. For example, a focused grid without that
            // class keeps it hidden.
            var currentFocusStyle = new Style(x => x.Nesting().Class(":current").Template().OfType<Border>().Name("FocusVisual"));
            var gridIsFocused = new ReflectionBindingExtension("$parent[DataGrid].IsFocused").ProvideValue(serviceProvider);
            // The grid's Classes collection is converted by HasClass, with the class name as
            // parameter, so it can join the AND below.
            var gridIsCellSelectable = new ReflectionBindingExtension("$parent[DataGrid].Classes")
            {
                Converter = DevoConverters.HasClass,
                ConverterParameter = "cell-selectable-style",
            }.ProvideValue(serviceProvider);
            object focusVisible = new AndBinding(gridIsFocused, gridIsCellSelectable).ProvideValue(serviceProvider);
            currentFocusStyle.Setters.Add(new Setter(Visual.IsVisibleProperty, focusVisible));
            theme.Children.Add(currentFocusStyle);

            // The :invalid pseudo-class reveals the InvalidVisualElement rectangle.
            var invalidStyle = new Style(x => x.Nesting().Class(":invalid").Template().OfType<Rectangle>().Name("InvalidVisualElement"));
            invalidStyle.Setters.Add(new Setter(Visual.IsVisibleProperty, true));
            theme.Children.Add(invalidStyle);

            return theme;
        }
    }
}

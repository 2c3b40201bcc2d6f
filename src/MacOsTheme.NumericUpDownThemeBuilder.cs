/*
 * Builds the Avalonia control theme for NumericUpDown in code. Build creates the ControlTheme with
 * base setters, attaches a template factory and adds a nested style for the error state.
 * BuildTemplate runs whenever a NumericUpDown is templated and produces a DataValidationErrors
 * wrapper around a ButtonSpinner, which holds a TextBox. Both inner parts are registered under
 * PART_ names in the supplied name scope so they can be found by name. Most of their properties
 * flow down from the NumericUpDown through TemplateBindings at Template priority.
 */
namespace Daldevel.AvaloniaTheme.MacOS.Internal {
    using global::Avalonia;
    using global::Avalonia.Controls;
    using global::Avalonia.Controls.Primitives;
    using global::Avalonia.Controls.Templates;
    using global::Avalonia.Data;
    using global::Avalonia.Input;
    using global::Avalonia.Layout;
    using global::Avalonia.Markup.Xaml.MarkupExtensions;
    using global::Avalonia.Media;
    using global::Avalonia.Styling;

    /// <summary>
    /// MacOsTheme
    /// </summary>
    internal partial class MacOsTheme : global::Avalonia.Styling.Styles {
        private static class NumericUpDownThemeBuilder {
            public static ControlTheme Build() {
                var theme = new ControlTheme(typeof(NumericUpDown));
                // Clipping is turned off here and again on every template element, so nothing
                // inside is clipped to the control's bounds.
                theme.Setters.Add(new Setter(Visual.ClipToBoundsProperty, false));
                theme.Setters.Add(new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));
                theme.Setters.Add(new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<NumericUpDown>(BuildTemplate)));

                // Nesting makes this apply to the NumericUpDown styled by this theme while it has
                // the :error pseudo-class, then reaches into its template for the TextBox named
                // PART_TextBox. That name must match the one registered in BuildTemplate, or the
                // style matches nothing.
                var errorStyle = new Style(x => x.Nesting().Class(":error").Template().OfType<TextBox>().Name("PART_TextBox"));
                // The brush is looked up by resource key at runtime, so it follows changes to that
                // resource.
                errorStyle.Setters.Add(new Setter(TemplatedControl.BorderBrushProperty, new DynamicResourceExtension("SystemErrorTextColor")));
                errorStyle.Setters.Add(new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1, 1, 1, 1)));
                theme.Children.Add(errorStyle);

                return theme;
            }

            /// <summary>
            /// FuncControlTemplate calls this with the control being templated and the template's
            /// name scope. It builds a fresh element tree on each call and returns its root.
            /// </summary>
            private static Control BuildTemplate(NumericUpDown control, INameScope scope) {
                var root = new DataValidationErrors();
                // Values set at Template priority can still be overridden by a local value, which
                // ranks higher.
                root.SetValue(Visual.ClipToBoundsProperty, false, BindingPriority.Template);

                var spinner = new ButtonSpinner();
                root.Content = spinner;
                spinner.Name = "PART_Spinner";
                // Registering in the scope, not just setting Name, is what makes the part findable
                // by name in the template.
                scope.Register("PART_Spinner", spinner);
                spinner.SetValue(Visual.ClipToBoundsProperty, false, BindingPriority.Template);
                // The control's own background, border and corner radius are drawn by the spinner,
                // which wraps the whole editor.
                spinner.Bind(TemplatedControl.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty), global::Avalonia.Data.BindingPriority.Template);
                spinner.Bind(TemplatedControl.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty), global::Avalonia.Data.BindingPriority.Template);
                spinner.Bind(TemplatedControl.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty), global::Avalonia.Data.BindingPriority.Template);
                spinner.Bind(TemplatedControl.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty), global::Avalonia.Data.BindingPriority.Template);
                // With the spinner out of the tab order, keyboard focus lands on the text box
                // inside it.
                spinner.SetValue(InputElement.IsTabStopProperty, false, BindingPriority.Template);
                spinner.SetValue(TemplatedControl.PaddingProperty, new Thickness(0, 0, 0, 0), BindingPriority.Template);
                // Sets the spinner's minimum width to zero so the template adds no minimum of its
                // own.
                spinner.SetValue(Layoutable.MinWidthProperty, 0d, BindingPriority.Template);
                spinner.SetValue(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.Template);
                spinner.SetValue(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Stretch, BindingPriority.Template);
                // Whether spinning is allowed, whether the buttons show, and where they sit all
                // come from the NumericUpDown.
                spinner.Bind(ButtonSpinner.AllowSpinProperty, new TemplateBinding(NumericUpDown.AllowSpinProperty), global::Avalonia.Data.BindingPriority.Template);
                spinner.Bind(ButtonSpinner.ShowButtonSpinnerProperty, new TemplateBinding(NumericUpDown.ShowButtonSpinnerProperty), global::Avalonia.Data.BindingPriority.Template);
                spinner.Bind(ButtonSpinner.ButtonSpinnerLocationProperty, new TemplateBinding(NumericUpDown.ButtonSpinnerLocationProperty), global::Avalonia.Data.BindingPriority.Template);

                var textBox = new TextBox();
                // As the spinner's content, the text box is laid out beside the spin buttons.
                spinner.Content = textBox;
                textBox.Name = "PART_TextBox";
                scope.Register("PART_TextBox", textBox);
                textBox.SetValue(Visual.ClipToBoundsProperty, false, BindingPriority.Template);
                textBox.Bind(TextBox.WatermarkProperty, new TemplateBinding(NumericUpDown.WatermarkProperty), global::Avalonia.Data.BindingPriority.Template);
                textBox.Bind(TextBox.IsReadOnlyProperty, new TemplateBinding(NumericUpDown.IsReadOnlyProperty), global::Avalonia.Data.BindingPriority.Template);
                textBox.Bind(InputElement.IsEnabledProperty, new TemplateBinding(InputElement.IsEnabledProperty), global::Avalonia.Data.BindingPriority.Template);
                textBox.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
                textBox.Bind(TextBox.VerticalContentAlignmentProperty, new TemplateBinding(NumericUpDown.VerticalContentAlignmentProperty), global::Avalonia.Data.BindingPriority.Template);
                textBox.Bind(TextBox.HorizontalContentAlignmentProperty, new TemplateBinding(NumericUpDown.HorizontalContentAlignmentProperty), global::Avalonia.Data.BindingPriority.Template);
                // The text box shows the NumericUpDown's Text property.
                textBox.Bind(TextBox.TextProperty, new TemplateBinding(NumericUpDown.TextProperty), global::Avalonia.Data.BindingPriority.Template);
                textBox.Bind(TextBox.TextAlignmentProperty, new TemplateBinding(NumericUpDown.TextAlignmentProperty), global::Avalonia.Data.BindingPriority.Template);
                // Together with NoWrap, this keeps the entry to one line, so Return does not
                // insert a line break.
                textBox.SetValue(TextBox.AcceptsReturnProperty, false, BindingPriority.Template);
                textBox.SetValue(TextBox.TextWrappingProperty, TextWrapping.NoWrap, BindingPriority.Template);
                // This uses a string path resolved on the templated parent, not a TemplateBinding,
                // so a misspelled or renamed property is not caught at compile time.
                textBox.Bind(TextBox.InnerLeftContentProperty, new Binding("InnerLeftContent") {
                    RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent),
                    Priority = BindingPriority.Template
                });
                textBox.Bind(TextBox.InnerRightContentProperty, new Binding("InnerRightContent") {
                    RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent),
                    Priority = BindingPriority.Template
                });

                // The DataValidationErrors root is what the NumericUpDown hosts as its template
                // content.
                return root;
            }
        }
    }
}

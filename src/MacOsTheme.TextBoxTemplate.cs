/*
 * Builds the visual tree that a TextBox template produces, in code rather than markup, and returns
 * its root. The tree nests a focus-margin panel, a validation-error host and a layered panel;
 * inside it, a bordered three-column grid holds the left inner content, the scrolling text area
 * (watermark and text presenter stacked) and the right inner content, with bottom-edge, shadow and
 * focus borders painted over it. Every named element is registered in the context's name scope as
 * it is created, so the PART_ names can be found later. Most values are template bindings to the
 * owning TextBox or theme resources looked up through the context.
 */
using Avalonia.Styling;

namespace Daldevel.AvaloniaTheme.MacOS.Internal;

internal partial class MacOsTheme : global::Avalonia.Styling.Styles
{
    private partial class XamlBuilders
    {
        /// <summary>
        /// Builds a fresh tree on each call, so every templated TextBox gets its own elements and
        /// its own bindings; the returned Panel is the template root.
        /// </summary>
        public static object BuildTextBoxTemplateContent(global::System.IServiceProvider serviceProvider)
        {
            // The context returned by CreateContext serves two purposes: name-scope registration
            // and resolving StaticResource and DynamicResource lookups, which is why it is passed
            // to every ProvideValue call that reads a resource.
            var context = CreateContext(serviceProvider);
            // Every SetValue below uses Template priority rather than a local value, so local
            // values and triggered style setters outrank these defaults.
            var templatePriority = global::Avalonia.Data.BindingPriority.Template;

            var root = new global::Avalonia.Controls.Panel();
            root.Name = "ReservedSpaceForFocus";
            context.AvaloniaNameScope.Register("ReservedSpaceForFocus", root);
            // The margin is read once from the InputControlsSpaceForFocusBorder static resource
            // when the tree is built; later changes to that resource do not reach an existing
            // tree.
            root.SetValue(global::Avalonia.Layout.Layoutable.MarginProperty, new global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension("InputControlsSpaceForFocusBorder").ProvideValue(context), templatePriority);

            var validationErrors = new global::Avalonia.Controls.DataValidationErrors();
            root.Children.Add(validationErrors);
            // Clipping is turned off here and on the inner panel so that box shadows, the shadow
            // border's -0.6 bottom margin and the focus border can paint outside their parents'
            // bounds.
            validationErrors.SetValue(global::Avalonia.Visual.ClipToBoundsProperty, false, templatePriority);

            var contentPanel = new global::Avalonia.Controls.Panel();
            // This plain Panel layers its children in the order they are added: the main border
            // first, then the bottom border, its shadow, and finally the focus border, each later
            // one drawn over the earlier ones.
            validationErrors.Content = contentPanel;
            contentPanel.SetValue(global::Avalonia.Visual.ClipToBoundsProperty, false, templatePriority);

            // The [!!] indexers bind two-way to the TextBox's own border, brush, background and
            // corner-radius properties, while Height uses a plain one-way template binding.
            var borderElement = new global::Avalonia.Controls.Border
            {
                Name = "PART_BorderElement",
                [!global::Avalonia.Layout.Layoutable.HeightProperty] = new global::Avalonia.Data.TemplateBinding(global::Avalonia.Layout.Layoutable.HeightProperty).ProvideValue(),
                [!!global::Avalonia.Controls.Border.BorderThicknessProperty] = new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.BorderThicknessProperty).ProvideValue(),
                [!!global::Avalonia.Controls.Border.BorderBrushProperty] = new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.BorderBrushProperty).ProvideValue(),
                [!!global::Avalonia.Controls.Border.BackgroundProperty] = new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty).ProvideValue(),
                [!!global::Avalonia.Controls.Border.CornerRadiusProperty] = new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.CornerRadiusProperty).ProvideValue(),
            };
            contentPanel.Children.Add(borderElement);
            context.AvaloniaNameScope.Register("PART_BorderElement", borderElement);
            // A fixed horizontal padding of 2 is set at template priority, so it is not bound to
            // the TextBox's Padding property.
            borderElement.SetValue(global::Avalonia.Controls.Decorator.PaddingProperty, new global::Avalonia.Thickness(2, 0, 2, 0), templatePriority);

            // Column layout: Auto, 1*, Auto. The prefix and suffix presenters take only the width
            // they need, and the inner dock panel fills the rest. For example, at a width of 200
            // with a 30-wide prefix and no suffix, the middle column gets 170.
            var columnDefinitions = new global::Avalonia.Controls.ColumnDefinitions();
            columnDefinitions.Capacity = 3;
            columnDefinitions.Add(new global::Avalonia.Controls.ColumnDefinition(0, global::Avalonia.Controls.GridUnitType.Auto));
            columnDefinitions.Add(new global::Avalonia.Controls.ColumnDefinition(1, global::Avalonia.Controls.GridUnitType.Star));
            columnDefinitions.Add(new global::Avalonia.Controls.ColumnDefinition(0, global::Avalonia.Controls.GridUnitType.Auto));

            var grid = new global::Avalonia.Controls.Grid();
            // The grid must become the border's child before its columns are assigned only in the
            // sense that both belong to this one element; columnDefinitions is reused for nothing
            // else.
            borderElement.Child = grid;
            grid.ColumnDefinitions = columnDefinitions;

            // Shows the TextBox's InnerLeftContent. Its visibility is bound to its own Content
            // through IsNotNullOrEmpty, so it is hidden when that content is null or an empty
            // string, which lets the Auto column collapse to zero.
            var prefixContent = new global::Avalonia.Controls.Presenters.ContentPresenter
            {
                Name = "PrefixContent",
                [!global::Avalonia.Controls.Presenters.ContentPresenter.ContentProperty] = new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.TextBox.InnerLeftContentProperty).ProvideValue(),
                [!global::Avalonia.Visual.IsVisibleProperty] = new global::Avalonia.Data.Binding { Path = "Content", Converter = global::Avalonia.Data.Converters.StringConverters.IsNotNullOrEmpty, RelativeSource = new global::Avalonia.Markup.Xaml.MarkupExtensions.RelativeSourceExtension(global::Avalonia.Data.RelativeSourceMode.Self).ProvideValue(null) },
            };
            grid.Children.Add(prefixContent);
            context.AvaloniaNameScope.Register("PrefixContent", prefixContent);
            prefixContent.SetValue(global::Avalonia.Controls.Grid.ColumnProperty, 0, templatePriority);
            // The padding of 3,2,3,1 matches the suffix presenter, so content on the left and on
            // the right sits at the same inset.
            prefixContent.SetValue(global::Avalonia.Controls.Presenters.ContentPresenter.PaddingProperty, new global::Avalonia.Thickness(3, 2, 3, 1), templatePriority);
            prefixContent.SetValue(global::Avalonia.Layout.Layoutable.VerticalAlignmentProperty, global::Avalonia.Layout.VerticalAlignment.Center, templatePriority);

            var innerDockPanel = new global::Avalonia.Controls.DockPanel
            {
                Name = "PART_InnerDockPanel",
            };
            grid.Children.Add(innerDockPanel);
            context.AvaloniaNameScope.Register("PART_InnerDockPanel", innerDockPanel);
            // The middle (star) column hosts the text area. Its margin of 2,2,3,1 mirrors the
            // prefix padding vertically.
            innerDockPanel.SetValue(global::Avalonia.Controls.Grid.ColumnProperty, 1, templatePriority);
            innerDockPanel.SetValue(global::Avalonia.Layout.Layoutable.MarginProperty, new global::Avalonia.Thickness(2, 2, 3, 1), templatePriority);

            // The scroll viewer takes scroll-bar visibility, scroll chaining, auto-hide and
            // bring-into-view behavior from the TextBox through template bindings. Its local style
            // gives any ScrollContentPresenter named PART_ContentPresenter inside it the IBeam
            // cursor.
            var scrollViewer = new global::Avalonia.Controls.ScrollViewer
            {
                Name = "PART_ScrollViewer",
                [!global::Avalonia.Controls.ScrollViewer.HorizontalScrollBarVisibilityProperty] = new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.ScrollViewer.HorizontalScrollBarVisibilityProperty).ProvideValue(),
                [!global::Avalonia.Controls.ScrollViewer.VerticalScrollBarVisibilityProperty] = new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.ScrollViewer.VerticalScrollBarVisibilityProperty).ProvideValue(),
                [!global::Avalonia.Controls.ScrollViewer.IsScrollChainingEnabledProperty] = new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.ScrollViewer.IsScrollChainingEnabledProperty).ProvideValue(),
                [!global::Avalonia.Controls.ScrollViewer.AllowAutoHideProperty] = new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.ScrollViewer.AllowAutoHideProperty).ProvideValue(),
                [!global::Avalonia.Controls.ScrollViewer.BringIntoViewOnFocusChangeProperty] = new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.ScrollViewer.BringIntoViewOnFocusChangeProperty).ProvideValue(),
                Styles =
                {
                    new global::Avalonia.Styling.Style(x => x.OfType<global::Avalonia.Controls.Presenters.ScrollContentPresenter>().Name("PART_ContentPresenter"))
                    {
                        Setters =
                        {
                           new global::Avalonia.Styling.Setter(global::Avalonia.Input.InputElement.CursorProperty, global::Avalonia.Input.Cursor.Parse("IBeam")),
                        }
                    }
                },
            };
            innerDockPanel.Children.Add(scrollViewer);
            context.AvaloniaNameScope.Register("PART_ScrollViewer", scrollViewer);
            // The -4 right margin cancels the dock panel's right margin of 3 and goes one unit
            // further, so the viewer ends one unit past the middle column's right edge.
            scrollViewer.SetValue(global::Avalonia.Layout.Layoutable.MarginProperty, new global::Avalonia.Thickness(0, 0, -4, 0), templatePriority);

            var presenterPanel = new global::Avalonia.Controls.Panel();
            // One panel holds both the watermark and the text presenter in the same cell, so the
            // watermark shows behind the text area rather than beside it.
            scrollViewer.Content = presenterPanel;

            // The watermark mirrors the TextBox's line height, alignment and wrapping so that it
            // lines up with where typed text would appear. Its foreground is a dynamic resource,
            // so theme changes take effect without rebuilding the tree.
            var watermark = new global::Avalonia.Controls.TextBlock
            {
                Name = "PART_Watermark",
                [!global::Avalonia.Controls.TextBlock.ForegroundProperty] = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("ForegroundLowBrush").ProvideValue(context),
                [!global::Avalonia.Controls.TextBlock.LineHeightProperty] = new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.TextBox.LineHeightProperty).ProvideValue(),
                [!global::Avalonia.Controls.TextBlock.TextProperty] = new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.TextBox.WatermarkProperty).ProvideValue(),
                [!global::Avalonia.Controls.TextBlock.TextAlignmentProperty] = new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.TextBox.TextAlignmentProperty).ProvideValue(),
                [!global::Avalonia.Controls.TextBlock.TextWrappingProperty] = new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.TextBox.TextWrappingProperty).ProvideValue(),
                [!global::Avalonia.Layout.Layoutable.HorizontalAlignmentProperty] = new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.TextBox.HorizontalContentAlignmentProperty).ProvideValue(),
                [!global::Avalonia.Visual.IsVisibleProperty] = new global::Avalonia.Data.MultiBinding()
                {
                    // Visibility is the AND of two checks: the presenter's PreeditText is empty,
                    // and the TextBox's Text is empty. With Text "" and no composition it shows;
                    // once an input method starts composing, it hides even though Text is still
                    // empty. The ElementName refers to the name registered for the text presenter
                    // below, so the two names must stay identical.
                    Bindings =
                    {
                        new global::Avalonia.Markup.Xaml.MarkupExtensions.ReflectionBindingExtension { ElementName = "PART_TextPresenter", Path = "PreeditText", Converter = global::Avalonia.Data.Converters.StringConverters.IsNullOrEmpty }.ProvideValue(context),
                        new global::Avalonia.Data.Binding { Path = "Text", Converter = global::Avalonia.Data.Converters.StringConverters.IsNullOrEmpty, RelativeSource = new global::Avalonia.Markup.Xaml.MarkupExtensions.RelativeSourceExtension(global::Avalonia.Data.RelativeSourceMode.TemplatedParent).ProvideValue(null) },
                    },
                    Converter = global::Avalonia.Data.Converters.BoolConverters.And,
                },
            };
            presenterPanel.Children.Add(watermark);
            context.AvaloniaNameScope.Register("PART_Watermark", watermark);
            // The font size comes from the ControlFontSize static resource rather than the
            // TextBox's FontSize, and is read once at build time.
            watermark.SetValue(global::Avalonia.Controls.TextBlock.FontSizeProperty, new global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension("ControlFontSize").ProvideValue(context), templatePriority);
            watermark.SetValue(global::Avalonia.Layout.Layoutable.VerticalAlignmentProperty, global::Avalonia.Layout.VerticalAlignment.Center, templatePriority);

            // Text is bound two-way, so edits made in the presenter flow back to the TextBox.
            // Caret, selection, brushes, spacing and password reveal follow the TextBox one-way
            // through template bindings.
            var textPresenter = new global::Avalonia.Controls.Presenters.TextPresenter
            {
                Name = "PART_TextPresenter",
                [!global::Avalonia.Controls.Presenters.TextPresenter.TextProperty] = new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.TextBox.TextProperty) { Mode = global::Avalonia.Data.BindingMode.TwoWay }.ProvideValue(),
                [!global::Avalonia.Controls.Presenters.TextPresenter.CaretBlinkIntervalProperty] = new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.TextBox.CaretBlinkIntervalProperty).ProvideValue(),
                [!global::Avalonia.Controls.Presenters.TextPresenter.CaretIndexProperty] = new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.TextBox.CaretIndexProperty).ProvideValue(),
                [!global::Avalonia.Controls.Presenters.TextPresenter.SelectionStartProperty] = new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.TextBox.SelectionStartProperty).ProvideValue(),
                [!global::Avalonia.Controls.Presenters.TextPresenter.SelectionEndProperty] = new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.TextBox.SelectionEndProperty).ProvideValue(),
                [!global::Avalonia.Controls.Presenters.TextPresenter.TextAlignmentProperty] = new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.TextBox.TextAlignmentProperty).ProvideValue(),
                [!global::Avalonia.Controls.Presenters.TextPresenter.TextWrappingProperty] = new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.TextBox.TextWrappingProperty).ProvideValue(),
                [!global::Avalonia.Controls.Presenters.TextPresenter.LineHeightProperty] = new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.TextBox.LineHeightProperty).ProvideValue(),
                [!global::Avalonia.Controls.Presenters.TextPresenter.LetterSpacingProperty] = new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.TextBox.LetterSpacingProperty).ProvideValue(),
                [!global::Avalonia.Controls.Presenters.TextPresenter.RevealPasswordProperty] = new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.TextBox.RevealPasswordProperty).ProvideValue(),
                [!global::Avalonia.Controls.Presenters.TextPresenter.SelectionBrushProperty] = new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.TextBox.SelectionBrushProperty).ProvideValue(),
                [!global::Avalonia.Controls.Presenters.TextPresenter.SelectionForegroundBrushProperty] = new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.TextBox.SelectionForegroundBrushProperty).ProvideValue(),
                [!global::Avalonia.Controls.Presenters.TextPresenter.CaretBrushProperty] = new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.TextBox.CaretBrushProperty).ProvideValue(),
                [!global::Avalonia.Layout.Layoutable.HorizontalAlignmentProperty] = new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.TextBox.HorizontalContentAlignmentProperty).ProvideValue(),
                [!global::Avalonia.Controls.Presenters.TextPresenter.PasswordCharProperty] = new global::Avalonia.Data.Binding { Path = "PasswordChar", Converter = global::Daldevel.AvaloniaTheme.MacOS.Converters.MacOSConverters.CharToMacOsPasswordCharConverter, RelativeSource = new global::Avalonia.Markup.Xaml.MarkupExtensions.RelativeSourceExtension(global::Avalonia.Data.RelativeSourceMode.TemplatedParent).ProvideValue(null) },
            };
            presenterPanel.Children.Add(textPresenter);
            context.AvaloniaNameScope.Register("PART_TextPresenter", textPresenter);
            // Vertical centering matches the watermark's, keeping the placeholder and the real
            // text on the same baseline area in a tall box.
            textPresenter.SetValue(global::Avalonia.Layout.Layoutable.VerticalAlignmentProperty, global::Avalonia.Layout.VerticalAlignment.Center, templatePriority);

            // The mirror of the prefix presenter: it shows InnerRightContent in the third,
            // Auto-width column and hides under the same null-or-empty rule.
            var suffixContent = new global::Avalonia.Controls.Presenters.ContentPresenter
            {
                Name = "SuffixContent",
                [!global::Avalonia.Controls.Presenters.ContentPresenter.ContentProperty] = new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.TextBox.InnerRightContentProperty).ProvideValue(),
                [!global::Avalonia.Visual.IsVisibleProperty] = new global::Avalonia.Data.Binding { Path = "Content", Converter = global::Avalonia.Data.Converters.StringConverters.IsNotNullOrEmpty, RelativeSource = new global::Avalonia.Markup.Xaml.MarkupExtensions.RelativeSourceExtension(global::Avalonia.Data.RelativeSourceMode.Self).ProvideValue(null) },
            };
            grid.Children.Add(suffixContent);
            context.AvaloniaNameScope.Register("SuffixContent", suffixContent);
            suffixContent.SetValue(global::Avalonia.Controls.Grid.ColumnProperty, 2, templatePriority);
            suffixContent.SetValue(global::Avalonia.Controls.Presenters.ContentPresenter.PaddingProperty, new global::Avalonia.Thickness(3, 2, 3, 1), templatePriority);
            suffixContent.SetValue(global::Avalonia.Layout.Layoutable.VerticalAlignmentProperty, global::Avalonia.Layout.VerticalAlignment.Center, templatePriority);

            // Drawn over the main border, this element paints only a bottom edge using the
            // TextBoxBottomBorderBrush resource, plus the shared TextBoxBorderShadows box shadow.
            // Both resources are dynamic.
            var bottomBorder = new global::Avalonia.Controls.Border
            {
                Name = "BottomBorder",
                [!!global::Avalonia.Controls.Border.BorderBrushProperty] = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("TextBoxBottomBorderBrush").ProvideValue(context),
                [!!global::Avalonia.Controls.Border.BoxShadowProperty] = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("TextBoxBorderShadows").ProvideValue(context),
                [!!global::Avalonia.Controls.Border.CornerRadiusProperty] = new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.CornerRadiusProperty).ProvideValue(),
            };
            contentPanel.Children.Add(bottomBorder);
            context.AvaloniaNameScope.Register("BottomBorder", bottomBorder);
            // Only the bottom edge is 0.6 thick. The 0.6 side margins keep this line inside the
            // main border's side strokes rather than overlapping them.
            bottomBorder.SetValue(global::Avalonia.Controls.Border.BorderThicknessProperty, new global::Avalonia.Thickness(0d, 0d, 0d, 0.6d), templatePriority);
            bottomBorder.SetValue(global::Avalonia.Layout.Layoutable.MarginProperty, new global::Avalonia.Thickness(0.6d, 0, 0.6d, 0), templatePriority);

            // A second bottom edge uses the TextBox's own BorderBrush and the same shadow
            // resource, layered above the bottom border.
            var bottomBorderShadow = new global::Avalonia.Controls.Border
            {
                Name = "BottomBorderShadow",
                [!!global::Avalonia.Controls.Border.BorderBrushProperty] = new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.BorderBrushProperty).ProvideValue(),
                [!!global::Avalonia.Controls.Border.CornerRadiusProperty] = new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.CornerRadiusProperty).ProvideValue(),
                [!!global::Avalonia.Controls.Border.BoxShadowProperty] = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("TextBoxBorderShadows").ProvideValue(context),
            };
            contentPanel.Children.Add(bottomBorderShadow);
            context.AvaloniaNameScope.Register("BottomBorderShadow", bottomBorderShadow);
            bottomBorderShadow.SetValue(global::Avalonia.Controls.Border.BorderThicknessProperty, new global::Avalonia.Thickness(0d, 0d, 0d, 0.6d), templatePriority);
            // The -0.6 bottom margin moves this edge 0.6 below the content panel. It stays visible
            // only because clipping was disabled on its ancestors.
            bottomBorderShadow.SetValue(global::Avalonia.Layout.Layoutable.MarginProperty, new global::Avalonia.Thickness(0.6d, 0, 0.6d, -0.6d), templatePriority);

            // Added last so it draws above every other layer. Its margin and thickness come from
            // the FocusBorderMargin and FocusBorderThickness static resources.
            var focusBorderElement = new global::Avalonia.Controls.Border
            {
                Name = "FocusBorderElement",
            };
            contentPanel.Children.Add(focusBorderElement);
            context.AvaloniaNameScope.Register("FocusBorderElement", focusBorderElement);
            focusBorderElement.SetValue(global::Avalonia.Layout.Layoutable.MarginProperty, new global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension("FocusBorderMargin").ProvideValue(context), templatePriority);
            focusBorderElement.SetValue(global::Avalonia.Controls.Border.BorderThicknessProperty, new global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension("FocusBorderThickness").ProvideValue(context), templatePriority);
            // The corner radius is fixed at 2 on every corner rather than bound to the TextBox's
            // CornerRadius, so changing that property does not reshape this border.
            focusBorderElement.SetValue(global::Avalonia.Controls.Border.CornerRadiusProperty, new global::Avalonia.CornerRadius(2d, 2d, 2d, 2d), templatePriority);

            // The root is the margin panel created first; everything else hangs below it through
            // the Children and Content assignments above.
            return root;
        }
    }
}

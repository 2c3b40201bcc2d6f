/*
 * Builds two parts of the macOS-style theme in code rather than XAML: the visual tree for a list
 * box item and the control theme for MultiComboBox. BuildListBoxItemTemplate creates a Border that
 * holds a horizontal StackPanel with a check-mark Path followed by the content presenter. It
 * registers the named parts in the name scope taken from the service provider and ties most of
 * their values to the templated item through TemplateBindings. BuildMultiComboBoxTheme gathers
 * default setters and nested state styles into one ControlTheme and leaves building the template
 * itself to MultiComboBoxTemplate.Build.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;
using Daldevel.AvaloniaControls.Controls;
using Daldevel.AvaloniaControls.Converters;

namespace Daldevel.AvaloniaTheme.MacOS.Internal
{
    partial class MacOsTheme : Avalonia.Styling.Styles
    {
        private partial class XamlBuilders
        {
            public static object BuildListBoxItemTemplate(IServiceProvider serviceProvider)
            {
                // The service provider may not supply a name scope, so every Register call below
                // is null-conditional. The elements still get their Name, but they cannot then be
                // found through a scope.
                var nameScope = serviceProvider.GetService(typeof(INameScope)) as INameScope;

                var rootPanel = new Border();
                rootPanel.Name = "RootPanel";
                nameScope?.Register("RootPanel", rootPanel);
                // The corner radius follows the templated item, so a CornerRadius set on the item
                // rounds this border.
                rootPanel.Bind(Border.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty), BindingPriority.Template);
                // The alpha byte is zero, so this brush is fully transparent. It is still a real
                // brush, so the border can be hit-tested across its whole area, which a null
                // background would not allow.
                rootPanel.SetValue(Border.BackgroundProperty, new ImmutableSolidColorBrush(0x00FFFFFFu), BindingPriority.Template);

                var stackPanel = new StackPanel();
                rootPanel.Child = stackPanel;
                stackPanel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal, BindingPriority.Template);
                // The item's Padding becomes the margin of the inner panel, so it insets both the
                // check mark and the content together.
                stackPanel.Bind(Layoutable.MarginProperty, new TemplateBinding(TemplatedControl.PaddingProperty), BindingPriority.Template);

                var checkMark = new Path();
                stackPanel.Children.Add(checkMark);
                checkMark.Name = "CheckMark";
                nameScope?.Register("CheckMark", checkMark);
                checkMark.SetValue(Layoutable.WidthProperty, 10d, BindingPriority.Template);
                checkMark.SetValue(Layoutable.HeightProperty, 10d, BindingPriority.Template);
                checkMark.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center, BindingPriority.Template);
                checkMark.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
                // The geometry comes from the dynamic resource "CheckMarkPath", so it is resolved
                // from the element's resource lookup and updates if that resource changes.
                checkMark.Bind(Path.DataProperty, new DynamicResourceExtension("CheckMarkPath"));
                // With a transparent fill the mark still takes its 10x10 slot in the row but draws
                // nothing until its Fill is replaced.
                checkMark.SetValue(Shape.FillProperty, new ImmutableSolidColorBrush(0x00FFFFFFu), BindingPriority.Template);
                checkMark.SetValue(Visual.FlowDirectionProperty, FlowDirection.LeftToRight, BindingPriority.Template);
                checkMark.SetValue(Shape.StretchProperty, Stretch.Fill, BindingPriority.Template);
                // Visibility is read from the Classes of the nearest ListBox ancestor. HasNotClass
                // with "selection_checkmark_off" keeps the mark shown unless that class is
                // present. When it is hidden, the StackPanel gives it no space, so the content
                // moves left by the mark's width.
                checkMark.Bind(Visual.IsVisibleProperty, new Binding("Classes")
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
                    {
                        AncestorType = typeof(ListBox)
                    },
                    Converter = DevoConverters.HasNotClass,
                    ConverterParameter = "selection_checkmark_off"
                });

                var contentPresenter = new ContentPresenter();
                stackPanel.Children.Add(contentPresenter);
                contentPresenter.Name = "PART_ContentPresenter";
                nameScope?.Register("PART_ContentPresenter", contentPresenter);
                // The padding is 4 on the left and 2 on the right, which puts a gap between the
                // check mark and the content.
                contentPresenter.SetValue(ContentPresenter.PaddingProperty, new Thickness(4, 0, 2, 0), BindingPriority.Template);
                contentPresenter.Bind(ContentPresenter.HorizontalContentAlignmentProperty, new TemplateBinding(ContentControl.HorizontalContentAlignmentProperty), BindingPriority.Template);
                contentPresenter.Bind(ContentPresenter.VerticalContentAlignmentProperty, new TemplateBinding(ContentControl.VerticalContentAlignmentProperty), BindingPriority.Template);
                contentPresenter.Bind(ContentPresenter.ForegroundProperty, new TemplateBinding(TemplatedControl.ForegroundProperty), BindingPriority.Template);
                contentPresenter.Bind(ContentPresenter.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty), BindingPriority.Template);
                contentPresenter.Bind(ContentPresenter.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty), BindingPriority.Template);
                // Content and ContentTemplate are passed through from the item, so the presenter
                // shows whatever the item holds, using the item's template.
                contentPresenter.Bind(ContentPresenter.ContentProperty, new TemplateBinding(ContentControl.ContentProperty), BindingPriority.Template);
                contentPresenter.Bind(ContentPresenter.ContentTemplateProperty, new TemplateBinding(ContentControl.ContentTemplateProperty), BindingPriority.Template);

                return rootPanel;
            }

            /// <summary>
            /// Control theme for MultiComboBox: default setters, a deferred template built by
            /// MultiComboBoxTemplate.Build, then state styles for empty selection, keyboard focus and disabled.
            /// </summary>
            public static object BuildMultiComboBoxTheme(IServiceProvider serviceProvider)
            {
                // Every setter and nested style below applies to MultiComboBox controls that use
                // this theme.
                var theme = new ControlTheme { TargetType = typeof(MultiComboBox) };

                theme.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("ControlBackgroundHighBrush")));
                theme.Add(new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("ForegroundHighBrush")));
                theme.Add(new Setter(MultiComboBox.MaxDropDownHeightProperty, 504d));
                theme.Add(new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Left));
                // Positive infinity places no height cap on the selection box.
                theme.Add(new Setter(MultiComboBox.MaxSelectionBoxHeightProperty, double.PositiveInfinity));
                theme.Add(new Setter(TemplatedControl.CornerRadiusProperty, new DynamicResourceExtension("ControlCornerRadius")));
                theme.Add(new Setter(TemplatedControl.FontSizeProperty, new DynamicResourceExtension("ControlFontSize")));
                theme.Add(new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));
                theme.Add(new Setter(TemplatedControl.PaddingProperty, new Thickness(8, 1, 6, 2)));
                theme.Add(new Setter(Layoutable.MinHeightProperty, 22d));
                // A null FocusAdorner turns off the default focus rectangle. Keyboard focus is
                // shown instead by the ":focus-visible" style below, which recolours
                // FocusBorderElement.
                theme.Add(new Setter(Control.FocusAdornerProperty, null));
                theme.Add(new Setter(Visual.ClipToBoundsProperty, false));

                // FuncControlTemplate calls MultiComboBoxTemplate.Build each time the template is
                // applied. Named parts such as PlaceholderTextBlock, border and
                // PART_SelectionScrollViewer, which the styles below target, must be created
                // there.
                theme.Add(new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<MultiComboBox>(MultiComboBoxTemplate.Build)));

                // Nesting() refers to the MultiComboBox itself. The placeholder TextBlock in its
                // template is shown only while the ":selection-empty" pseudo-class is set.
                var placeholderStyle = new Style(x => x.Nesting().Class(":selection-empty").Template().OfType<TextBlock>().Name("PlaceholderTextBlock"));
                placeholderStyle.Add(new Setter(Visual.IsVisibleProperty, true));
                theme.Add(placeholderStyle);

                var focusStyle = new Style(x => x.Nesting().Class(":focus-visible"));
                // This style is nested inside the focus style, so the border colour applies only
                // while ":focus-visible" holds.
                var focusBorderStyle = new Style(x => x.Nesting().Template().OfType<Border>().Name("FocusBorderElement"));
                focusBorderStyle.Add(new Setter(Border.BorderBrushProperty, new DynamicResourceExtension("FocusBorderBrush")));
                focusStyle.Add(focusBorderStyle);
                theme.Add(focusStyle);

                // While the control is disabled, the foreground and background switch to the low
                // and disabled resource brushes.
                var disabledStyle = new Style(x => x.Nesting().Class(":disabled"));
                disabledStyle.Add(new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("ForegroundLowBrush")));
                disabledStyle.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("ControlBackgroundDisabledHighBrush")));

                var disabledBorderStyle = new Style(x => x.Nesting().Template().OfType<Border>().Name("border"));
                disabledBorderStyle.Add(new Setter(Border.BoxShadowProperty, new DynamicResourceExtension("ComboBoxDisabledBoxShadow")));
                disabledStyle.Add(disabledBorderStyle);

                // This selector has no name, so every Path in the template gets the low foreground
                // fill while the control is disabled.
                var disabledPathStyle = new Style(x => x.Nesting().Template().OfType<Path>());
                disabledPathStyle.Add(new Setter(Shape.FillProperty, new DynamicResourceExtension("ForegroundLowBrush")));
                disabledStyle.Add(disabledPathStyle);

                // The selection scroll viewer is dimmed to half opacity, so selected entries look
                // inactive along with the rest of the control.
                var disabledScrollViewerStyle = new Style(x => x.Nesting().Template().OfType<SmallScrollViewer>().Name("PART_SelectionScrollViewer"));
                disabledScrollViewerStyle.Add(new Setter(Visual.OpacityProperty, 0.5));
                disabledStyle.Add(disabledScrollViewerStyle);

                theme.Add(disabledStyle);

                return theme;
            }
        }
    }
}

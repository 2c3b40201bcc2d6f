/*
 * Builds the control theme that styles every TextBox. The theme sets its base appearance from
 * resources, and chooses the context menu by form factor. Its template is created lazily from
 * XamlBuilders, and the font size comes from a four-input multi-binding. Nested styles then
 * override parts of the template for the :disabled, :focus and :error states, and for multi-line
 * input. They also insert a reveal-password or clear button into InnerRightContent when the
 * TextBox carries the matching class and is editable, single-line and non-empty.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Platform;
using Avalonia.Styling;
using Daldevel.AvaloniaControls.Converters;
namespace Daldevel.AvaloniaTheme.MacOS.Internal;
internal partial class MacOsTheme : Styles
{
    /// <summary>
    /// The service provider is needed to resolve static resources and form-factor options while the
    /// theme is built. Template factories also capture it and use it later.
    /// </summary>
    private static ControlTheme BuildTextBoxTheme(IServiceProvider serviceProvider)
    {
        var theme = new ControlTheme(typeof(TextBox));

        theme.Setters.Add(new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("ForegroundHighBrush")));
        theme.Setters.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("TextBoxBackgroundBrush")));
        theme.Setters.Add(new Setter(TemplatedControl.BorderBrushProperty, new DynamicResourceExtension("TextBoxBorderBrush")));
        theme.Setters.Add(new Setter(TemplatedControl.BorderThicknessProperty, new DynamicResourceExtension("TextBoxBorderThickness")));
        theme.Setters.Add(new Setter(TextBox.CaretBrushProperty, new DynamicResourceExtension("SystemAccentColor")));
        // Static resources are resolved once, here, so a later change to DefaultLineHeight does
        // not reach existing themes, unlike the dynamic resources above.
        theme.Setters.Add(new Setter(TextBox.LineHeightProperty, new StaticResourceExtension("DefaultLineHeight").ProvideValue(serviceProvider)));

        // The converter gets four values in this order: PasswordChar, RevealPassword,
        // ControlFontSize and PasswordHiddenFontSize. It picks the font size from them, so the Add
        // calls below must keep that order.
        var fontSizeBinding = new MultiBinding
        {
            Converter = DalvimexMultiConverters.RevealPasswordToFontSizeConverter
        };
        fontSizeBinding.Bindings.Add(new Binding("PasswordChar") { RelativeSource = new RelativeSource(RelativeSourceMode.Self) });
        fontSizeBinding.Bindings.Add(new Binding("RevealPassword") { RelativeSource = new RelativeSource(RelativeSourceMode.Self) });
        // A binding with only a Source yields that fixed value, which lets a resolved resource
        // take part in the multi-binding.
        fontSizeBinding.Bindings.Add(new Binding { Source = new StaticResourceExtension("ControlFontSize").ProvideValue(serviceProvider) });
        fontSizeBinding.Bindings.Add(new Binding { Source = new StaticResourceExtension("PasswordHiddenFontSize").ProvideValue(serviceProvider) });
        theme.Setters.Add(new Setter(TemplatedControl.FontSizeProperty, fontSizeBinding));

        theme.Setters.Add(new Setter(TextBox.SelectionBrushProperty, new DynamicResourceExtension("TextBoxSelectionHighlightBrush")));
        theme.Setters.Add(new Setter(TemplatedControl.CornerRadiusProperty, new DynamicResourceExtension("TextBoxCornerRadius")));
        theme.Setters.Add(new Setter(Layoutable.MinHeightProperty, new DynamicResourceExtension("TextBoxMinDimensions")));
        theme.Setters.Add(new Setter(Layoutable.MinWidthProperty, new DynamicResourceExtension("TextBoxMinDimensions")));
        theme.Setters.Add(new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));
        // Removing the default focus adorner leaves the :focus style below as the only focus cue.
        theme.Setters.Add(new Setter(Control.FocusAdornerProperty, null));
        theme.Setters.Add(new Setter(Visual.ClipToBoundsProperty, false));
        theme.Setters.Add(new Setter(ScrollViewer.IsScrollChainingEnabledProperty, true));

        // If neither the desktop nor the mobile option applies, this stays null and the TextBox
        // gets no context flyout.
        object contextFlyout = null;
        if (OnFormFactorExtension.ShouldProvideOption(serviceProvider, FormFactorType.Desktop))
        {
            contextFlyout = new StaticResourceExtension("DefaultTextBoxContextFlyout").ProvideValue(serviceProvider);
        }
        else if (OnFormFactorExtension.ShouldProvideOption(serviceProvider, FormFactorType.Mobile))
        {
            contextFlyout = new StaticResourceExtension("HorizontalTextBoxContextFlyout").ProvideValue(serviceProvider);
        }
        theme.Setters.Add(new Setter(Control.ContextFlyoutProperty, contextFlyout));

        theme.Setters.Add(new Setter(ScrollViewer.AllowAutoHideProperty, false));
        // The deferred factory builds a fresh template tree for each TextBox the template is
        // applied to, using the captured service provider.
        theme.Setters.Add(new Setter(TemplatedControl.TemplateProperty, new ControlTemplate
        {
            Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(XamlBuilders.BuildTextBoxTemplateContent, serviceProvider)
        }));

        // Disabled text uses the low-emphasis brush, and the field border's background changes as
        // well, so a disabled box looks different even when it is empty.
        var disabledStyle = new Style(x => x.Nesting().Class(":disabled"));
        disabledStyle.Setters.Add(new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("ForegroundLowBrush")));
        var disabledInnerBorderStyle = new Style(x => x.Nesting().Template().OfType<Border>().Name("PART_BorderElement"));
        disabledInnerBorderStyle.Setters.Add(new Setter(Border.BackgroundProperty, new DynamicResourceExtension("TextBoxBackgroundDisabledHighBrush")));
        disabledStyle.Children.Add(disabledInnerBorderStyle);
        theme.Children.Add(disabledStyle);

        // Focus recolours two template borders: FocusBorderElement gets the focus brush and
        // BottomBorder gets the accent colour.
        var focusStyle = new Style(x => x.Nesting().Class(":focus"));
        var focusBorderStyle = new Style(x => x.Nesting().Template().OfType<Border>().Name("FocusBorderElement"));
        focusBorderStyle.Setters.Add(new Setter(Border.BorderBrushProperty, new DynamicResourceExtension("FocusBorderBrush")));
        focusStyle.Children.Add(focusBorderStyle);
        var bottomBorderStyle = new Style(x => x.Nesting().Template().OfType<Border>().Name("BottomBorder"));
        bottomBorderStyle.Setters.Add(new Setter(Border.BorderBrushProperty, new DynamicResourceExtension("SystemAccentColor")));
        focusStyle.Children.Add(bottomBorderStyle);
        theme.Children.Add(focusStyle);

        // The class and the template part sit in one selector, so only PART_BorderElement's border
        // changes, and only while the TextBox is in :error.
        var errorStyle = new Style(x => x.Nesting().Class(":error").Template().OfType<Border>().Name("PART_BorderElement"));
        errorStyle.Setters.Add(new Setter(Border.BorderBrushProperty, new DynamicResourceExtension("SystemControlErrorTextForegroundBrush")));
        theme.Children.Add(errorStyle);

        // The button appears only when the TextBox has the revealPasswordButton class, is
        // single-line, is editable and holds text. Clearing the text removes it again.
        var revealPasswordStyle = new Style(x => x.Nesting()
            .Class("revealPasswordButton")
            .PropertyEquals(TextBox.AcceptsReturnProperty, false)
            .PropertyEquals(TextBox.IsReadOnlyProperty, false)
            .Not(y => y.OfType<TextBox>().Class(":empty")));
        // A Template rather than a ready control gives each matching TextBox its own button
        // instance.
        revealPasswordStyle.Setters.Add(new Setter(TextBox.InnerRightContentProperty, new Template
        {
            Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(sp => TextBoxButtonTemplates.BuildPasswordRevealButton(CreateContext(sp)), serviceProvider)
        }));
        theme.Children.Add(revealPasswordStyle);

        // A multi-line box fills its vertical space, and its text presenter is pinned to the top
        // so that lines start at the upper edge instead of centring.
        var acceptsReturnStyle = new Style(x => x.Nesting().PropertyEquals(TextBox.AcceptsReturnProperty, true));
        acceptsReturnStyle.Setters.Add(new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Stretch));
        var textPresenterStyle = new Style(x => x.Nesting().Template().OfType<TextPresenter>().Name("PART_TextPresenter"));
        textPresenterStyle.Setters.Add(new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Top));
        acceptsReturnStyle.Children.Add(textPresenterStyle);
        theme.Children.Add(acceptsReturnStyle);

        // This matches the reveal-password rules but also requires :focus, so the clear button
        // shows only while the user is editing. If a box carries both classes and matches both
        // styles, this later style's InnerRightContent takes precedence.
        var clearButtonStyle = new Style(x => x.Nesting()
            .Class("clearButton")
            .PropertyEquals(TextBox.AcceptsReturnProperty, false)
            .PropertyEquals(TextBox.IsReadOnlyProperty, false)
            .Class(":focus")
            .Not(y => y.OfType<TextBox>().Class(":empty")));
        clearButtonStyle.Setters.Add(new Setter(TextBox.InnerRightContentProperty, new Template
        {
            Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(sp => TextBoxButtonTemplates.BuildClearButton(CreateContext(sp)), serviceProvider)
        }));
        theme.Children.Add(clearButtonStyle);

        return theme;
    }
}

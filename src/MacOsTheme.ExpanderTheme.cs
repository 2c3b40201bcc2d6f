/*
 * Builds the Avalonia control theme for Expander in code and returns it for the theme's resources.
 * BuildExpanderTheme first defines local helpers that resolve resources through the service
 * provider, build selectors for parts inside the template, and wrap one setter in a style. It then
 * adds base setters, a template whose visual tree is created by BuildExpanderTemplateContent, and
 * styles keyed on the :expanded, :left, :up, :right and :down pseudo-classes. Those styles set
 * corner radius, dock side, toggle-button theme, border thickness and tray margin on the template
 * parts. The styles only match when the template contains parts with the names and types given
 * here: ExpanderHeader, ExpanderContent, BottomBorder and ContentTray.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Styling;
using Daldevel.AvaloniaControls.Converters;

namespace Daldevel.AvaloniaTheme.MacOS.Internal
{
    internal partial class MacOsTheme : Styles
    {
        private partial class XamlBuilders
        {
            public static object BuildExpanderTheme(IServiceProvider serviceProvider)
            {
                // Returns a dynamic resource binding resolved in the theme's scope, so a change to
                // the resource later updates every Expander that uses it.
                IBinding Dynamic(string key) => new DynamicResourceExtension(key).ProvideValue(serviceProvider);

                // Resolves the resource once, while the theme is being built, and returns the
                // value itself rather than a binding.
                object? Static(string key) => new StaticResourceExtension(key).ProvideValue(serviceProvider);

                // Binds to the templated Expander's own CornerRadius and passes it through a
                // converter looked up by key; the explicit cast throws InvalidCastException if
                // that resource exists but is not an IValueConverter.
                IBinding FilteredCornerRadius(string converterKey) => new TemplateBinding(TemplatedControl.CornerRadiusProperty)
                {
                    Converter = (IValueConverter?)Static(converterKey),
                };

                // Produces a margin binding whose source is the "InputControlsSpaceForFocusBorder"
                // resource; the converter receives the per-direction factors resource as its
                // parameter, so each direction reuses the same base spacing with different
                // factors.
                IBinding ContentTrayMargin(string factorsKey)
                {
                    var binding = new ReflectionBindingExtension();
                    binding.Source = Static("InputControlsSpaceForFocusBorder");
                    binding.Converter = DevoConverters.ThicknessToSelectiveThicknessConverter;
                    binding.ConverterParameter = Static(factorsKey);
                    return binding.ProvideValue(serviceProvider);
                }

                // Starts from the nesting selector (the Expander this theme is applied to) and
                // chains one class per argument; for example, Owner(":expanded", ":up") matches an
                // Expander that has both pseudo-classes, and Owner() matches any Expander.
                Selector Owner(params string[] pseudoClasses)
                {
                    Selector selector = Selectors.Nesting(null);
                    foreach (var pseudoClass in pseudoClasses)
                    {
                        selector = Selectors.Class(selector, pseudoClass);
                    }

                    return selector;
                }

                // Reaches into the control's template for a named part of one type; for example,
                // Part(Owner(":left"), typeof(ToggleButton), "ExpanderHeader") matches the header
                // toggle button of a :left Expander.
                Selector Part(Selector owner, Type type, string name) =>
                    Selectors.Name(Selectors.OfType(Selectors.Template(owner), type), name);

                // Wraps a single setter in a style, which keeps the many one-property rules below
                // short.
                Style StyleOf(Selector selector, AvaloniaProperty property, object? value)
                {
                    var style = new Style { Selector = selector };
                    style.Add(new Setter(property, value));
                    return style;
                }

                var theme = new ControlTheme { TargetType = typeof(Expander) };

                theme.Add(new Setter(Layoutable.MinWidthProperty, Dynamic("FlyoutThemeMinWidth")));
                theme.Add(new Setter(Layoutable.MinHeightProperty, Dynamic("ExpanderMinHeight")));
                theme.Add(new Setter(TemplatedControl.BackgroundProperty, Dynamic("ControlBackgroundHighBrush")));
                theme.Add(new Setter(TemplatedControl.BorderBrushProperty, Dynamic("ControlBorderRaisedBrush")));
                theme.Add(new Setter(TemplatedControl.BorderThicknessProperty, Dynamic("ExpanderContentDownBorderThickness")));
                // Leaves a fixed 2-unit gap below each Expander, independent of theme resources.
                theme.Add(new Setter(Layoutable.MarginProperty, new Thickness(0.0, 0.0, 0.0, 2.0)));
                theme.Add(new Setter(TemplatedControl.PaddingProperty, Dynamic("ExpanderContentPadding")));
                theme.Add(new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch));
                theme.Add(new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));
                theme.Add(new Setter(TemplatedControl.CornerRadiusProperty, Dynamic("ControlCornerRadius")));
                // Setting FocusAdorner to null removes the default focus adorner, and turning off
                // ClipToBounds lets drawing extend past the control's bounds.
                theme.Add(new Setter(Control.FocusAdornerProperty, null));
                theme.Add(new Setter(Visual.ClipToBoundsProperty, false));
                // The template content is a deferred factory, so BuildExpanderTemplateContent
                // builds a new part tree for each Expander when its template is applied.
                theme.Add(new Setter(TemplatedControl.TemplateProperty, new ControlTemplate
                {
                    Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(BuildExpanderTemplateContent, serviceProvider),
                }));

                // A null RenderTransform on the pressed header cancels any press transform that
                // the header's theme may apply.
                theme.Add(StyleOf(
                    Selectors.Class(Part(Owner(), typeof(ToggleButton), "ExpanderHeader"), ":pressed"),
                    Visual.RenderTransformProperty,
                    null));

                // Headers of sideways Expanders stretch to the full height instead of inheriting
                // the Center alignment set on the Expander.
                theme.Add(StyleOf(
                    Selectors.Or(
                        Part(Owner(":left"), typeof(ToggleButton), "ExpanderHeader"),
                        Part(Owner(":right"), typeof(ToggleButton), "ExpanderHeader")),
                    Layoutable.VerticalAlignmentProperty,
                    VerticalAlignment.Stretch));

                // The header's Tag carries the state as a string: "expanded" here, and "collapsed"
                // in the next style.
                theme.Add(StyleOf(
                    Part(Owner(":expanded"), typeof(ToggleButton), "ExpanderHeader"),
                    Control.TagProperty,
                    "expanded"));

                // The selector is an Expander without :expanded; its collapsed header takes the
                // Expander's full CornerRadius through a $parent binding, so all four corners stay
                // rounded.
                var collapsedHeader = new Style
                {
                    Selector = Part(Selectors.Not(Owner(), Selectors.Class(null, ":expanded")), typeof(ToggleButton), "ExpanderHeader"),
                };
                collapsedHeader.Add(new Setter(
                    TemplatedControl.CornerRadiusProperty,
                    new ReflectionBindingExtension("$parent[Expander].CornerRadius").ProvideValue(serviceProvider)));
                collapsedHeader.Add(new Setter(Control.TagProperty, "collapsed"));
                theme.Add(collapsedHeader);

                // From here on, each expanded direction gives the header and the content border
                // opposite corner filters, as with Bottom for an :up header and Top for its
                // content, so the two parts meet along one edge.
                theme.Add(StyleOf(
                    Part(Owner(":expanded", ":up"), typeof(ToggleButton), "ExpanderHeader"),
                    TemplatedControl.CornerRadiusProperty,
                    FilteredCornerRadius("BottomCornerRadiusFilterConverter")));

                theme.Add(StyleOf(
                    Part(Owner(":expanded", ":up"), typeof(Border), "ExpanderContent"),
                    Border.CornerRadiusProperty,
                    FilteredCornerRadius("TopCornerRadiusFilterConverter")));

                // The child styles are nested, so the Owner() inside them refers to this
                // :expanded:down selector; BottomBorder is made fully opaque only in that state.
                var expandedDown = new Style { Selector = Owner(":expanded", ":down") };
                expandedDown.Add(StyleOf(
                    Part(Owner(), typeof(ToggleButton), "ExpanderHeader"),
                    TemplatedControl.CornerRadiusProperty,
                    FilteredCornerRadius("TopCornerRadiusFilterConverter")));
                expandedDown.Add(StyleOf(
                    Part(Owner(), typeof(Border), "BottomBorder"),
                    Visual.OpacityProperty,
                    1.0));
                theme.Add(expandedDown);

                // An expanded :down Expander gives its content the filter that is opposite to the
                // header's Top filter.
                theme.Add(StyleOf(
                    Part(Owner(":expanded", ":down"), typeof(Border), "ExpanderContent"),
                    Border.CornerRadiusProperty,
                    FilteredCornerRadius("BottomCornerRadiusFilterConverter")));

                // A sideways Expander pairs Right and Left filters in the same way, and the :right
                // case below swaps them.
                theme.Add(StyleOf(
                    Part(Owner(":expanded", ":left"), typeof(ToggleButton), "ExpanderHeader"),
                    TemplatedControl.CornerRadiusProperty,
                    FilteredCornerRadius("RightCornerRadiusFilterConverter")));

                theme.Add(StyleOf(
                    Part(Owner(":expanded", ":left"), typeof(Border), "ExpanderContent"),
                    Border.CornerRadiusProperty,
                    FilteredCornerRadius("LeftCornerRadiusFilterConverter")));

                theme.Add(StyleOf(
                    Part(Owner(":expanded", ":right"), typeof(ToggleButton), "ExpanderHeader"),
                    TemplatedControl.CornerRadiusProperty,
                    FilteredCornerRadius("LeftCornerRadiusFilterConverter")));

                theme.Add(StyleOf(
                    Part(Owner(":expanded", ":right"), typeof(Border), "ExpanderContent"),
                    Border.CornerRadiusProperty,
                    FilteredCornerRadius("RightCornerRadiusFilterConverter")));

                // Each header docks on the side opposite its expand direction, so content opens
                // away from it; ":left" docks right, ":down" docks top.
                theme.Add(StyleOf(Part(Owner(":left"), typeof(ToggleButton), "ExpanderHeader"), DockPanel.DockProperty, Dock.Right));
                theme.Add(StyleOf(Part(Owner(":up"), typeof(ToggleButton), "ExpanderHeader"), DockPanel.DockProperty, Dock.Bottom));
                theme.Add(StyleOf(Part(Owner(":right"), typeof(ToggleButton), "ExpanderHeader"), DockPanel.DockProperty, Dock.Left));
                theme.Add(StyleOf(Part(Owner(":down"), typeof(ToggleButton), "ExpanderHeader"), DockPanel.DockProperty, Dock.Top));

                // Each direction picks its own toggle-button theme from a dynamic resource, so the
                // look of the header can be replaced per direction.
                theme.Add(StyleOf(Part(Owner(":left"), typeof(ToggleButton), "ExpanderHeader"), StyledElement.ThemeProperty, Dynamic("ExpanderToggleButtonLeftTheme")));
                theme.Add(StyleOf(Part(Owner(":up"), typeof(ToggleButton), "ExpanderHeader"), StyledElement.ThemeProperty, Dynamic("ExpanderToggleButtonUpTheme")));
                theme.Add(StyleOf(Part(Owner(":right"), typeof(ToggleButton), "ExpanderHeader"), StyledElement.ThemeProperty, Dynamic("ExpanderToggleButtonRightTheme")));
                theme.Add(StyleOf(Part(Owner(":down"), typeof(ToggleButton), "ExpanderHeader"), StyledElement.ThemeProperty, Dynamic("ExpanderToggleButtonDownTheme")));

                // The content border thickness follows the direction; the :down value is the same
                // resource as the Expander's default BorderThickness.
                theme.Add(StyleOf(Part(Owner(":left"), typeof(Border), "ExpanderContent"), Border.BorderThicknessProperty, Dynamic("ExpanderContentLeftBorderThickness")));
                theme.Add(StyleOf(Part(Owner(":up"), typeof(Border), "ExpanderContent"), Border.BorderThicknessProperty, Dynamic("ExpanderContentUpBorderThickness")));
                theme.Add(StyleOf(Part(Owner(":right"), typeof(Border), "ExpanderContent"), Border.BorderThicknessProperty, Dynamic("ExpanderContentRightBorderThickness")));
                theme.Add(StyleOf(Part(Owner(":down"), typeof(Border), "ExpanderContent"), Border.BorderThicknessProperty, Dynamic("ExpanderContentDownBorderThickness")));

                // Each direction uses the same focus-border spacing with its own factors resource,
                // so the tray margin can differ per side.
                theme.Add(StyleOf(Part(Owner(":left"), typeof(Panel), "ContentTray"), Layoutable.MarginProperty, ContentTrayMargin("ExpanderContentLeftMarginFactors")));
                theme.Add(StyleOf(Part(Owner(":up"), typeof(Panel), "ContentTray"), Layoutable.MarginProperty, ContentTrayMargin("ExpanderContentUpMarginFactors")));
                theme.Add(StyleOf(Part(Owner(":right"), typeof(Panel), "ContentTray"), Layoutable.MarginProperty, ContentTrayMargin("ExpanderContentRightMarginFactors")));
                theme.Add(StyleOf(Part(Owner(":down"), typeof(Panel), "ContentTray"), Layoutable.MarginProperty, ContentTrayMargin("ExpanderContentDownMarginFactors")));

                // The Expander's own setters come before the styles in the returned theme, so a
                // local value set on an Expander still overrides them.
                return theme;
            }
        }
    }
}

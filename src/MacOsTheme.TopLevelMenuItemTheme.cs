/*
 * Builds the control theme for MenuItem: base setters, a default template, and nested styles that
 * restyle named template parts by state (empty, separator, open, hovered, focused, pressed,
 * disabled). Font size and padding come from a MultiBinding that gives a converter the classes of
 * the nearest ancestor Menu, the MenuLabelBelowIconClass name, and two resource values. Those
 * resource values are looked up once, when the theme is built, in this Styles and then in the
 * application.
 */
using System;
using System.Runtime.CompilerServices;
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Metadata;
using Avalonia.Styling;
using Avalonia.Data.Converters;
using Avalonia.LogicalTree;
using Avalonia.Media.Immutable;

using Daldevel.AvaloniaControls.Converters;

#pragma warning disable CS9182 // Invalid value passed as parameter for 'CallerArgumentExpression' parameter.

namespace Daldevel.AvaloniaTheme.MacOS.Internal
{
    /// <summary>
    /// Styles for Daldevel theme.
    /// </summary>
    internal partial class MacOsTheme : Styles
    {
        /// <summary>
        /// The class name an ancestor Menu's classes are checked against; it is passed as the
        /// converter parameter in CreateLabelBelowIconChoice.
        /// </summary>
        private const string MenuLabelBelowIconClass = "MacOS_Theme_MenuLabelBelowIcon";

        /// <summary>
        /// Calls FindStaticResource, so any resource a MenuItem sizing choice depends on must
        /// already be reachable from this Styles or the current Application when this runs.
        /// </summary>
        private ControlTheme BuildMenuItemTheme()
        {
            var theme = new ControlTheme(typeof(MenuItem));

            // Focus is shown through the :focus-visible highlight background instead of an
            // adorner.
            theme.Add(new Setter(Control.FocusAdornerProperty, null));
            // Each candidate value is fixed at build time, so changing one of these resources
            // later does not update the bindings.
            theme.Add(new Setter(TemplatedControl.FontSizeProperty, CreateLabelBelowIconChoice("MenuHeaderFontSizeSmall", "ControlFontSize")));
            theme.Add(new Setter(TemplatedControl.PaddingProperty, CreateLabelBelowIconChoice("MenuToolBarItemPadding", "MenuItemPadding")));
            theme.Add(new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(Colors.Transparent)));
            theme.Add(new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("MenuItemForegroundBrush")));
            theme.Add(new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<MenuItem>(BuildMenuItemTemplate)));

            // Hides the icon presenter and pins it to zero size, so an item without an icon does
            // not keep an icon-width gap.
            var emptyIconStyle = new Style
            {
                Selector = Selectors.Nesting(null).Template().OfType<ContentPresenter>().Name("PART_IconPresenter").Class(":empty"),
            };
            emptyIconStyle.Add(new Setter(Visual.IsVisibleProperty, false));
            emptyIconStyle.Add(new Setter(Layoutable.WidthProperty, 0d));
            emptyIconStyle.Add(new Setter(Layoutable.HeightProperty, 0d));
            theme.Add(emptyIconStyle);

            // Items with the :separator pseudo-class get a separate template instead of the normal
            // one.
            var separatorStyle = new Style
            {
                Selector = Selectors.Nesting(null).Class(":separator"),
            };
            separatorStyle.Add(new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<MenuItem>(BuildMenuItemSeparatorTemplate)));
            theme.Add(separatorStyle);

            // Each state sets both active-background borders by name; a template without a border
            // of that name is simply not matched. Every pressed style is added after the matching
            // highlight style, so when both apply, the later pressed brush wins.
            theme.Add(CreateActiveBackgroundStyle(CreateHighlightSelector(), "MenuItemActiveBackground", "LayoutBackgroundMidBrush"));
            theme.Add(CreateActiveBackgroundStyle(Selectors.Nesting(null).Class(":pressed"), "MenuItemActiveBackground", "LayoutBackgroundHighBrush"));
            theme.Add(CreateActiveBackgroundStyle(CreateHighlightSelector(), "ToolBarItemActiveBackground", "LayoutBackgroundMidBrush"));
            theme.Add(CreateActiveBackgroundStyle(Selectors.Nesting(null).Class(":pressed"), "ToolBarItemActiveBackground", "LayoutBackgroundHighBrush"));

            // An item with no children uses its tool-bar background border as the whole hover
            // area.
            var emptyToolBarBackgroundStyle = new Style
            {
                Selector = Selectors.Nesting(null).Class(":empty").Template().OfType<Border>().Name("ToolBarItemActiveBackground"),
            };
            // The negative margin grows the border past its slot by 13 on each side and 4 above
            // and below, so it is 26 wider and 8 taller than its layout size.
            emptyToolBarBackgroundStyle.Add(new Setter(Layoutable.MarginProperty, new Thickness(-13d, -4d, -13d, -4d)));
            theme.Add(emptyToolBarBackgroundStyle);

            // An item with no children has no submenu to open, so its chevron is hidden.
            var emptyChevronStyle = new Style
            {
                Selector = Selectors.Nesting(null).Class(":empty").Template().OfType<Panel>().Name("PART_ChevronPanel"),
            };
            emptyChevronStyle.Add(new Setter(Visual.IsVisibleProperty, false));
            theme.Add(emptyChevronStyle);

            // Child selectors below nest inside this style, so they apply only while the item has
            // :disabled.
            var disabledStyle = new Style
            {
                Selector = Selectors.Nesting(null).Class(":disabled"),
            };

            // The header and chevron switch to the low-contrast foreground to look inactive.
            var disabledHeaderStyle = new Style
            {
                Selector = Selectors.Nesting(null).Template().OfType<ContentPresenter>().Name("PART_HeaderPresenter"),
            };
            disabledHeaderStyle.Add(new Setter(ContentPresenter.ForegroundProperty, new DynamicResourceExtension("ForegroundLowBrush")));
            disabledStyle.Add(disabledHeaderStyle);

            var disabledChevronStyle = new Style
            {
                Selector = Selectors.Nesting(null).Template().OfType(typeof(Avalonia.Controls.Shapes.Path)).Name("PART_ChevronPath"),
            };
            disabledChevronStyle.Add(new Setter(Shape.FillProperty, new DynamicResourceExtension("ForegroundLowBrush")));
            disabledStyle.Add(disabledChevronStyle);

            theme.Add(disabledStyle);

            return theme;
        }

        /// <summary>
        /// Matches an item that is open, under the pointer, or keyboard-focused; any one is enough.
        /// </summary>
        private static Selector CreateHighlightSelector()
        {
            return Selectors.Or(
                Selectors.Nesting(null).Class(":open"),
                Selectors.Nesting(null).Class(":pointerover"),
                Selectors.Nesting(null).Class(":focus-visible"));
        }

        /// <summary>
        /// Wraps a template-part style inside a state style, so the border named borderName takes
        /// the brushKey brush only while stateSelector matches.
        /// </summary>
        private static Style CreateActiveBackgroundStyle(Selector stateSelector, string borderName, string brushKey)
        {
            var stateStyle = new Style
            {
                Selector = stateSelector,
            };

            var borderStyle = new Style
            {
                Selector = Selectors.Nesting(null).Template().OfType<Border>().Name(borderName),
            };
            borderStyle.Add(new Setter(Border.BackgroundProperty, new DynamicResourceExtension(brushKey)));
            stateStyle.Add(borderStyle);

            return stateStyle;
        }

        /// <summary>
        /// The first binding supplies the classes of the nearest Menu ancestor; the other two are
        /// fixed values, and the converter gets the class name as its parameter.
        /// </summary>
        private MultiBinding CreateLabelBelowIconChoice(string labelBelowIconResourceKey, string defaultResourceKey)
        {
            return new MultiBinding
            {
                Converter = DevoMultiConverters.ClassToChoiceConverter,
                ConverterParameter = MenuLabelBelowIconClass,
                Bindings =
                {
                    new Binding("Classes")
                    {
                        // A MenuItem with no Menu ancestor leaves this binding without a source.
                        RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
                        {
                            AncestorType = typeof(Menu),
                        },
                    },
                    new Binding { Source = FindStaticResource(labelBelowIconResourceKey) },
                    new Binding { Source = FindStaticResource(defaultResourceKey) },
                },
            };
        }

        /// <summary>
        /// Looks in this Styles first, so a key defined here wins over one with the same name in
        /// the application.
        /// </summary>
        private object? FindStaticResource(string key)
        {
            // A null theme variant is passed to the lookup.
            if (this.TryGetResource(key, null, out var value))
            {
                return value;
            }

            // Application.Current may be null, in which case the application is not searched.
            if (Application.Current is { } application && application.TryGetResource(key, null, out value))
            {
                return value;
            }

            // A key found in neither place yields null, which then becomes that binding's source.
            return null;
        }
    }
}

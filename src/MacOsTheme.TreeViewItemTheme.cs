/*
 * Builds the Avalonia control theme for TreeViewItem. It first sets base values for padding,
 * brushes, font size, minimum height, corner radius and alignment, and removes the focus adorner.
 * It then attaches a template factory and adds nested styles that restyle named template parts by
 * pseudo-class. Most brushes are dynamic resources, so they follow resource changes at runtime.
 * The font size, the chevron width and the two-key toggler values are resolved once through param
 * when the theme is built.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Styling;
using Daldevel.AvaloniaControls.MarkupExtensions;
namespace Daldevel.AvaloniaTheme.MacOS.Internal
{
    partial class MacOsTheme : Avalonia.Styling.Styles
    {
        private partial class XamlBuilders
        {
            /// <summary>
            /// param is the service provider that each ProvideValue call below uses to look up
            /// resources while the theme is being built.
            /// </summary>
            public static object BuildTreeViewItemTheme(IServiceProvider param)
            {
                ControlTheme theme = new ControlTheme
                {
                    TargetType = typeof(TreeViewItem),
                };

                // Padding and border thickness are both zero, so the item's outer box adds no
                // space or outline of its own.
                theme.Add(new Setter(TemplatedControl.PaddingProperty, new Thickness(0.0, 0.0, 0.0, 0.0)));
                theme.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("TreeViewItemBackground")));
                theme.Add(new Setter(TemplatedControl.BorderBrushProperty, new DynamicResourceExtension("TreeViewItemBorderBrush")));
                theme.Add(new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0.0, 0.0, 0.0, 0.0)));
                theme.Add(new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("ForegroundHighBrush")));
                // This static lookup is resolved here, once. A later change to ControlFontSize
                // does not reach items that already use this theme.
                theme.Add(new Setter(TemplatedControl.FontSizeProperty, new StaticResourceExtension("ControlFontSize").ProvideValue(param)));
                // Each row is at least 22 units tall, even when its header content is smaller.
                theme.Add(new Setter(Layoutable.MinHeightProperty, 22.0));
                theme.Add(new Setter(TemplatedControl.CornerRadiusProperty, new DynamicResourceExtension("ControlCornerRadius")));
                theme.Add(new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));
                // A null adorner turns off the default focus rectangle; keyboard focus is shown
                // through the focus-visible styles below instead.
                theme.Add(new Setter(Control.FocusAdornerProperty, null));

                // The template content is created through BuildTreeViewItemTemplate for each
                // TreeViewItem that applies this theme.
                theme.Add(new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<TreeViewItem>(ThemeResourceBuilders.BuildTreeViewItemTemplate)));

                // Nesting() stands for the TreeViewItem itself, and Template() moves the match
                // into its template, to the Border named PART_LayoutRoot.
                theme.Add(new Style(x => x.Nesting().Class(":disabled").Template().OfType<Border>().Name("PART_LayoutRoot"))
                {
                    Setters =
                    {
                        new Setter(Border.BackgroundProperty, new DynamicResourceExtension("TreeViewItemBackgroundDisabled")),
                        new Setter(Border.BorderBrushProperty, new DynamicResourceExtension("TreeViewItemBorderBrushDisabled")),
                    },
                });

                theme.Add(new Style(x => x.Nesting().Class(":disabled").Template().OfType<ContentPresenter>().Name("PART_HeaderPresenter"))
                {
                    Setters =
                    {
                        new Setter(ContentPresenter.ForegroundProperty, new DynamicResourceExtension("TreeViewItemForegroundDisabled")),
                    },
                });

                // The Or selector gives selected items and keyboard-focused items the same look
                // for the layout root.
                theme.Add(new Style(x => Selectors.Or(
                    x.Nesting().Class(":selected").Template().OfType<Border>().Name("PART_LayoutRoot"),
                    x.Nesting().Class(":focus-visible").Template().OfType<Border>().Name("PART_LayoutRoot")))
                {
                    // The toggler gets two resource keys, TreeViewItemBackgroundSelected and
                    // SelectionInInactiveWindow, and is resolved once here through param.
                    Setters =
                    {
                        new Setter(Border.BackgroundProperty, new WindowActiveResourceTogglerExtension("TreeViewItemBackgroundSelected", "SelectionInInactiveWindow").ProvideValue(param)),
                        new Setter(Border.BorderBrushProperty, new DynamicResourceExtension("TreeViewItemBorderBrushSelected")),
                    },
                });

                theme.Add(new Style(x => Selectors.Or(
                    x.Nesting().Class(":selected").Template().OfType<ContentPresenter>().Name("PART_HeaderPresenter"),
                    x.Nesting().Class(":focus-visible").Template().OfType<ContentPresenter>().Name("PART_HeaderPresenter")))
                {
                    Setters =
                    {
                        new Setter(ContentPresenter.ForegroundProperty, new WindowActiveResourceTogglerExtension("TreeViewItemForegroundSelected", "ForegroundHighBrush").ProvideValue(param)),
                    },
                });

                // The chevron gets the same selected foreground as the header, so the arrow stays
                // in step with the selected text colour.
                theme.Add(new Style(x => Selectors.Or(
                    x.Nesting().Class(":selected").Template().OfType<ToggleButton>().Name("PART_ExpandCollapseChevron"),
                    x.Nesting().Class(":focus-visible").Template().OfType<ToggleButton>().Name("PART_ExpandCollapseChevron")))
                {
                    Setters =
                    {
                        new Setter(TemplatedControl.ForegroundProperty, new WindowActiveResourceTogglerExtension("TreeViewItemForegroundSelected", "ForegroundHighBrush").ProvideValue(param)),
                    },
                });

                // When an item is both disabled and selected, this rule and the earlier disabled
                // and selected rules all target PART_LayoutRoot. It is added later, so its setters
                // take precedence for those properties.
                theme.Add(new Style(x => x.Nesting().Class(":disabled").Class(":selected").Template().OfType<Border>().Name("PART_LayoutRoot"))
                {
                    Setters =
                    {
                        new Setter(Border.BackgroundProperty, new DynamicResourceExtension("TreeViewItemBackgroundSelectedDisabled")),
                        new Setter(Border.BorderBrushProperty, new DynamicResourceExtension("TreeViewItemBorderBrushSelectedDisabled")),
                    },
                });

                // Child() matches only a presenter that is a direct child of PART_LayoutRoot. The
                // single-state header rules above match PART_HeaderPresenter anywhere in the
                // template.
                theme.Add(new Style(x => x.Nesting().Class(":disabled").Class(":selected").Template().OfType<Border>().Name("PART_LayoutRoot")
                    .Child().OfType<ContentPresenter>().Name("PART_HeaderPresenter"))
                {
                    Setters =
                    {
                        new Setter(ContentPresenter.ForegroundProperty, new DynamicResourceExtension("TreeViewItemForegroundSelectedDisabled")),
                    },
                });

                // For an item in the :empty state, the expand/collapse chevron is hidden.
                theme.Add(new Style(x => x.Nesting().Class(":empty").Template().OfType<ToggleButton>().Name("PART_ExpandCollapseChevron"))
                {
                    Setters =
                    {
                        new Setter(Visual.IsVisibleProperty, false),
                    },
                });

                // The chevron container keeps the chevron's width while the chevron is hidden, so
                // headers of empty items line up with those of expandable siblings.
                theme.Add(new Style(x => x.Nesting().Class(":empty").Template().OfType<Panel>().Name("PART_ExpandCollapseChevronContainer"))
                {
                    Setters =
                    {
                        new Setter(Layoutable.WidthProperty, new StaticResourceExtension("TreeViewItemChevronSize").ProvideValue(param)),
                    },
                });

                // The theme is returned as an object and holds all the setters and nested styles
                // added above.
                return theme;
            }
        }
    }
}

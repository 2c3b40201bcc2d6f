/*
 * Builds, in code, the control theme for ScrollBar. It sets a minimum size, installs the vertical
 * template, and layers nested styles that reach into the template's Root panel, TrackBorder and
 * VerticalRoot or HorizontalRoot borders. The expanded state, and within it the non-auto-hiding
 * case, adjust the thumbs and track. The returned theme holds only setters and child styles, so
 * its effect depends on the template parts it names.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Styling;

namespace Daldevel.AvaloniaTheme.MacOS.Internal
{
    internal partial class MacOsTheme : Styles
    {
        /// <summary>
        /// Returns a new ControlTheme on each call. The theme holds no state of its own.
        /// </summary>
        private static ControlTheme CreateScrollBarTheme()
        {
            ControlTheme theme = new ControlTheme(typeof(ScrollBar));
            // Dynamic resources are looked up when the theme is applied and follow later changes
            // to ScrollBarSize. Both minimum dimensions share that one key.
            theme.Setters.Add(new Setter(Layoutable.MinWidthProperty, new DynamicResourceExtension("ScrollBarSize")));
            theme.Setters.Add(new Setter(Layoutable.MinHeightProperty, new DynamicResourceExtension("ScrollBarSize")));

            // Both templates must supply the Root panel, TrackBorder, and VerticalRoot or
            // HorizontalRoot borders, or the selectors below match nothing. The horizontal one is
            // the ScrollBar:horizontal style of DaldevelMacOsThemeGlobalStyles.axaml.
            Style vertical = new Style(x => x.Nesting().Class(":vertical"));
            vertical.Setters.Add(new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<ScrollBar>(BuildVerticalScrollBarTemplate)));
            theme.Children.Add(vertical);

            // Matches the thumb only while the pointer is over the whole scroll bar, not just over
            // the thumb.
            Style pointerOverThumb = new Style(x => x.Nesting().Class(":pointerover").Template().OfType<Panel>().Name("Root").Descendant().OfType<Thumb>());
            pointerOverThumb.Setters.Add(new Setter(Visual.OpacityProperty, 1.0));
            theme.Children.Add(pointerOverThumb);

            // Unlike the rule above, the :pressed class sits on the Thumb itself, so dragging
            // keeps it fully opaque.
            Style pressedThumb = new Style(x => x.Nesting().Template().OfType<Panel>().Name("Root").Descendant().OfType<Thumb>().Class(":pressed"));
            pressedThumb.Setters.Add(new Setter(Visual.OpacityProperty, 1.0));
            theme.Children.Add(pressedThumb);

            // Raising ZIndex lets an expanded bar draw above the content it overlaps.
            Style expanded = new Style(x => x.Nesting().PropertyEquals(ScrollBar.IsExpandedProperty, true));
            expanded.Setters.Add(new Setter(Visual.ZIndexProperty, 1));

            Style expandedTrack = new Style(x => x.Nesting().Template().OfType<Border>().Name("TrackBorder"));
            expandedTrack.Setters.Add(new Setter(Visual.OpacityProperty, 0.9));
            expanded.Children.Add(expandedTrack);

            // Width is set for vertical thumbs and Height for horizontal ones, because each grows
            // across its track.
            Style expandedVerticalThumb = new Style(x => x.Nesting().Template().OfType<Border>().Name("VerticalRoot").Descendant().OfType<Thumb>());
            expandedVerticalThumb.Setters.Add(new Setter(Layoutable.WidthProperty, new DynamicResourceExtension("ScrollBarExpandedThumbWidth")));
            expanded.Children.Add(expandedVerticalThumb);

            Style expandedHorizontalThumb = new Style(x => x.Nesting().Template().OfType<Border>().Name("HorizontalRoot").Descendant().OfType<Thumb>());
            expandedHorizontalThumb.Setters.Add(new Setter(Layoutable.HeightProperty, new DynamicResourceExtension("ScrollBarExpandedThumbWidth")));
            expanded.Children.Add(expandedHorizontalThumb);

            // Nested inside the expanded style, so it applies only when IsExpanded is true and
            // AllowAutoHide is false at once.
            Style staticExpanded = new Style(x => x.Nesting().PropertyEquals(ScrollBar.AllowAutoHideProperty, false));

            Style staticTrack = new Style(x => x.Nesting().Template().OfType<Border>().Name("TrackBorder"));
            staticTrack.Setters.Add(new Setter(Visual.OpacityProperty, 1.0));
            staticExpanded.Children.Add(staticTrack);

            Style staticVerticalThumb = new Style(x => x.Nesting().Template().OfType<Border>().Name("VerticalRoot").Descendant().OfType<Thumb>());
            staticVerticalThumb.Setters.Add(new Setter(Layoutable.WidthProperty, new DynamicResourceExtension("ScrollBarExpandedStaticThumbWidth")));
            staticExpanded.Children.Add(staticVerticalThumb);

            Style staticHorizontalThumb = new Style(x => x.Nesting().Template().OfType<Border>().Name("HorizontalRoot").Descendant().OfType<Thumb>());
            staticHorizontalThumb.Setters.Add(new Setter(Layoutable.HeightProperty, new DynamicResourceExtension("ScrollBarExpandedStaticThumbWidth")));
            staticExpanded.Children.Add(staticHorizontalThumb);

            // Attached after the plain expanded rules, so they are in place before the static
            // variant is layered on top.
            expanded.Children.Add(staticExpanded);
            theme.Children.Add(expanded);

            return theme;
        }
    }
}

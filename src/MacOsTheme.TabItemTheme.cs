/*
 * Builds the control theme used for every TabItem, with look and template chosen by where its tab
 * strip is docked. Base setters fill in brushes, sizes and spacing, many of them through dynamic
 * resources resolved with the given service provider. Nested styles then split into two branches:
 * Top/Bottom placement gets the horizontal template, and Left/Right placement gets the vertical
 * one. Each branch adds styling for keyboard focus and selection on named parts inside its
 * template. Two final styles set content alignment separately for Right and Left placement.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media.Immutable;
using Avalonia.Styling;

namespace Daldevel.AvaloniaTheme.MacOS.Internal;

/// <summary>
/// Represents a style or collection of styles to apply to a control or application
/// </summary>
internal partial class MacOsTheme : Styles
{
    /// <summary>
    /// Returns the finished ControlTheme typed as object; sp is captured by every
    /// DynamicResourceExtension and by both deferred template factories, so it must be usable when
    /// those run.
    /// </summary>
    private static object BuildTabItemTheme(IServiceProvider sp)
    {
        // Selectors.Nesting(null) in the nested styles below refers to the TabItem this theme is
        // applied to.
        ControlTheme theme = new ControlTheme()
        {
            TargetType = typeof(TabItem),
        };
        // The same fixed brush value is used here, for BorderBrush, and for the TabDivider
        // overrides further down.
        theme.Add(new Setter()
        {
            Property = TemplatedControl.BackgroundProperty,
            Value = new ImmutableSolidColorBrush(16777215u),
        });
        // Dynamic resources are looked up by key from the control's resource scope, so a theme or
        // resource change updates the value without rebuilding this theme.
        theme.Add(new Setter()
        {
            Property = TemplatedControl.FontSizeProperty,
            Value = new DynamicResourceExtension("ControlFontSize").ProvideValue(sp),
        });
        theme.Add(new Setter()
        {
            Property = TemplatedControl.ForegroundProperty,
            Value = new DynamicResourceExtension("ForegroundHighBrush").ProvideValue(sp),
        });
        theme.Add(new Setter()
        {
            Property = TemplatedControl.BorderBrushProperty,
            Value = new ImmutableSolidColorBrush(16777215u),
        });
        theme.Add(new Setter()
        {
            Property = Layoutable.HorizontalAlignmentProperty,
            Value = HorizontalAlignment.Stretch,
        });
        theme.Add(new Setter()
        {
            Property = ContentControl.HorizontalContentAlignmentProperty,
            Value = HorizontalAlignment.Center,
        });
        // Margin comes from the TabItemDividerMargin resource, not a literal Thickness, so it can
        // be tuned with the divider resources.
        theme.Add(new Setter()
        {
            Property = Layoutable.MarginProperty,
            Value = new DynamicResourceExtension("TabItemDividerMargin").ProvideValue(sp),
        });
        theme.Add(new Setter()
        {
            Property = TemplatedControl.PaddingProperty,
            Value = new DynamicResourceExtension("TabItemPadding").ProvideValue(sp),
        });
        theme.Add(new Setter()
        {
            Property = TemplatedControl.CornerRadiusProperty,
            Value = new DynamicResourceExtension("ControlCornerRadius").ProvideValue(sp),
        });
        // Clearing the default focus adorner leaves focus to be shown only through the
        // FocusBorderElement styles in the placement branches.
        theme.Add(new Setter()
        {
            Property = Control.FocusAdornerProperty,
            Value = null,
        });
        // With clipping off, template parts such as borders are not cut off at the item's bounds.
        theme.Add(new Setter()
        {
            Property = Visual.ClipToBoundsProperty,
            Value = false,
        });

        Style disabledStyle = new Style();
        // Read the selector inside out: the themed item with the :disabled class, then into its
        // template, a ContentPresenter named PART_ContentPresenter; the template must contain that
        // name or the setter matches nothing.
        disabledStyle.Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.Nesting(null), ":disabled")), typeof(ContentPresenter)), "PART_ContentPresenter");
        disabledStyle.Add(new Setter()
        {
            Property = ContentPresenter.ForegroundProperty,
            Value = new DynamicResourceExtension("ForegroundLowBrush").ProvideValue(sp),
        });
        theme.Add(disabledStyle);

        // Matches only when TabStripPlacement equals Top or Bottom; everything added to this style
        // applies in that case alone.
        Style topBottomStyle = new Style();
        topBottomStyle.Selector = Selectors.Or(
            Selectors.PropertyEquals(Selectors.Nesting(null), TabItem.TabStripPlacementProperty, Dock.Top),
            Selectors.PropertyEquals(Selectors.Nesting(null), TabItem.TabStripPlacementProperty, Dock.Bottom));
        // The template content is a deferred factory, so the horizontal visual tree is built for
        // each TabItem when the template is applied, not here.
        topBottomStyle.Add(new Setter()
        {
            Property = TemplatedControl.TemplateProperty,
            Value = new ControlTemplate()
            {
                Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(XamlBuilders.BuildHorizontalTabItemTemplate, sp),
            },
        });
        // A nested pair: the outer style matches the item while it has :focus-visible, and the
        // inner one targets the Border named FocusBorderElement in its template.
        Style topBottomFocusStyle = new Style();
        topBottomFocusStyle.Selector = Selectors.Class(Selectors.Nesting(null), ":focus-visible");
        Style topBottomFocusBorderStyle = new Style();
        topBottomFocusBorderStyle.Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Nesting(null)), typeof(Border)), "FocusBorderElement");
        topBottomFocusBorderStyle.Add(new Setter()
        {
            Property = Border.BorderBrushProperty,
            Value = new DynamicResourceExtension("FocusBorderBrush").ProvideValue(sp),
        });
        topBottomFocusStyle.Add(topBottomFocusBorderStyle);
        topBottomStyle.Add(topBottomFocusStyle);
        // NthLastChild with step 0 and offset 1 matches exactly the last sibling; for example, in
        // a strip of four tabs only the fourth gets this divider brush.
        Style lastDividerStyle = new Style()
        {
            Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.NthLastChild(Selectors.Nesting(null), 0, 1)), typeof(Border)), "TabDivider"),
            Setters =
            {
                new Setter()
                {
                    Property = Border.BorderBrushProperty,
                    Value = new ImmutableSolidColorBrush(16777215u),
                }
            },
        };
        topBottomStyle.Add(lastDividerStyle);
        // The selected item's TabDivider gets the same fixed brush as the last item's.
        Style selectedDividerStyle = new Style()
        {
            Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.Nesting(null), ":selected")), typeof(Border)), "TabDivider"),
            Setters =
            {
                new Setter()
                {
                    Property = Border.BorderBrushProperty,
                    Value = new ImmutableSolidColorBrush(16777215u),
                }
            },
        };
        topBottomStyle.Add(selectedDividerStyle);
        // Only a selected item's OuterBorder gets the TabItemOuterBorderBrush resource; unselected
        // items keep whatever the horizontal template sets.
        Style selectedOuterBorderStyle = new Style();
        selectedOuterBorderStyle.Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.Nesting(null), ":selected")), typeof(Border)), "OuterBorder");
        selectedOuterBorderStyle.Add(new Setter()
        {
            Property = Border.BorderBrushProperty,
            Value = new DynamicResourceExtension("TabItemOuterBorderBrush").ProvideValue(sp),
        });
        topBottomStyle.Add(selectedOuterBorderStyle);
        // For a selected item the content presenter gets both a background and an inner border
        // brush, from separate resources.
        topBottomStyle.Add(new Style()
        {
            Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.Nesting(null), ":selected")), typeof(ContentPresenter)), "PART_ContentPresenter"),
            Setters =
            {
                new Setter()
                {
                    Property = ContentPresenter.BackgroundProperty,
                    Value = new DynamicResourceExtension("ControlBackgroundHighBrush").ProvideValue(sp),
                },
                new Setter()
                {
                    Property = ContentPresenter.BorderBrushProperty,
                    Value = new DynamicResourceExtension("TabItemInnerBorderBrush").ProvideValue(sp),
                },
            },
        });
        // Requires both :selected and :pressed; it comes after the selected-only style, so while
        // both match this background takes over.
        topBottomStyle.Add(new Style()
        {
            Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.Class(Selectors.Nesting(null), ":selected"), ":pressed")), typeof(ContentPresenter)), "PART_ContentPresenter"),
            Setters =
            {
                new Setter()
                {
                    Property = ContentPresenter.BackgroundProperty,
                    Value = new DynamicResourceExtension("TabItemSelectedPressedBrush").ProvideValue(sp),
                },
            },
        });
        // The Top/Bottom branch is added to the theme only after all its nested styles are in
        // place.
        theme.Add(topBottomStyle);

        // The side branch mirrors the Top/Bottom one but matches Right or Left placement.
        Style sideStyle = new Style();
        sideStyle.Selector = Selectors.Or(
            Selectors.PropertyEquals(Selectors.Nesting(null), TabItem.TabStripPlacementProperty, Dock.Right),
            Selectors.PropertyEquals(Selectors.Nesting(null), TabItem.TabStripPlacementProperty, Dock.Left));
        // This fixed padding, 8 left and right and 4 top and bottom, replaces the TabItemPadding
        // resource from the base setters for side placement.
        sideStyle.Add(new Setter()
        {
            Property = TemplatedControl.PaddingProperty,
            Value = new Thickness(8, 4, 8, 4),
        });
        // Side placement swaps in the vertical template through the same deferred factory
        // approach.
        sideStyle.Add(new Setter()
        {
            Property = TemplatedControl.TemplateProperty,
            Value = new ControlTemplate()
            {
                Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(XamlBuilders.BuildVerticalTabItemTemplate, sp),
            },
        });
        // Focus styling is repeated here because the Top/Bottom copy lives only inside that branch
        // and does not reach side-placed items.
        Style sideFocusStyle = new Style();
        sideFocusStyle.Selector = Selectors.Class(Selectors.Nesting(null), ":focus-visible");
        Style sideFocusBorderStyle = new Style();
        sideFocusBorderStyle.Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Nesting(null)), typeof(Border)), "FocusBorderElement");
        sideFocusBorderStyle.Add(new Setter()
        {
            Property = Border.BorderBrushProperty,
            Value = new DynamicResourceExtension("FocusBorderBrush").ProvideValue(sp),
        });
        sideFocusStyle.Add(sideFocusBorderStyle);
        sideStyle.Add(sideFocusStyle);
        // Selected side items use the mid background brush with rounded corners, not the high
        // brush and inner border used in the horizontal branch.
        Style sideSelectedStyle = new Style();
        sideSelectedStyle.Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Class(Selectors.Nesting(null), ":selected")), typeof(ContentPresenter)), "PART_ContentPresenter");
        sideSelectedStyle.Add(new Setter()
        {
            Property = ContentPresenter.BackgroundProperty,
            Value = new DynamicResourceExtension("ControlBackgroundMidBrush").ProvideValue(sp),
        });
        sideSelectedStyle.Add(new Setter()
        {
            Property = ContentPresenter.CornerRadiusProperty,
            Value = new DynamicResourceExtension("ControlCornerRadius").ProvideValue(sp),
        });
        sideStyle.Add(sideSelectedStyle);
        theme.Add(sideStyle);

        // Right placement aligns content to the right, overriding the Center set in the base
        // setters; Left is handled by its own style below because the two sides differ.
        theme.Add(new Style()
        {
            Selector = Selectors.PropertyEquals(Selectors.Nesting(null), TabItem.TabStripPlacementProperty, Dock.Right),
            Setters =
            {
                new Setter()
                {
                    Property = ContentControl.HorizontalContentAlignmentProperty,
                    Value = HorizontalAlignment.Right,
                },
            },
        });
        theme.Add(new Style()
        {
            Selector = Selectors.PropertyEquals(Selectors.Nesting(null), TabItem.TabStripPlacementProperty, Dock.Left),
            Setters =
            {
                new Setter()
                {
                    Property = ContentControl.HorizontalContentAlignmentProperty,
                    Value = HorizontalAlignment.Left,
                },
            },
        });

        // The theme is returned as built; nothing else is added to it after this point.
        return theme;
    }
}

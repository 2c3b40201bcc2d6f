/*
 * Builds the Avalonia control theme that styles every ToggleSwitch the theme applies to, as one
 * object graph made in code. The base setters fix alignment, the focus adorner, the animation of
 * the knob's Canvas.Left and the control template. Nested child styles then swap visibility and
 * brushes by checked state, pointer state and the style classes Loading, Small and Large. Brushes
 * and sizes come through DynamicSetter, so they are read from resource keys when the style applies
 * rather than fixed here. CreateStyle and DynamicSetter are small helpers that keep each
 * selector-plus-setters pair to one call.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Avalonia;
using Avalonia.Animation;
using Avalonia.Animation.Easings;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Styling;

namespace Daldevel.AvaloniaTheme.MacOS.Internal;

internal partial class MacOsTheme : Styles
{
    /// <summary>
    /// Returns a new ControlTheme on each call; nothing is cached, so callers that want one shared
    /// theme must keep the result themselves.
    /// </summary>
    private static ControlTheme BuildToggleSwitchTheme()
    {
        var theme = new ControlTheme(typeof(ToggleSwitch));

        theme.Setters.Add(new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Left));
        theme.Setters.Add(new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));
        theme.Setters.Add(new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Left));
        theme.Setters.Add(new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center));
        // The adorner is a FuncTemplate, so BuildAdornerLayerBorder runs once per focus adornment
        // instead of one control instance being shared across switches.
        theme.Setters.Add(new Setter(Control.FocusAdornerProperty, new FuncTemplate<Control>(BuildAdornerLayerBorder)));
        // Only Canvas.Left is animated. Template moves of the knob along X glide for 200 ms,
        // easing out on a cubic curve, while other knob properties change at once.
        theme.Setters.Add(new Setter(ToggleSwitch.KnobTransitionsProperty, new Transitions
        {
            new DoubleTransition
            {
                Easing = new CubicEaseOut(),
                Property = Canvas.LeftProperty,
                Duration = TimeSpan.FromMilliseconds(200)
            }
        }));
        // The template delegate runs for each ToggleSwitch instance, and the child styles below
        // reach into its parts by name; renaming a part in BuildToggleSwitchTemplate silently
        // stops the matching style from applying.
        theme.Setters.Add(new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<ToggleSwitch>(BuildToggleSwitchTemplate)));

        // When the content presenter has no content, its margin is forced to zero, so an unlabeled
        // switch leaves no gap beside the track.
        theme.Children.Add(CreateStyle(
            x => x.Nesting().Template().OfType<ContentPresenter>().Name("PART_ContentPresenter").Class(":empty"),
            new Setter(Layoutable.MarginProperty, new Thickness(0))));

        // Nesting() makes each selector relative to the themed ToggleSwitch, and Template() steps
        // into its template to find a named part of the given type.
        var @unchecked = new Style(x => x.Nesting().Class(":unchecked"));
        @unchecked.Children.Add(CreateStyle(
            x => x.Nesting().Template().OfType<ContentPresenter>().Name("PART_OnContentPresenter"),
            new Setter(Visual.IsVisibleProperty, false)));
        @unchecked.Children.Add(CreateStyle(
            x => x.Nesting().Template().OfType<ContentPresenter>().Name("PART_OffContentPresenter"),
            new Setter(Visual.IsVisibleProperty, true)));
        // This plain background is listed before the pointerover and pressed rules for the same
        // property; the later, more specific rules take over while the pointer is over or pressing
        // the switch.
        @unchecked.Children.Add(CreateStyle(
            x => x.Nesting().Template().OfType<Border>().Name("SwitchBackgroundBorder"),
            DynamicSetter(Border.BackgroundProperty, "ToggleSwitchContainerUnCheckedDefaultBackground")));
        @unchecked.Children.Add(CreateStyle(
            x => x.Nesting().Class(":pointerover").Template().OfType<Border>().Name("SwitchBackgroundBorder"),
            DynamicSetter(Border.BackgroundProperty, "ToggleSwitchContainerUnCheckedPointeroverBackground")));
        @unchecked.Children.Add(CreateStyle(
            x => x.Nesting().Class(":pressed").Template().OfType<Border>().Name("SwitchBackgroundBorder"),
            DynamicSetter(Border.BackgroundProperty, "ToggleSwitchContainerUnCheckedPressedBackground")));
        // Only the unchecked disabled state adds a border brush and a 1-pixel border; the checked
        // disabled style sets background alone.
        @unchecked.Children.Add(CreateStyle(
            x => x.Nesting().Class(":disabled").Template().OfType<Border>().Name("SwitchBackgroundBorder"),
            DynamicSetter(Border.BackgroundProperty, "ToggleSwitchContainerUnCheckedDisabledBackground"),
            DynamicSetter(Border.BorderBrushProperty, "ToggleSwitchContainerUnCheckedDisabledBorderBrush"),
            new Setter(Border.BorderThicknessProperty, new Thickness(1))));
        theme.Children.Add(@unchecked);

        // This mirrors the unchecked block with on and off visibility reversed, so exactly one of
        // the two content presenters shows in either state.
        var isChecked = new Style(x => x.Nesting().Class(":checked"));
        isChecked.Children.Add(CreateStyle(
            x => x.Nesting().Template().OfType<ContentPresenter>().Name("PART_OnContentPresenter"),
            new Setter(Visual.IsVisibleProperty, true)));
        isChecked.Children.Add(CreateStyle(
            x => x.Nesting().Template().OfType<ContentPresenter>().Name("PART_OffContentPresenter"),
            new Setter(Visual.IsVisibleProperty, false)));
        isChecked.Children.Add(CreateStyle(
            x => x.Nesting().Template().OfType<Border>().Name("SwitchBackgroundBorder"),
            DynamicSetter(Border.BackgroundProperty, "ToggleSwitchContainerCheckedDefaultBackground")));
        isChecked.Children.Add(CreateStyle(
            x => x.Nesting().Class(":pointerover").Template().OfType<Border>().Name("SwitchBackgroundBorder"),
            DynamicSetter(Border.BackgroundProperty, "ToggleSwitchContainerCheckedPointeroverBackground")));
        isChecked.Children.Add(CreateStyle(
            x => x.Nesting().Class(":pressed").Template().OfType<Border>().Name("SwitchBackgroundBorder"),
            DynamicSetter(Border.BackgroundProperty, "ToggleSwitchContainerCheckedPressedBackground")));
        isChecked.Children.Add(CreateStyle(
            x => x.Nesting().Class(":disabled").Template().OfType<Border>().Name("SwitchBackgroundBorder"),
            DynamicSetter(Border.BackgroundProperty, "ToggleSwitchContainerCheckedDisabledBackground")));
        theme.Children.Add(isChecked);

        // The Loading class swaps the knob Border for the Arc indicator. It is added after the
        // checked and unchecked blocks so that its background rules win ties with theirs.
        var loading = new Style(x => x.Nesting().Class("Loading"));
        loading.Children.Add(CreateStyle(
            x => x.Nesting().Template().OfType<Border>().Name("SwitchKnobIndicator"),
            new Setter(Visual.IsVisibleProperty, false)));
        loading.Children.Add(CreateStyle(
            x => x.Nesting().Template().OfType<Arc>().Name("SwitchKnobLoadingIndicator"),
            new Setter(Visual.IsVisibleProperty, true)));
        // While loading, the track keeps its pointer-over brush for the current checked state even
        // when the pointer is elsewhere.
        loading.Children.Add(CreateStyle(
            x => x.Nesting().Class(":unchecked").Template().OfType<Border>().Name("SwitchBackgroundBorder"),
            DynamicSetter(Border.BackgroundProperty, "ToggleSwitchContainerUnCheckedPointeroverBackground")));
        loading.Children.Add(CreateStyle(
            x => x.Nesting().Class(":checked").Template().OfType<Border>().Name("SwitchBackgroundBorder"),
            DynamicSetter(Border.BackgroundProperty, "ToggleSwitchContainerCheckedPointeroverBackground")));
        theme.Children.Add(loading);

        var small = new Style(x => x.Nesting().Class("Small"));
        small.Children.Add(CreateStyle(
            x => x.Nesting().Template().OfType<Border>().Name("SwitchBackgroundBorder"),
            DynamicSetter(Layoutable.WidthProperty, "ToggleSwitchSmallWidth"),
            DynamicSetter(Layoutable.HeightProperty, "ToggleSwitchSmallHeight")));
        // Height is read from the width key on purpose, which keeps the knob square. Example: if
        // ToggleSwitchIndicatorSmallWidth resolves to 12, the knob canvas is 12 by 12.
        small.Children.Add(CreateStyle(
            x => x.Nesting().Template().OfType<Canvas>().Name("PART_SwitchKnob"),
            DynamicSetter(Layoutable.WidthProperty, "ToggleSwitchIndicatorSmallWidth"),
            DynamicSetter(Layoutable.HeightProperty, "ToggleSwitchIndicatorSmallWidth")));
        // The moving-knob grid uses the same square size plus its own margin key, so the knob
        // stays inset within the smaller track.
        small.Children.Add(CreateStyle(
            x => x.Nesting().Template().OfType<Grid>().Name("PART_MovingKnobs"),
            DynamicSetter(Layoutable.WidthProperty, "ToggleSwitchIndicatorSmallWidth"),
            DynamicSetter(Layoutable.HeightProperty, "ToggleSwitchIndicatorSmallWidth"),
            DynamicSetter(Layoutable.MarginProperty, "ToggleSwitchIndicatorSmallMargin")));
        small.Children.Add(CreateStyle(
            x => x.Nesting().Template().OfType<Arc>().Name("SwitchKnobLoadingIndicator"),
            DynamicSetter(Shape.StrokeThicknessProperty, "ToggleSwitchLoadingIndicatorSmallStrokeThickness")));
        theme.Children.Add(small);

        // Large repeats the Small structure with Large resource keys. A switch carrying both
        // classes gets, for each property, the value from Large, because that style is added
        // later.
        var large = new Style(x => x.Nesting().Class("Large"));
        large.Children.Add(CreateStyle(
            x => x.Nesting().Template().OfType<Border>().Name("SwitchBackgroundBorder"),
            DynamicSetter(Layoutable.WidthProperty, "ToggleSwitchLargeWidth"),
            DynamicSetter(Layoutable.HeightProperty, "ToggleSwitchLargeHeight")));
        large.Children.Add(CreateStyle(
            x => x.Nesting().Template().OfType<Canvas>().Name("PART_SwitchKnob"),
            DynamicSetter(Layoutable.WidthProperty, "ToggleSwitchIndicatorLargeWidth"),
            DynamicSetter(Layoutable.HeightProperty, "ToggleSwitchIndicatorLargeWidth")));
        large.Children.Add(CreateStyle(
            x => x.Nesting().Template().OfType<Grid>().Name("PART_MovingKnobs"),
            DynamicSetter(Layoutable.WidthProperty, "ToggleSwitchIndicatorLargeWidth"),
            DynamicSetter(Layoutable.HeightProperty, "ToggleSwitchIndicatorLargeWidth"),
            DynamicSetter(Layoutable.MarginProperty, "ToggleSwitchIndicatorLargeMargin")));
        large.Children.Add(CreateStyle(
            x => x.Nesting().Template().OfType<Arc>().Name("SwitchKnobLoadingIndicator"),
            DynamicSetter(Shape.StrokeThicknessProperty, "ToggleSwitchLoadingIndicatorLargeStrokeThickness")));
        theme.Children.Add(large);

        return theme;
    }

    /// <summary>
    /// Wraps the selector lambda in a Style and copies the setters in argument order. With no
    /// setters, the result is an empty style that still matches.
    /// </summary>
    private static Style CreateStyle(Func<Selector?, Selector> selector, params SetterBase[] setters)
    {
        var style = new Style(selector);
        foreach (var setter in setters)
        {
            style.Setters.Add(setter);
        }

        return style;
    }

    /// <summary>
    /// The DynamicResourceExtension resolves resourceKey through the resource lookup of the styled
    /// control and follows later changes to that resource. A key that is never found leaves the
    /// property without a value from this setter rather than failing here.
    /// </summary>
    private static Setter DynamicSetter(AvaloniaProperty property, string resourceKey)
    {
        return new Setter(property, new DynamicResourceExtension(resourceKey));
    }
}

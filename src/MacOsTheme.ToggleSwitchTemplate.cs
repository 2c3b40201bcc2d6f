/*
 * Builds the ToggleSwitch visual tree for this theme in code instead of XAML: a vertical stack
 * with the header presenter above a bordered track, whose two-column grid holds the knob canvas
 * and the on/off content presenters. Each named part is registered in the supplied name scope so
 * the control can look it up by that key once the template is applied. Sizes, margins, border
 * brush, corner radius and knob shadow come from theme resources through BindResource, so they
 * follow resource changes rather than being fixed at build time. Every value set on the parts here
 * uses Template priority.
 */
using System;
using System.Linq;
using Avalonia;
using Avalonia.Animation;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;

namespace Daldevel.AvaloniaTheme.MacOS.Internal;

internal partial class MacOsTheme : Styles
{
    /// <summary>
    /// Builds the toggle switch tree: the header content above the track border.
    /// </summary>
    internal static Control BuildToggleSwitchTemplate(ToggleSwitch toggleSwitch, INameScope nameScope)
    {
        // A StackPanel stacks vertically by default, which puts the header above the track.
        var root = new StackPanel();
        var contentPresenter = new ContentPresenter { Name = "PART_ContentPresenter" };
        root.Children.Add(contentPresenter);
        // The registered key matches the Name given above; lookups go by the registered key.
        nameScope.Register("PART_ContentPresenter", contentPresenter);
        BindResource(contentPresenter, Layoutable.MarginProperty, "ToggleSwitchHeaderMargin");
        // The ToggleSwitch's own Content and ContentTemplate are shown as the header.
        contentPresenter.Bind(ContentPresenter.ContentProperty, new TemplateBinding(ContentControl.ContentProperty), BindingPriority.Template);
        contentPresenter.Bind(ContentPresenter.ContentTemplateProperty, new TemplateBinding(ContentControl.ContentTemplateProperty), BindingPriority.Template);

        var switchBackgroundBorder = new Border { Name = "SwitchBackgroundBorder" };
        root.Children.Add(switchBackgroundBorder);
        nameScope.Register("SwitchBackgroundBorder", switchBackgroundBorder);
        // The focus adorner rings the track, not the header.
        switchBackgroundBorder.SetValue(TemplatedControl.IsTemplateFocusTargetProperty, true, BindingPriority.Template);
        // The track has a fixed resource width, so Left alignment pins it to the left edge of the
        // stack instead of centering it in the wider panel.
        switchBackgroundBorder.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Left, BindingPriority.Template);
        switchBackgroundBorder.Bind(Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty), BindingPriority.Template);
        // The hand cursor is set on the track only, so hovering the header keeps the default
        // cursor.
        switchBackgroundBorder.SetValue(InputElement.CursorProperty, new Cursor(StandardCursorType.Hand), BindingPriority.Template);
        BindResource(switchBackgroundBorder, Layoutable.WidthProperty, "ToggleSwitchDefaultWidth");
        BindResource(switchBackgroundBorder, Layoutable.HeightProperty, "ToggleSwitchDefaultHeight");
        BindResource(switchBackgroundBorder, Border.BorderBrushProperty, "ToggleSwitchDefaultBorderBrush");
        switchBackgroundBorder.SetValue(Border.BorderThicknessProperty, new Thickness(1), BindingPriority.Template);
        BindResource(switchBackgroundBorder, Border.CornerRadiusProperty, "ToggleSwitchIndicatorCornerRadius");
        // When the bound Background changes, the brush cross-fades over 200 ms instead of
        // switching at once.
        switchBackgroundBorder.SetValue(
            Animatable.TransitionsProperty,
            new Transitions
            {
                new BrushTransition
                {
                    Property = Border.BackgroundProperty,
                    Duration = TimeSpan.FromMilliseconds(200)
                }
            },
            BindingPriority.Template);

        // Two equal star columns split the track's inner space. For example, a 40-wide track with
        // the 1-pixel border leaves 38, so each column gets 19.
        var contentGrid = new Grid { ColumnDefinitions = new ColumnDefinitions("*,*") };
        switchBackgroundBorder.Child = contentGrid;

        // The knob canvas spans both columns, so it can sit anywhere across the full track rather
        // than inside one half.
        var switchKnob = new Canvas { Name = "PART_SwitchKnob" };
        contentGrid.Children.Add(switchKnob);
        nameScope.Register("PART_SwitchKnob", switchKnob);
        switchKnob.SetValue(Grid.ColumnProperty, 0, BindingPriority.Template);
        switchKnob.SetValue(Grid.ColumnSpanProperty, 2, BindingPriority.Template);
        BindResource(switchKnob, Layoutable.WidthProperty, "ToggleSwitchIndicatorDefaultWidth");
        // Height reads the width key on purpose, which keeps the knob area square.
        BindResource(switchKnob, Layoutable.HeightProperty, "ToggleSwitchIndicatorDefaultWidth");
        switchKnob.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Left, BindingPriority.Template);

        // This grid sits inside the Canvas, so its position comes from Canvas placement rather
        // than grid layout. The margin resource insets it from the track edge.
        var movingKnobs = new Grid { Name = "PART_MovingKnobs" };
        switchKnob.Children.Add(movingKnobs);
        nameScope.Register("PART_MovingKnobs", movingKnobs);
        BindResource(movingKnobs, Layoutable.WidthProperty, "ToggleSwitchIndicatorDefaultWidth");
        BindResource(movingKnobs, Layoutable.HeightProperty, "ToggleSwitchIndicatorDefaultWidth");
        BindResource(movingKnobs, Layoutable.MarginProperty, "ToggleSwitchIndicatorDefaultMargin");

        var knobIndicator = new Border { Name = "SwitchKnobIndicator" };
        movingKnobs.Children.Add(knobIndicator);
        nameScope.Register("SwitchKnobIndicator", knobIndicator);
        // The knob fill is a fixed white brush; unlike the other knob values, it does not come
        // from a resource.
        knobIndicator.SetValue(Border.BackgroundProperty, new ImmutableSolidColorBrush(Colors.White), BindingPriority.Template);
        BindResource(knobIndicator, Border.BoxShadowProperty, "ToggleSwitchIndicatorBoxShadow");
        BindResource(knobIndicator, Border.CornerRadiusProperty, "ToggleSwitchIndicatorCornerRadius");

        var loadingIndicator = new Arc { Name = "SwitchKnobLoadingIndicator" };
        movingKnobs.Children.Add(loadingIndicator);
        nameScope.Register("SwitchKnobLoadingIndicator", loadingIndicator);
        // The spinner starts hidden, so the spin style below does not apply until something makes
        // it visible.
        loadingIndicator.SetValue(Visual.IsVisibleProperty, false, BindingPriority.Template);
        loadingIndicator.SetValue(Shape.StrokeThicknessProperty, 2d, BindingPriority.Template);
        loadingIndicator.SetValue(Arc.StartAngleProperty, 0d, BindingPriority.Template);
        // Starting at 0 and sweeping 140 degrees draws an open arc rather than a full ring.
        loadingIndicator.SetValue(Arc.SweepAngleProperty, 140d, BindingPriority.Template);
        loadingIndicator.SetValue(Shape.StrokeJoinProperty, PenLineJoin.Round, BindingPriority.Template);
        loadingIndicator.SetValue(Shape.StrokeLineCapProperty, PenLineCap.Round, BindingPriority.Template);
        // The conic gradient runs from fully transparent white to opaque white. Between stops 0.1
        // and 0.7 the stroke fades in along the arc, which gives a tail effect while it spins.
        loadingIndicator.SetValue(
            Shape.StrokeProperty,
            new ConicGradientBrush
            {
                GradientStops = new GradientStops
                {
                    new GradientStop(Color.FromUInt32(0x00FFFFFF), 0.1),
                    new GradientStop(Color.FromUInt32(0xFFFFFFFF), 0.7)
                }
            },
            BindingPriority.Template);
        // The style's selector matches the arc itself only while IsVisible is true, so the
        // animation runs only while the spinner is shown.
        loadingIndicator.Styles.Add(new Style(x => x.OfType<Arc>().PropertyEquals(Visual.IsVisibleProperty, true))
        {
            Animations =
            {
                new Animation
                {
                    // Each 600 ms cycle rotates the angle from 0 to 360 degrees and repeats with
                    // no end.
                    IterationCount = IterationCount.Infinite,
                    Duration = TimeSpan.FromMilliseconds(600),
                    Children =
                    {
                        new KeyFrame
                        {
                            Cue = new Cue(0d),
                            Setters = { new Setter(RotateTransform.AngleProperty, 0d) }
                        },
                        new KeyFrame
                        {
                            Cue = new Cue(1d),
                            Setters = { new Setter(RotateTransform.AngleProperty, 360d) }
                        }
                    }
                }
            }
        });

        // The on content goes in the left column. It takes its font size and foreground from the
        // ToggleSwitch, so it matches the control's text settings.
        var onContentPresenter = new ContentPresenter { Name = "PART_OnContentPresenter" };
        contentGrid.Children.Add(onContentPresenter);
        nameScope.Register("PART_OnContentPresenter", onContentPresenter);
        onContentPresenter.SetValue(Grid.ColumnProperty, 0, BindingPriority.Template);
        onContentPresenter.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
        onContentPresenter.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center, BindingPriority.Template);
        onContentPresenter.Bind(ContentPresenter.FontSizeProperty, new TemplateBinding(TemplatedControl.FontSizeProperty), BindingPriority.Template);
        onContentPresenter.Bind(ContentPresenter.ForegroundProperty, new TemplateBinding(TemplatedControl.ForegroundProperty), BindingPriority.Template);
        onContentPresenter.Bind(ContentPresenter.ContentProperty, new TemplateBinding(ToggleSwitch.OnContentProperty), BindingPriority.Template);
        onContentPresenter.Bind(ContentPresenter.ContentTemplateProperty, new TemplateBinding(ToggleSwitch.OnContentTemplateProperty), BindingPriority.Template);

        // The off content mirrors the on presenter but sits in the right column. Both halves are
        // centered in their columns, so the track shows one label on each side.
        var offContentPresenter = new ContentPresenter { Name = "PART_OffContentPresenter" };
        contentGrid.Children.Add(offContentPresenter);
        nameScope.Register("PART_OffContentPresenter", offContentPresenter);
        offContentPresenter.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);
        offContentPresenter.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
        offContentPresenter.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center, BindingPriority.Template);
        offContentPresenter.Bind(ContentPresenter.FontSizeProperty, new TemplateBinding(TemplatedControl.FontSizeProperty), BindingPriority.Template);
        offContentPresenter.Bind(ContentPresenter.ForegroundProperty, new TemplateBinding(TemplatedControl.ForegroundProperty), BindingPriority.Template);
        offContentPresenter.Bind(ContentPresenter.ContentProperty, new TemplateBinding(ToggleSwitch.OffContentProperty), BindingPriority.Template);
        offContentPresenter.Bind(ContentPresenter.ContentTemplateProperty, new TemplateBinding(ToggleSwitch.OffContentTemplateProperty), BindingPriority.Template);

        // The caller owns the returned root and attaches it as the template's visual child.
        return root;
    }

    /// <summary>
    /// Binds a property to a resource by key at Template priority. GetResourceObservable looks the
    /// key up from the target's position in the tree and pushes a new value whenever that resource
    /// changes, for example on a theme variant switch. Because the lookup starts at the target, a
    /// resource defined nearer the part takes precedence.
    /// </summary>
    private static void BindResource(Control target, AvaloniaProperty property, string resourceKey)
    {
        target.Bind(property, target.GetResourceObservable(resourceKey), BindingPriority.Template);
    }
}

/*
 * Builds part of a macOS-style Avalonia theme in code: a control theme for EditableComboBox, a
 * control theme for the toggle button used as an expander header, and small factories for
 * horizontal content panels and chevron rotation animations. The ToggleButton theme draws its look
 * from a template builder and attaches nested styles that restyle named template parts for focus,
 * expanded, collapsed and disabled states. Colours and sizes mostly come through
 * DynamicResourceExtension, so they follow resource changes such as a theme variant switch. The
 * one exception is the combo box font size, which is read once when its theme is created.
 */
using Avalonia;
using Avalonia.Animation;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Transformation;
using Avalonia.Styling;
using Daldevel.AvaloniaControls.Controls;
using System;
using Track = Avalonia.Controls.Primitives.Track;

namespace Daldevel.AvaloniaTheme.MacOS.Internal;

internal partial class MacOsTheme : Styles
{
    /// <summary>
    /// Returns a new panel on each call, because an Avalonia control can have only one parent.
    /// Children are laid out left to right with 2 px gaps and inset 4 px from the left edge, with
    /// no right margin.
    /// </summary>
    private static StackPanel CreateInnerLeftContentPanel()
    {
        return new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Margin = new Thickness(4, 2, 0, 2),
            Spacing = 2,
        };
    }

    /// <summary>
    /// Mirror of the left panel: the 2 px outer inset is on the right and the left margin is zero,
    /// so content meets whatever sits to its left.
    /// </summary>
    private static StackPanel CreateInnerRightContentPanel()
    {
        return new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Margin = new Thickness(0, 2, 2, 2),
            Spacing = 2,
        };
    }

    private ControlTheme CreateEditableComboBoxTheme()
    {
        // Looks up an existing theme registered under the EditableComboBox type so this one can
        // extend it. If no such resource exists, or it is not a ControlTheme, the `as` cast gives
        // null and the theme has no base.
        TryGetResource(typeof(EditableComboBox), null, out object? basedOn);
        // Read once here rather than through a dynamic resource, so a later change to
        // ControlFontSize does not reach themes that were already built.
        TryGetResource("ControlFontSize", null, out object? fontSize);

        // Padding (4, 3, 2, 3) is left, top, right, bottom, so text sits 4 px from the left edge
        // but only 2 px from the right.
        return new ControlTheme(typeof(EditableComboBox))
        {
            BasedOn = basedOn as ControlTheme,
            Setters =
            {
                new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("ForegroundHighBrush")),
                new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("TextBoxBackgroundBrush")),
                new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch),
                new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center),
                new Setter(EditableComboBox.CaretBrushProperty, new DynamicResourceExtension("SystemAccentColor")),
                new Setter(EditableComboBox.SelectionBrushProperty, new DynamicResourceExtension("TextBoxSelectionHighlightBrush")),
                new Setter(TemplatedControl.CornerRadiusProperty, new DynamicResourceExtension("ControlCornerRadius")),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(4, 3, 2, 3)),
                new Setter(TemplatedControl.FontSizeProperty, fontSize),
                new Setter(Visual.ClipToBoundsProperty, false),
            },
        };
    }

    private ControlTheme CreateExpanderToggleButtonTheme()
    {
        // FocusAdorner is set to null to suppress the default focus adorner. Keyboard focus is
        // shown instead by the :focus-visible style, which recolours the template's
        // FocusBorderElement border. The template delegate ignores the control argument and passes
        // only the name scope to the builder, so named parts can be found by the nested styles.
        return new ControlTheme(typeof(ToggleButton))
        {
            Setters =
            {
                new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("ControlBackgroundHighBrush")),
                new Setter(TemplatedControl.BorderBrushProperty, new DynamicResourceExtension("ControlBorderRaisedBrush")),
                new Setter(TemplatedControl.BorderThicknessProperty, new DynamicResourceExtension("ButtonBorderThickness")),
                new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("ForegroundHighBrush")),
                new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                new Setter(TemplatedControl.PaddingProperty, new DynamicResourceExtension("ExpanderHeaderPadding")),
                new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch),
                new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch),
                new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center),
                new Setter(Visual.ClipToBoundsProperty, false),
                new Setter(Control.FocusAdornerProperty, null),
                new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<ToggleButton>((_, scope) => BuildExpanderToggleButtonTemplate(scope))),
            },
            Children =
            {
                new Style(x => x.Nesting().Class(":focus-visible"))
                {
                    // Only the template Border named FocusBorderElement gets the focus brush;
                    // other borders in the template keep their own brushes.
                    Children =
                    {
                        new Style(x => x.Nesting().Template().OfType<Border>().Name("FocusBorderElement"))
                        {
                            Setters =
                            {
                                new Setter(Border.BorderBrushProperty, new DynamicResourceExtension("FocusBorderBrush")),
                            },
                        },
                    },
                },
                new Style(x => x.Nesting().PropertyEquals(Control.TagProperty, "expanded"))
                {
                    Children =
                    {
                        new Style(x => x.Nesting().Template().OfType<Path>().Name("ExpandCollapseChevron"))
                        {
                            // The chevron is animated by matching the string in Tag, not the
                            // toggle's checked state. Setting Tag to "expanded" runs a rotation
                            // from 0 to 180 degrees, and "collapsed" runs it back from 180 to 0. A
                            // Tag with any other value leaves the chevron unanimated.
                            Animations =
                            {
                                CreateChevronAnimation(0d, 180d),
                            },
                        },
                    },
                },
                new Style(x => x.Nesting().PropertyEquals(Control.TagProperty, "collapsed").Template().OfType<Path>().Name("ExpandCollapseChevron"))
                {
                    Animations =
                    {
                        CreateChevronAnimation(180d, 0d),
                    },
                },
                new Style(x => x.Nesting().Class(":disabled").Template().OfType<Border>().Name("ToggleButtonBackground"))
                {
                    Setters =
                    {
                        new Setter(Border.BackgroundProperty, new DynamicResourceExtension("ControlBackgroundDisabledHighBrush")),
                    },
                },
                new Style(x => x.Nesting().Class(":disabled").Template().OfType<ContentPresenter>().Name("PART_ContentPresenter"))
                {
                    Setters =
                    {
                        new Setter(Visual.OpacityProperty, 0.3),
                    },
                },
                new Style(x => x.Nesting().Class(":disabled").Template().OfType<Path>().Name("ExpandCollapseChevron"))
                {
                    Setters =
                    {
                        new Setter(Visual.OpacityProperty, 0.3),
                    },
                },
            },
        };
    }

    /// <summary>
    /// Builds a two-keyframe rotation. For example, (0, 180) starts the angle at 0 at cue 0 and
    /// ends it at 180 at cue 1.
    /// </summary>
    private static Animation CreateChevronAnimation(double fromAngle, double toAngle)
    {
        // FillMode.Both holds the start angle before the animation begins and the end angle after
        // it ends, so the chevron stays turned. Without it, the chevron would snap back once the
        // run finished. 625000 ticks of 100 ns each is 62.5 ms.
        return new Animation
        {
            FillMode = FillMode.Both,
            Duration = TimeSpan.FromTicks(625000L),
            Children =
            {
                new KeyFrame
                {
                    // Cues are fractions of Duration, so 0 is the start and 1 is the end of the
                    // 62.5 ms run.
                    Cue = new Cue(0d),
                    Setters = { new Setter(RotateTransform.AngleProperty, fromAngle) },
                },
                new KeyFrame
                {
                    Cue = new Cue(1d),
                    Setters = { new Setter(RotateTransform.AngleProperty, toAngle) },
                },
            },
        };
    }
}

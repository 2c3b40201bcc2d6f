/*
 * Builds, in code, the control tree of a vertical scroll bar template and returns its root panel.
 * Build nests a Border and a three-row Grid under that panel, then places a track background and a
 * Track that carries two page buttons and a thumb. Settings such as range, value, viewport,
 * orientation and deferred scrolling come through template bindings to the templated scroll bar.
 * Named elements go into the service provider's name scope, or into a new one if it has none, so
 * they can be found by name. Both the track background and the thumb get their own 150 ms opacity
 * transition.
 */
using Daldevel.AvaloniaControls.Converters;
using Avalonia;
using Avalonia.Animation;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.LogicalTree;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Rendering;
using Avalonia.Styling;
using System;
using System.Runtime.CompilerServices;
namespace Daldevel.AvaloniaTheme.MacOS.Internal;

internal partial class MacOsTheme : Avalonia.Styling.Styles
{
    private static class VerticalScrollBarTemplate
    {
        public static object Build(IServiceProvider serviceProvider)
        {
            var nameScope = serviceProvider.GetService(typeof(INameScope)) as INameScope ?? new NameScope();

            var root = new Panel { Name = "Root" };
            nameScope.Register("Root", root);

            var verticalRoot = new Border { Name = "VerticalRoot" };
            root.Children.Add(verticalRoot);
            nameScope.Register("VerticalRoot", verticalRoot);

            var grid = new Grid();
            verticalRoot.Child = grid;
            // The outer Auto rows hold nothing in this tree, so the star row in the middle takes
            // all the height for the Track.
            grid.RowDefinitions = new RowDefinitions
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(new GridLength(1, GridUnitType.Star)),
                new RowDefinition(GridLength.Auto),
            };

            // Spans all three rows so that the background covers the whole length of the bar.
            var trackBorder = new Border { Name = "TrackBorder" };
            grid.Children.Add(trackBorder);
            nameScope.Register("TrackBorder", trackBorder);
            trackBorder.SetValue(Grid.RowProperty, 0, BindingPriority.Template);
            trackBorder.SetValue(Grid.RowSpanProperty, 3, BindingPriority.Template);
            AvaloniaObjectExtensions.Bind(trackBorder, Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty));
            AvaloniaObjectExtensions.Bind(trackBorder, Border.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty));
            // The templated control's border thickness goes through the converter with the
            // "ScrollBarTrackVerticalBorderFactors" resource as its parameter. That static
            // resource is resolved only once, when the template is built.
            AvaloniaObjectExtensions.Bind(trackBorder, Border.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty)
            {
                Converter = DevoConverters.ThicknessToSelectiveThicknessConverter,
                ConverterParameter = new StaticResourceExtension("ScrollBarTrackVerticalBorderFactors").ProvideValue(serviceProvider),
            });
            // Starts fully transparent. Later opacity changes from styles are animated by the
            // transition set next.
            trackBorder.SetValue(Visual.OpacityProperty, 0d, BindingPriority.Template);
            trackBorder.SetValue(Animatable.TransitionsProperty, CreateOpacityTransitions(), BindingPriority.Template);

            var track = new Track();
            grid.Children.Add(track);
            track.SetValue(Grid.RowProperty, 1, BindingPriority.Template);
            AvaloniaObjectExtensions.Bind(track, Track.MinimumProperty, new TemplateBinding(RangeBase.MinimumProperty));
            AvaloniaObjectExtensions.Bind(track, Track.MaximumProperty, new TemplateBinding(RangeBase.MaximumProperty));
            // TwoWay, so moving the thumb or clicking a page button writes the new position back
            // to the scroll bar's Value.
            AvaloniaObjectExtensions.Bind(track, Track.ValueProperty, new TemplateBinding(RangeBase.ValueProperty) { Mode = BindingMode.TwoWay });
            // Reads the ScrollViewer attached property from the templated control to decide
            // whether the value updates only when a thumb drag ends.
            AvaloniaObjectExtensions.Bind(track, Track.DeferThumbDragProperty, new TemplateBinding(ScrollViewer.IsDeferredScrollingEnabledProperty));
            AvaloniaObjectExtensions.Bind(track, Track.ViewportSizeProperty, new TemplateBinding(ScrollBar.ViewportSizeProperty));
            AvaloniaObjectExtensions.Bind(track, Track.OrientationProperty, new TemplateBinding(ScrollBar.OrientationProperty));
            // Reversing the direction changes which end of the vertical track holds Minimum. The
            // page-up button is the track's decrease button.
            track.SetValue(Track.IsDirectionReversedProperty, true, BindingPriority.Template);
            // A 1-pixel gap at the top and bottom keeps the thumb and page buttons off the ends of
            // the track border.
            track.SetValue(Layoutable.MarginProperty, new Thickness(0, 1, 0, 1), BindingPriority.Template);

            var pageUpButton = new RepeatButton { Name = "PART_PageUpButton" };
            // The "PART_" names are registered so that template-part lookups can find these
            // buttons.
            track.SetValue(Track.DecreaseButtonProperty, pageUpButton, BindingPriority.Template);
            nameScope.Register("PART_PageUpButton", pageUpButton);
            pageUpButton.Classes.Add("largeIncrease");
            pageUpButton.SetValue(StyledElement.ThemeProperty, new StaticResourceExtension("ScrollBarPageButtonTheme").ProvideValue(serviceProvider), BindingPriority.Template);
            // Not focusable, so clicking the track leaves keyboard focus where it was.
            pageUpButton.SetValue(InputElement.FocusableProperty, false, BindingPriority.Template);

            var pageDownButton = new RepeatButton { Name = "PART_PageDownButton" };
            track.SetValue(Track.IncreaseButtonProperty, pageDownButton, BindingPriority.Template);
            nameScope.Register("PART_PageDownButton", pageDownButton);
            pageDownButton.Classes.Add("largeIncrease");
            pageDownButton.SetValue(StyledElement.ThemeProperty, new StaticResourceExtension("ScrollBarPageButtonTheme").ProvideValue(serviceProvider), BindingPriority.Template);
            pageDownButton.SetValue(InputElement.FocusableProperty, false, BindingPriority.Template);

            var thumb = new Thumb();
            track.Thumb = thumb;
            thumb.SetValue(StyledElement.ThemeProperty, new StaticResourceExtension("ScrollBarThumbTheme").ProvideValue(serviceProvider), BindingPriority.Template);
            // Resource observables update width and minimum length whenever the theme resource
            // changes. The width is bound at Template priority, so the expanded widths of the
            // ScrollBar theme's styles replace it.
            thumb.Bind(Layoutable.WidthProperty, thumb.GetResourceObservable("ScrollBarThumbWidth"), BindingPriority.Template);
            // This binding has no priority argument, so it uses the default binding priority.
            // Style setters therefore do not replace it the way they replace the width.
            thumb.Bind(Layoutable.MinHeightProperty, thumb.GetResourceObservable("ScrollBarMinLength"));
            // A partly transparent starting value that styles can raise, with the change animated
            // by the thumb's transition.
            thumb.SetValue(Visual.OpacityProperty, 0.6, BindingPriority.Template);
            thumb.SetValue(Animatable.TransitionsProperty, CreateOpacityTransitions(), BindingPriority.Template);

            return root;
        }

        /// <summary>
        /// Returns a new collection on each call, so the track border and the thumb each own their
        /// transitions and share none.
        /// </summary>
        private static Transitions CreateOpacityTransitions()
        {
            return new Transitions
            {
                new DoubleTransition
                {
                    Property = Visual.OpacityProperty,
                    Duration = TimeSpan.FromMilliseconds(150),
                },
            };
        }
    }
}

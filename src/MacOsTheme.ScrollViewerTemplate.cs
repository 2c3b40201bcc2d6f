/*
 * Builds the visual tree that a MacOS-themed ScrollViewer uses as its template. The tree is a
 * two-by-two Grid: the content presenter fills every cell, a horizontal bar runs along the bottom
 * row, a vertical bar runs down the right column and a separator sits in the corner cell. Each
 * part is named and registered in the given name scope under its PART_ name, which is how the
 * templated control finds it. Most presentation values are applied at Template priority so that
 * styles can still override them. Track brushes follow resource changes, while two other resources
 * are read only once, when the template is built.
 */
namespace Daldevel.AvaloniaTheme.MacOS.Internal;

using System;
using Avalonia;
using Avalonia.Animation;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Input.GestureRecognizers;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Styling;
using Daldevel.AvaloniaControls.Converters;

internal partial class MacOsTheme : Styles
{
    private static Control BuildScrollViewerTemplate(ScrollViewer scrollViewer, INameScope scope)
    {
        // The star row and column get whatever space remains after the Auto row and column have
        // sized to the horizontal bar's height and the vertical bar's width.
        var root = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions
            {
                new ColumnDefinition(new GridLength(1, GridUnitType.Star)),
                new ColumnDefinition(new GridLength(0, GridUnitType.Auto)),
            },
            RowDefinitions = new RowDefinitions
            {
                new RowDefinition(new GridLength(1, GridUnitType.Star)),
                new RowDefinition(new GridLength(0, GridUnitType.Auto)),
            },
        };

        var presenter = new ScrollContentPresenter();
        root.Children.Add(presenter);
        presenter.Name = "PART_ContentPresenter";
        scope.Register("PART_ContentPresenter", presenter);
        presenter.SetValue(Grid.RowProperty, 0, BindingPriority.Template);
        // Spanning both rows and both columns lays the content out beneath the bars rather than
        // beside them, so the bars are drawn over the content instead of taking space from it.
        presenter.SetValue(Grid.RowSpanProperty, 2, BindingPriority.Template);
        presenter.SetValue(Grid.ColumnProperty, 0, BindingPriority.Template);
        presenter.SetValue(Grid.ColumnSpanProperty, 2, BindingPriority.Template);
        // Each TemplateBinding forwards the matching ScrollViewer property to the presenter, so
        // later changes on the ScrollViewer reach the presenter without any further code.
        presenter.Bind(ContentPresenter.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty), BindingPriority.Template);
        presenter.Bind(ScrollContentPresenter.HorizontalSnapPointsTypeProperty, new TemplateBinding(ScrollViewer.HorizontalSnapPointsTypeProperty), BindingPriority.Template);
        presenter.Bind(ScrollContentPresenter.VerticalSnapPointsTypeProperty, new TemplateBinding(ScrollViewer.VerticalSnapPointsTypeProperty), BindingPriority.Template);
        presenter.Bind(ScrollContentPresenter.HorizontalSnapPointsAlignmentProperty, new TemplateBinding(ScrollViewer.HorizontalSnapPointsAlignmentProperty), BindingPriority.Template);
        presenter.Bind(ScrollContentPresenter.VerticalSnapPointsAlignmentProperty, new TemplateBinding(ScrollViewer.VerticalSnapPointsAlignmentProperty), BindingPriority.Template);
        presenter.Bind(ContentPresenter.PaddingProperty, new TemplateBinding(TemplatedControl.PaddingProperty), BindingPriority.Template);
        // The inertia flag is placed on the presenter first so that the recognizer below can read
        // it from the presenter's own observable.
        presenter.Bind(ScrollViewer.IsScrollInertiaEnabledProperty, new TemplateBinding(ScrollViewer.IsScrollInertiaEnabledProperty), BindingPriority.Template);

        // The recognizer takes its horizontal and vertical permissions from the presenter's
        // CanHorizontallyScroll and CanVerticallyScroll values, so a scroll gesture only moves
        // along an axis the presenter currently reports as scrollable.
        var scrollGestureRecognizer = new ScrollGestureRecognizer();
        scrollGestureRecognizer.Bind(
            ScrollGestureRecognizer.CanHorizontallyScrollProperty,
            presenter.GetObservable(ScrollContentPresenter.CanHorizontallyScrollProperty));
        scrollGestureRecognizer.Bind(
            ScrollGestureRecognizer.CanVerticallyScrollProperty,
            presenter.GetObservable(ScrollContentPresenter.CanVerticallyScrollProperty));
        scrollGestureRecognizer.Bind(
            ScrollGestureRecognizer.IsScrollInertiaEnabledProperty,
            presenter.GetObservable(ScrollViewer.IsScrollInertiaEnabledProperty));
        presenter.GestureRecognizers.Add(scrollGestureRecognizer);

        var horizontalScrollBar = new ScrollBar();
        root.Children.Add(horizontalScrollBar);
        horizontalScrollBar.Name = "PART_HorizontalScrollBar";
        scope.Register("PART_HorizontalScrollBar", horizontalScrollBar);
        horizontalScrollBar.SetValue(Grid.RowProperty, 1, BindingPriority.Template);
        horizontalScrollBar.SetValue(Grid.ColumnProperty, 0, BindingPriority.Template);
        // Kept to the first column: the vertical bar spans the corner, so with both bars showing
        // this one ends where that one begins and its thumb is not covered.
        horizontalScrollBar.SetValue(Grid.ColumnSpanProperty, 1, BindingPriority.Template);
        horizontalScrollBar.SetValue(ScrollBar.OrientationProperty, Orientation.Horizontal, BindingPriority.Template);
        // The track brushes here and on the vertical bar and the separator follow their resources
        // at Template priority, so the theme's .MacOS_TransparentTrack styles can clear them.
        horizontalScrollBar.Bind(TemplatedControl.BackgroundProperty, horizontalScrollBar.GetResourceObservable("ScrollBarTrackBrush"), BindingPriority.Template);
        horizontalScrollBar.Bind(TemplatedControl.BorderBrushProperty, horizontalScrollBar.GetResourceObservable("ScrollBarTrackBorderBrush"), BindingPriority.Template);
        horizontalScrollBar.SetValue(TemplatedControl.BorderThicknessProperty, new Thickness(1, 1, 1, 1), BindingPriority.Template);

        var verticalScrollBar = new ScrollBar();
        root.Children.Add(verticalScrollBar);
        verticalScrollBar.Name = "PART_VerticalScrollBar";
        scope.Register("PART_VerticalScrollBar", verticalScrollBar);
        verticalScrollBar.SetValue(Grid.RowProperty, 0, BindingPriority.Template);
        // Spanning both rows gives the vertical bar the full height, including the corner cell
        // that the separator also occupies.
        verticalScrollBar.SetValue(Grid.RowSpanProperty, 2, BindingPriority.Template);
        verticalScrollBar.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);
        verticalScrollBar.SetValue(ScrollBar.OrientationProperty, Orientation.Vertical, BindingPriority.Template);
        verticalScrollBar.Bind(TemplatedControl.BackgroundProperty, verticalScrollBar.GetResourceObservable("ScrollBarTrackBrush"), BindingPriority.Template);
        verticalScrollBar.Bind(TemplatedControl.BorderBrushProperty, verticalScrollBar.GetResourceObservable("ScrollBarTrackBorderBrush"), BindingPriority.Template);
        verticalScrollBar.SetValue(TemplatedControl.BorderThicknessProperty, new Thickness(1, 1, 1, 1), BindingPriority.Template);

        // The separator is added after the vertical bar, so at equal z-index it draws on top of
        // the bar's lower end in the shared corner cell.
        var scrollBarsSeparator = new Border();
        root.Children.Add(scrollBarsSeparator);
        scrollBarsSeparator.Name = "PART_ScrollBarsSeparator";
        scope.Register("PART_ScrollBarsSeparator", scrollBarsSeparator);
        scrollBarsSeparator.SetValue(Grid.RowProperty, 1, BindingPriority.Template);
        scrollBarsSeparator.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);
        scrollBarsSeparator.Bind(Border.BackgroundProperty, scrollBarsSeparator.GetResourceObservable("ScrollBarTrackBrush"), BindingPriority.Template);
        scrollBarsSeparator.Bind(Border.BorderBrushProperty, scrollBarsSeparator.GetResourceObservable("ScrollBarTrackBorderBrush"), BindingPriority.Template);
        // The separator starts fully transparent at Template priority; a style that sets Opacity
        // at a higher priority makes it visible, and the transition below fades that change.
        scrollBarsSeparator.SetValue(Visual.OpacityProperty, 0.0, BindingPriority.Template);
        // Source holds the value FindResource returns at this moment, not a resource observable,
        // so the thickness is converted once at build time and does not follow later changes to
        // either resource.
        scrollBarsSeparator.Bind(
            Border.BorderThicknessProperty,
            new Binding
            {
                Source = scrollViewer.FindResource("ScrollBarTrackBorderThickness"),
                Converter = DevoConverters.ThicknessToSelectiveThicknessConverter,
                ConverterParameter = scrollViewer.FindResource("ScrollBarSeparatorBorderFactors"),
                Priority = BindingPriority.Template,
            });
        // At 100 nanoseconds per tick, 1,000,000 ticks make the opacity fade last 100
        // milliseconds.
        scrollBarsSeparator.SetValue(Animatable.TransitionsProperty, new Transitions
        {
            new DoubleTransition { Property = Visual.OpacityProperty, Duration = TimeSpan.FromTicks(1000000) },
        }, BindingPriority.Template);

        // Every part hangs off this Grid, and the registrations made in scope above are what let
        // each of them be found by name.
        return root;
    }
}

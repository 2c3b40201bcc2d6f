/*
 * Builds the visual tree of a calendar item template in code and returns its outer Border. That
 * border takes its border, padding, background and corner settings from the owning control and
 * holds a two-row grid. The top row has a header button plus previous and next buttons drawn as
 * small triangles. The bottom row stacks a background layer, a month grid and a year grid in the
 * same cell. Each named element is registered in the given name scope under the same name as its
 * Name property, and the month and year grids start hidden and empty of cells.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Styling;

namespace Daldevel.AvaloniaTheme.MacOS.Internal
{
    internal partial class MacOsTheme : Styles
    {
        private static class CalendarItemTemplate
        {
            /// <summary>
            /// The owner is used only to look up the FluentCalendarButton theme; nameScope receives
            /// every registration made here.
            /// </summary>
            public static Control Build(TemplatedControl owner, INameScope nameScope)
            {
                var root = new Border();
                // Template-priority bindings give way to any local value set on the border, but
                // pass through changes on the owner while none is set.
                root.Bind(Border.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty), BindingPriority.Template);
                root.Bind(Decorator.PaddingProperty, new TemplateBinding(TemplatedControl.PaddingProperty), BindingPriority.Template);
                root.Bind(Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty), BindingPriority.Template);
                root.Bind(Border.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty), BindingPriority.Template);
                root.Bind(Border.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty), BindingPriority.Template);

                var layoutGrid = new Grid();
                root.Child = layoutGrid;
                layoutGrid.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Stretch, BindingPriority.Template);
                layoutGrid.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.Template);
                // Row 0 sizes to the header's height; row 1 takes all remaining height.
                layoutGrid.RowDefinitions = new RowDefinitions
                {
                    new RowDefinition(new GridLength(0, GridUnitType.Auto)),
                    new RowDefinition(new GridLength(1, GridUnitType.Star))
                };
                // The grid never measures narrower than 140 units, whatever the owner allows.
                layoutGrid.SetValue(Layoutable.MinWidthProperty, 140.0, BindingPriority.Template);

                var headerGrid = new Grid();
                layoutGrid.Children.Add(headerGrid);
                // Column 0 is star-sized, so the header button gets the width the two auto-sized
                // arrow columns leave over.
                headerGrid.ColumnDefinitions = new ColumnDefinitions
                {
                    new ColumnDefinition(new GridLength(1, GridUnitType.Star)),
                    new ColumnDefinition(new GridLength(0, GridUnitType.Auto)),
                    new ColumnDefinition(new GridLength(0, GridUnitType.Auto))
                };

                var headerButton = new Button();
                // No Grid.Column is set, so the header button stays in column 0.
                headerGrid.Children.Add(headerButton);
                headerButton.Name = "PART_HeaderButton";
                nameScope.Register("PART_HeaderButton", headerButton);
                // The "as" cast gives null if the resource is missing or is not a ControlTheme,
                // and Theme is then set to null. The same lookup is repeated for each arrow
                // button.
                headerButton.SetValue(StyledElement.ThemeProperty, owner.FindResource("FluentCalendarButton") as ControlTheme, BindingPriority.Template);
                headerButton.Bind(TemplatedControl.ForegroundProperty, new TemplateBinding(TemplatedControl.ForegroundProperty), BindingPriority.Template);
                // The font size follows the ControlFontSize resource as an observable, so it
                // updates when that resource changes.
                headerButton.Bind(TemplatedControl.FontSizeProperty, headerButton.GetResourceObservable("ControlFontSize"), BindingPriority.Template);
                headerButton.SetValue(TemplatedControl.PaddingProperty, new Thickness(0, 0, 0, 0), BindingPriority.Template);
                headerButton.SetValue(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Left, BindingPriority.Template);

                var previousButton = new Button();
                headerGrid.Children.Add(previousButton);
                previousButton.Name = "PART_PreviousButton";
                nameScope.Register("PART_PreviousButton", previousButton);
                previousButton.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);
                previousButton.SetValue(StyledElement.ThemeProperty, owner.FindResource("FluentCalendarButton") as ControlTheme, BindingPriority.Template);
                previousButton.Bind(TemplatedControl.ForegroundProperty, new TemplateBinding(TemplatedControl.ForegroundProperty), BindingPriority.Template);
                // Right padding of 6 here and left padding of 4 on the next button put space
                // between the two arrows.
                previousButton.SetValue(TemplatedControl.PaddingProperty, new Thickness(0, 0, 6, 0), BindingPriority.Template);
                previousButton.SetValue(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Left, BindingPriority.Template);

                var previousArrow = new Polygon();
                previousButton.Content = previousArrow;
                // The points (0,4), (8,0), (8,8) make an 8 by 8 triangle whose tip is at the left
                // middle, so it points left.
                previousArrow.SetValue(Polygon.PointsProperty, new[] { new Point(0, 4), new Point(8, 0), new Point(8, 8) }, BindingPriority.Template);
                // The fill tracks the CalendarIconBrush resource, so a change of that brush
                // repaints both arrows.
                previousArrow.Bind(Shape.FillProperty, previousArrow.GetResourceObservable("CalendarIconBrush"), BindingPriority.Template);

                var nextButton = new Button();
                headerGrid.Children.Add(nextButton);
                nextButton.Name = "PART_NextButton";
                nameScope.Register("PART_NextButton", nextButton);
                nextButton.SetValue(Grid.ColumnProperty, 2, BindingPriority.Template);
                nextButton.SetValue(StyledElement.ThemeProperty, owner.FindResource("FluentCalendarButton") as ControlTheme, BindingPriority.Template);
                nextButton.Bind(TemplatedControl.ForegroundProperty, new TemplateBinding(TemplatedControl.ForegroundProperty), BindingPriority.Template);
                nextButton.SetValue(TemplatedControl.PaddingProperty, new Thickness(4, 0, 0, 0), BindingPriority.Template);
                nextButton.SetValue(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Left, BindingPriority.Template);

                var nextArrow = new Polygon();
                nextButton.Content = nextArrow;
                // The mirrored points (0,0), (0,8), (8,4) put the tip at the right middle, so this
                // arrow points right.
                nextArrow.SetValue(Polygon.PointsProperty, new[] { new Point(0, 0), new Point(0, 8), new Point(8, 4) }, BindingPriority.Template);
                nextArrow.Bind(Shape.FillProperty, nextArrow.GetResourceObservable("CalendarIconBrush"), BindingPriority.Template);

                var backgroundLayer = new Border();
                layoutGrid.Children.Add(backgroundLayer);
                backgroundLayer.Name = "BackgroundLayer";
                nameScope.Register("BackgroundLayer", backgroundLayer);
                // The owner's BorderBrush, not its Background, fills this layer.
                backgroundLayer.Bind(Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty), BindingPriority.Template);
                // The top margin of 30 matches the 30-pixel day title row of the month grid.
                // Because both sit in row 1, the layer starts just below that title row.
                backgroundLayer.SetValue(Layoutable.MarginProperty, new Thickness(0, 30, 0, 0), BindingPriority.Template);
                // The "#" path finds PART_MonthView through this name scope, so the layer is shown
                // only while the month grid is visible. The scope is held through a weak
                // reference, so the binding does not keep it alive. This binding has no explicit
                // priority, unlike the others.
                backgroundLayer.Bind(Visual.IsVisibleProperty, new Binding("#PART_MonthView.IsVisible") { NameScope = new WeakReference<INameScope>(nameScope) });
                backgroundLayer.SetValue(Grid.RowProperty, 1, BindingPriority.Template);

                var monthView = new Grid();
                layoutGrid.Children.Add(monthView);
                monthView.Name = "PART_MonthView";
                nameScope.Register("PART_MonthView", monthView);
                monthView.SetValue(Grid.RowProperty, 1, BindingPriority.Template);
                // The month grid starts hidden; it does not become visible anywhere in this
                // method.
                monthView.SetValue(Visual.IsVisibleProperty, false, BindingPriority.Template);
                monthView.SetValue(Layoutable.MinHeightProperty, 150.0, BindingPriority.Template);

                var dayTitleRow = new RowDefinition();
                // One 30-pixel title row and six auto-height rows give seven rows in total.
                dayTitleRow.SetValue(RowDefinition.HeightProperty, new GridLength(30, GridUnitType.Pixel), BindingPriority.Template);
                monthView.RowDefinitions.Add(dayTitleRow);
                for (var i = 0; i < 6; i++)
                {
                    var weekRow = new RowDefinition();
                    weekRow.SetValue(RowDefinition.HeightProperty, new GridLength(0, GridUnitType.Auto), BindingPriority.Template);
                    monthView.RowDefinitions.Add(weekRow);
                }
                // Seven auto-width columns size to their content, giving a 7 by 7 grid with no
                // cells added yet.
                for (var i = 0; i < 7; i++)
                {
                    var dayColumn = new ColumnDefinition();
                    dayColumn.SetValue(ColumnDefinition.WidthProperty, new GridLength(0, GridUnitType.Auto), BindingPriority.Template);
                    monthView.ColumnDefinitions.Add(dayColumn);
                }

                // This grid shares row 1 with the month grid and is added after it, so it is drawn
                // above it when both are visible.
                var yearView = new Grid();
                layoutGrid.Children.Add(yearView);
                yearView.Name = "PART_YearView";
                nameScope.Register("PART_YearView", yearView);
                // Like the background layer, it is filled with the owner's BorderBrush, but with
                // no top margin it covers the whole row.
                yearView.Bind(Panel.BackgroundProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty), BindingPriority.Template);
                yearView.SetValue(Layoutable.MinHeightProperty, 150.0, BindingPriority.Template);
                yearView.SetValue(Grid.RowProperty, 1, BindingPriority.Template);
                yearView.SetValue(Visual.IsVisibleProperty, false, BindingPriority.Template);

                // Three equal star rows and four equal star columns split the area into 12
                // same-sized cells.
                for (var i = 0; i < 3; i++)
                {
                    var yearRow = new RowDefinition();
                    yearRow.SetValue(RowDefinition.HeightProperty, new GridLength(1, GridUnitType.Star), BindingPriority.Template);
                    yearView.RowDefinitions.Add(yearRow);
                }
                for (var i = 0; i < 4; i++)
                {
                    var yearColumn = new ColumnDefinition();
                    yearColumn.SetValue(ColumnDefinition.WidthProperty, new GridLength(1, GridUnitType.Star), BindingPriority.Template);
                    yearView.ColumnDefinitions.Add(yearColumn);
                }

                // The caller receives only the root; the inner elements can be reached by their
                // registered names.
                return root;
            }
        }
    }
}

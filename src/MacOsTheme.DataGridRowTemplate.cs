/*
 * Builds in code the visual tree for a data grid row: an outer border holding a frozen grid, which
 * holds a background border, an invalid-state rectangle, a row header, a cells presenter, a
 * details presenter and a bottom grid line. Each named part is registered in the name scope from
 * the service provider, so it can be found by name once the template is applied. The border
 * colour, border thickness and background come from template bindings to the templated control.
 * Margins, corner radius and fills come from resources or from properties of the ancestor
 * DataGrid, combined through multi-binding converters.
 */
namespace Daldevel.AvaloniaTheme.MacOS.Internal {
    using global::System;
    using global::Avalonia;
    using global::Avalonia.Controls;
    using global::Avalonia.Controls.Primitives;
    using global::Avalonia.Controls.Shapes;
    using global::Avalonia.Data;
    using global::Avalonia.Layout;
    using global::Avalonia.Markup.Xaml.MarkupExtensions;
    using global::Daldevel.AvaloniaControls.Converters;
    
    
    /// <summary>
    /// MacOsTheme (Style)
    /// </summary>
    internal partial class MacOsTheme : global::Avalonia.Styling.Styles {
        
        private partial class XamlBuilders {
            
            /// <summary>
            /// If the provider returns no INameScope, the cast yields null and the first Register
            /// call fails, so callers must supply a name scope.
            /// </summary>
            public static object BuildDataGridRowTemplate(global::System.IServiceProvider serviceProvider) {
                INameScope nameScope = (INameScope)serviceProvider.GetService(typeof(INameScope));

                // Reads a property from the nearest ancestor DataGrid, so the row follows
                // grid-level settings such as GridLinesVisibility and the grid's Classes.
                Binding DataGridBinding(string path) => new Binding(path) {
                    RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor) { AncestorType = typeof(DataGrid) }
                };
                // Resolves the resource once, at build time, and wraps the value as a fixed
                // binding source so it can be one input of a multi-binding.
                Binding ResourceBinding(string resourceKey) => new Binding {
                    Source = new StaticResourceExtension(resourceKey).ProvideValue(serviceProvider)
                };
                // Unlike ResourceBinding, this yields a binding that follows later changes to the
                // resource.
                IBinding DynamicResource(string resourceKey) => new DynamicResourceExtension(resourceKey).ProvideValue(serviceProvider);

                Border rowBorder = new Border { Name = "RowBorder" };
                nameScope.Register("RowBorder", rowBorder);
                rowBorder.Bind(Border.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty), global::Avalonia.Data.BindingPriority.Template);
                rowBorder.Bind(Border.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty), global::Avalonia.Data.BindingPriority.Template);

                // The header column is sized to its content and the cells column fills the rest;
                // the first row takes the remaining height, while the details and grid-line rows
                // are sized to their content.
                DataGridFrozenGrid root = new DataGridFrozenGrid {
                    Name = "PART_Root",
                    ColumnDefinitions = new ColumnDefinitions("Auto,*"),
                    RowDefinitions = new RowDefinitions("*,Auto,Auto")
                };
                rowBorder.Child = root;
                nameScope.Register("PART_Root", root);

                Border itemBorder = new Border { Name = "ItemBorder" };
                root.Children.Add(itemBorder);
                nameScope.Register("ItemBorder", itemBorder);
                itemBorder.Bind(Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty), global::Avalonia.Data.BindingPriority.Template);
                // Spanning two rows and two columns lets the background cover the header, cells
                // and details, but not the bottom grid-line row.
                itemBorder.SetValue(Grid.RowSpanProperty, 2, BindingPriority.Template);
                itemBorder.SetValue(Grid.ColumnSpanProperty, 2, BindingPriority.Template);

                // The converter receives GridLinesVisibility first, then a margin that depends on
                // the grid's classes, then DataGridRowGridLinesVisibleMargin, together with the
                // option list as its parameter.
                MultiBinding marginBinding = new MultiBinding {
                    Converter = DevoMultiConverters.OptionsToChoiceConverter,
                    ConverterParameter = "None,All,Horizontal,Vertical"
                };
                marginBinding.Bindings.Add(DataGridBinding("GridLinesVisibility"));
                // This nested binding gets the grid's Classes plus two margin resources, with
                // "MacOS_NonDistributed_Columns" as its parameter; its result becomes the second
                // input of the outer margin binding.
                MultiBinding columnsMarginBinding = new MultiBinding {
                    Converter = DevoMultiConverters.ClassToChoiceConverter,
                    ConverterParameter = "MacOS_NonDistributed_Columns"
                };
                columnsMarginBinding.Bindings.Add(DataGridBinding("Classes"));
                columnsMarginBinding.Bindings.Add(ResourceBinding("DataGridRowMargin"));
                columnsMarginBinding.Bindings.Add(ResourceBinding("DataGridDistributedColumnsRowMargin"));
                marginBinding.Bindings.Add(columnsMarginBinding);
                marginBinding.Bindings.Add(ResourceBinding("DataGridRowGridLinesVisibleMargin"));
                itemBorder.Bind(Layoutable.MarginProperty, marginBinding);

                // Uses the same GridLinesVisibility input and option list as the margin, with
                // ControlCornerRadius and ZeroCornerRadius as its further inputs.
                MultiBinding cornerRadiusBinding = new MultiBinding {
                    Converter = DevoMultiConverters.OptionsToChoiceConverter,
                    ConverterParameter = "None,All,Horizontal,Vertical"
                };
                cornerRadiusBinding.Bindings.Add(DataGridBinding("GridLinesVisibility"));
                cornerRadiusBinding.Bindings.Add(ResourceBinding("ControlCornerRadius"));
                cornerRadiusBinding.Bindings.Add(ResourceBinding("ZeroCornerRadius"));
                itemBorder.Bind(Border.CornerRadiusProperty, cornerRadiusBinding);

                Rectangle invalidVisualElement = new Rectangle { Name = "InvalidVisualElement" };
                root.Children.Add(invalidVisualElement);
                nameScope.Register("InvalidVisualElement", invalidVisualElement);
                // Opacity 0 at Template priority keeps the rectangle hidden by default, while
                // style triggers or local values, which outrank Template, can raise it.
                invalidVisualElement.SetValue(Visual.OpacityProperty, 0d, BindingPriority.Template);
                invalidVisualElement.SetValue(Grid.ColumnSpanProperty, 2, BindingPriority.Template);
                invalidVisualElement.Bind(Shape.FillProperty, DynamicResource("DataGridRowInvalidBrush"));

                DataGridRowHeader rowHeader = new DataGridRowHeader { Name = "PART_RowHeader" };
                root.Children.Add(rowHeader);
                nameScope.Register("PART_RowHeader", rowHeader);
                // Spanning all three rows keeps the header beside the cells, the details and the
                // grid line.
                rowHeader.SetValue(Grid.RowSpanProperty, 3, BindingPriority.Template);
                rowHeader.SetValue(DataGridFrozenGrid.IsFrozenProperty, true, BindingPriority.Template);

                DataGridCellsPresenter cellsPresenter = new DataGridCellsPresenter { Name = "PART_CellsPresenter" };
                root.Children.Add(cellsPresenter);
                nameScope.Register("PART_CellsPresenter", cellsPresenter);
                cellsPresenter.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);
                cellsPresenter.SetValue(DataGridFrozenGrid.IsFrozenProperty, true, BindingPriority.Template);
                // Cell padding follows the DataGridRowPadding resource and updates if the resource
                // changes.
                cellsPresenter.Bind(Layoutable.MarginProperty, DynamicResource("DataGridRowPadding"));

                DataGridDetailsPresenter detailsPresenter = new DataGridDetailsPresenter { Name = "PART_DetailsPresenter" };
                root.Children.Add(detailsPresenter);
                nameScope.Register("PART_DetailsPresenter", detailsPresenter);
                detailsPresenter.SetValue(Grid.RowProperty, 1, BindingPriority.Template);
                detailsPresenter.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);
                detailsPresenter.Bind(Panel.BackgroundProperty, DynamicResource("DataGridDetailsPresenterBackgroundBrush"));

                Rectangle bottomGridLine = new Rectangle { Name = "PART_BottomGridLine" };
                root.Children.Add(bottomGridLine);
                nameScope.Register("PART_BottomGridLine", bottomGridLine);
                bottomGridLine.SetValue(Grid.RowProperty, 2, BindingPriority.Template);
                bottomGridLine.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);
                // A fixed height of 1 sets the size of the Auto row, and stretch draws the line
                // across the full cells column.
                bottomGridLine.SetValue(Layoutable.HeightProperty, 1d, BindingPriority.Template);
                bottomGridLine.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.Template);

                // The outer border is the template root; every other part is reached through root
                // beneath it.
                return rowBorder;
            }
        }
    }
}

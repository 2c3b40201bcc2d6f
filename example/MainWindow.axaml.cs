/*
 * Builds the demo window. It loads the markup, makes the window its own data context, then looks
 * up named controls and fills each with fixed sample items. The markup must be loaded first,
 * because FindControl can only find controls after it.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Daldevel.AvaloniaControls.Controls;

namespace Example;

public partial class MainWindow : Window
{
    public record Person(string Name, int Age, bool Active);

    public MainWindow()
    {
        AvaloniaXamlLoader.Load(this);
        // Bindings in the loaded markup resolve against this window's public members.
        DataContext = this;
        this.FindControl<AutoCompleteBox>("Fruit")!.ItemsSource = new[] { "Apple", "Apricot", "Banana", "Cherry" };
        this.FindControl<EditableComboBox>("City")!.ItemsSource = new[] { "London", "Lisbon", "Paris" };
        this.FindControl<MultiComboBox>("Numbers")!.ItemsSource = new[] { "One", "Two", "Three", "Four" };
        var date = this.FindControl<CalendarDatePicker>("Date")!;
        // A typed date that fails validation shows the exception's message as the picker's error.
        // The handler on the next line clears it as soon as a selection is accepted.
        date.DateValidationError += (_, e) => DataValidationErrors.SetErrors(date, new[] { e.Exception.Message });
        date.SelectedDateChanged += (_, _) => DataValidationErrors.ClearErrors(date);
        // The grid rows are immutable Person records, so edits made in the grid cannot write back
        // to them.
        this.FindControl<DataGrid>("Grid")!.ItemsSource = new[]
        {
            new Person("Ada", 36, true),
            new Person("Brian", 52, false),
            new Person("Chloe", 24, true),
            new Person("Dev", 41, false),
            new Person("Eve", 29, true),
            new Person("Farid", 63, true),
            new Person("Gus", 47, false),
            new Person("Hana", 31, true),
        };
    }

    // The menu items' command: shows which item ran in the title.
    public void Say(object? item) => Title = $"Menu: {item}";
}

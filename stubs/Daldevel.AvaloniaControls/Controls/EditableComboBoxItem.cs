// Stand-in for Daldevel.AvaloniaControls' EditableComboBoxItem: one entry of an EditableComboBox's
// drop-down. IsSelected (from ComboBoxItem) marks the entry equal to the box's text, Value is the
// entry's text and FilterHighlightText the typed filter to highlight in it.
using Avalonia;
using Avalonia.Controls;

namespace Daldevel.AvaloniaControls.Controls;

public class EditableComboBoxItem : ComboBoxItem
{
    public static readonly StyledProperty<string?> ValueProperty =
        AvaloniaProperty.Register<EditableComboBoxItem, string?>(nameof(Value));

    public static readonly StyledProperty<string?> FilterHighlightTextProperty =
        AvaloniaProperty.Register<EditableComboBoxItem, string?>(nameof(FilterHighlightText));

    public string? Value
    {
        get => GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    public string? FilterHighlightText
    {
        get => GetValue(FilterHighlightTextProperty);
        set => SetValue(FilterHighlightTextProperty, value);
    }
}

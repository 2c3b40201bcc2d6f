// Stand-in for Daldevel.AvaloniaControls' MultiComboBoxItem: an entry of a MultiComboBox's
// drop-down. IsSelected is the owner's selection of its item; a click toggles it.
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Mixins;
using Avalonia.Controls.Primitives;
using Avalonia.Input;

namespace Daldevel.AvaloniaControls.Controls;

public class MultiComboBoxItem : ContentControl
{
    public static readonly StyledProperty<bool> IsSelectedProperty =
        SelectingItemsControl.IsSelectedProperty.AddOwner<MultiComboBoxItem>();

    static MultiComboBoxItem()
    {
        // Raises IsSelectedChanged for the owning SelectingItemsControl and sets :selected.
        SelectableMixin.Attach<MultiComboBoxItem>(IsSelectedProperty);
        FocusableProperty.OverrideDefaultValue<MultiComboBoxItem>(true);
    }

    public bool IsSelected { get => GetValue(IsSelectedProperty); set => SetValue(IsSelectedProperty, value); }

    protected override void OnPointerReleased(PointerReleasedEventArgs e)
    {
        base.OnPointerReleased(e);
        if (!e.Handled && e.InitialPressMouseButton == MouseButton.Left)
        {
            IsSelected = !IsSelected;
            e.Handled = true;
        }
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);
        if (!e.Handled && e.Key is Key.Space or Key.Enter)
        {
            IsSelected = !IsSelected;
            e.Handled = true;
        }
    }
}

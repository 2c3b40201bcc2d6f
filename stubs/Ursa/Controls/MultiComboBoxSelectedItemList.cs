// Stand-in for Ursa's Ursa.Controls.MultiComboBoxSelectedItemList: an ItemsControl showing each
// item as a ClosableTag; closing a tag runs RemoveCommand with the tag's item.
using System;
using System.Windows.Input;
using Avalonia;
using Avalonia.Controls;

namespace Ursa.Controls;

public class MultiComboBoxSelectedItemList : ItemsControl
{
    public static readonly StyledProperty<ICommand?> RemoveCommandProperty =
        AvaloniaProperty.Register<MultiComboBoxSelectedItemList, ICommand?>(nameof(RemoveCommand));

    public ICommand? RemoveCommand { get => GetValue(RemoveCommandProperty); set => SetValue(RemoveCommandProperty, value); }

    // No theme of its own: it wears the ItemsControl one.
    protected override Type StyleKeyOverride => typeof(ItemsControl);

    protected override Control CreateContainerForItemOverride(object? item, int index, object? recycleKey) => new ClosableTag();

    protected override bool NeedsContainerOverride(object? item, int index, out object? recycleKey) =>
        NeedsContainer<ClosableTag>(item, out recycleKey);

    protected override void PrepareContainerForItemOverride(Control container, object? item, int index)
    {
        base.PrepareContainerForItemOverride(container, item, index);
        if (container is ClosableTag tag)
            tag.Command = new RemoveItemCommand(this, item);
    }

    private sealed class RemoveItemCommand(MultiComboBoxSelectedItemList list, object? item) : ICommand
    {
        public event EventHandler? CanExecuteChanged { add { } remove { } }
        public bool CanExecute(object? parameter) => true;
        public void Execute(object? parameter)
        {
            if (list.RemoveCommand?.CanExecute(item) == true)
                list.RemoveCommand.Execute(item);
        }
    }
}

// Stand-in for Ursa's Ursa.Controls.ClosableTag: a tag (a ContentControl) whose close button, in
// its template, runs Command.
using System.Windows.Input;
using Avalonia;
using Avalonia.Controls;

namespace Ursa.Controls;

public class ClosableTag : ContentControl
{
    public static readonly StyledProperty<ICommand?> CommandProperty =
        AvaloniaProperty.Register<ClosableTag, ICommand?>(nameof(Command));

    public ICommand? Command { get => GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
}

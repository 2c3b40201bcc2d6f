// Stand-in for the outside library Daldevel.AvaloniaControls: the shared plumbing behind its
// toggler markup extensions (choosing between values or bindings by a condition).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;
using Avalonia.Media.Immutable;

namespace Daldevel.AvaloniaControls.MarkupExtensions;

internal static class Toggling
{
    /// <summary>
    /// whenTrue while the condition is true, else whenFalse. Any argument may be a binding; then
    /// the result is a binding that follows it.
    /// </summary>
    public static object Choose(IServiceProvider? sp, object? condition, object? whenTrue, object? whenFalse)
    {
        if (condition is not IBinding)
            return (condition is true ? whenTrue : whenFalse) ?? AvaloniaProperty.UnsetValue;
        return Combine(sp, v => v[0] is true ? v[1] : v[2], condition, whenTrue, whenFalse);
    }

    /// <summary>
    /// Applies f to the arguments. Plain values are passed as they are; when any argument is a
    /// binding the result is a MultiBinding over those bindings, re-evaluated as they change.
    /// </summary>
    public static object Combine(IServiceProvider? sp, Func<object?[], object?> f, params object?[] args)
    {
        if (!args.Any(a => a is IBinding))
            return f(args) ?? AvaloniaProperty.UnsetValue;
        var binding = new MultiBinding
        {
            Converter = new PartsConverter(args, f),
            Priority = sp?.GetService(typeof(IAvaloniaXamlIlControlTemplateProvider)) != null
                ? BindingPriority.Template
                : BindingPriority.LocalValue,
        };
        foreach (var arg in args)
        {
            if (arg is IBinding b)
                binding.Bindings.Add(b);
        }
        return binding;
    }

    /// <summary>A binding following the resource under key on the target.</summary>
    public static IBinding Resource(IServiceProvider? sp, object key)
    {
        var resource = new DynamicResourceExtension(key);
        return sp is null ? resource : resource.ProvideValue(sp);
    }

    /// <summary>
    /// IsActive of the Window hosting the target, found up the logical tree (popups lead back to
    /// their window that way). A host that is no Window counts as active.
    /// </summary>
    public static IBinding WindowIsActive() => new Binding(nameof(WindowBase.IsActive))
    {
        RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
        {
            AncestorType = typeof(Window),
            Tree = TreeType.Logical,
        },
        FallbackValue = true,
    };

    private sealed class PartsConverter(object?[] args, Func<object?[], object?> f) : IMultiValueConverter
    {
        public object? Convert(IList<object?> values, Type targetType, object? parameter, CultureInfo culture)
        {
            var parts = new object?[args.Length];
            for (int i = 0, j = 0; i < args.Length; i++)
                parts[i] = args[i] is IBinding ? values[j++] : args[i];
            var result = f(parts);
            // Resources may hold a Color where a brush is wanted.
            if (result is Color color && targetType == typeof(IBrush))
                return new ImmutableSolidColorBrush(color);
            return result;
        }
    }
}

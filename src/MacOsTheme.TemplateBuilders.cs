using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Styling;

namespace Daldevel.AvaloniaTheme.MacOS.Internal;

/// <summary>
/// The template builders under the names their callers use. A XamlBuilders method is run with the
/// template's name scope and the application's resources (this theme's and Fluent's) as parents.
/// </summary>
internal partial class MacOsTheme : Styles
{
    private static Control BuildTemplate(Func<IServiceProvider, object> build, INameScope scope)
    {
        var context = CreateContext(InControlTemplate.Instance);
        context.AvaloniaNameScope = scope;
        context.PushParent(Application.Current!);
        return (Control)build(context);
    }

    /// <summary>
    /// Tells markup extensions that they run inside a control template, as a deferred template's
    /// provider does, so their dynamic resources bind at template priority, beneath the styles.
    /// </summary>
    private sealed class InControlTemplate : IServiceProvider, IAvaloniaXamlIlControlTemplateProvider
    {
        public static readonly InControlTemplate Instance = new();

        public object? GetService(Type serviceType) =>
            serviceType == typeof(IAvaloniaXamlIlControlTemplateProvider) ? this : null;
    }

    private static Control BuildAutoCompleteBoxTemplate(AutoCompleteBox _, INameScope scope) => BuildTemplate(XamlBuilders.BuildAutoCompleteBoxTemplateContent, scope);

    private static Control BuildCalendarDatePickerTemplate(CalendarDatePicker _, INameScope scope) => BuildTemplate(XamlBuilders.BuildCalendarDatePickerTemplateContent, scope);

    private static Control BuildMenuItemTemplate(MenuItem _, INameScope scope) => BuildTemplate(XamlBuilders.BuildTopLevelMenuItemTemplate, scope);

    private static Control BuildMenuItemSeparatorTemplate(MenuItem _, INameScope scope) => BuildTemplate(XamlBuilders.BuildTopLevelMenuItemSeparatorTemplate, scope);

    private static Control BuildVerticalScrollBarTemplate(ScrollBar _, INameScope scope) => BuildTemplate(VerticalScrollBarTemplate.Build, scope);

    private partial class XamlBuilders
    {
        public static object BuildButtonTemplateContent(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            return ((MacOsTheme)((IRootObjectProvider)context).RootObject).BuildFocusableContentTemplate(null!, context.AvaloniaNameScope);
        }

        public static object BuildCheckBoxTemplateContent(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            return BuildCheckBoxTemplate(context, context.AvaloniaNameScope);
        }

        public static object BuildPopUpToggleButtonTemplate(IServiceProvider serviceProvider) => BuildComboBoxChevrons(CreateContext(serviceProvider));

        public static object BuildExpanderTemplateContent(IServiceProvider serviceProvider) => BuildExpanderTemplate(CreateContext(serviceProvider).AvaloniaNameScope);

        public static object BuildMenuFlyoutPresenterTemplate(IServiceProvider serviceProvider)
        {
            var context = CreateContext(serviceProvider);
            return ((MacOsTheme)((IRootObjectProvider)context).RootObject).BuildMenuFlyoutPresenterLayout(context.AvaloniaNameScope);
        }
    }
}

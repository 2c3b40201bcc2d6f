/*
 * Builds, in code, the control trees for a TextBox's password-reveal toggle and its clear button,
 * pulling resources and bindings through the service provider handed in by the caller. Each
 * builder creates the button, gives it a theme and bindings to the enclosing TextBox, then fills
 * its content with path icons. The shared helpers resolve static resources and set fixed values at
 * Template priority, which local values on the control still override.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Styling;

namespace Daldevel.AvaloniaTheme.MacOS.Internal;

internal partial class MacOsTheme : Styles
{
    private static class TextBoxButtonTemplates
    {
        /// <summary>
        /// Returns a ToggleButton whose checked state mirrors the TextBox's RevealPassword, with
        /// two stacked icons that take turns being visible.
        /// </summary>
        public static object BuildPasswordRevealButton(IServiceProvider serviceProvider)
        {
            var button = new ToggleButton { Name = "PasswordRevealButton" };
            // A fresh name scope attached to the button itself holds its name, so a lookup for
            // "PasswordRevealButton" within this tree finds this button.
            var nameScope = new NameScope();
            nameScope.Register("PasswordRevealButton", button);
            NameScope.SetNameScope(button, nameScope);

            SetStaticResource(button, StyledElement.ThemeProperty, "FluentTextBoxToggleButton", serviceProvider);

            // TwoWay lets clicking the toggle write RevealPassword back to the TextBox, while
            // changes made on the TextBox update the toggle.
            var revealBinding = new ReflectionBindingExtension("$parent[TextBox].RevealPassword")
            {
                Mode = BindingMode.TwoWay
            };
            button.Bind(ToggleButton.IsCheckedProperty, revealBinding.ProvideValue(serviceProvider));
            button.SetValue(Visual.ClipToBoundsProperty, true, BindingPriority.Template);

            var panel = new Panel();
            button.Content = panel;

            // The negated path shows this icon while unchecked; the next icon uses the plain path,
            // so checking the toggle swaps them.
            panel.Children.Add(CreateIcon("PasswordRevealPath", 9d, 12d, "!$parent[ToggleButton].IsChecked", serviceProvider));
            panel.Children.Add(CreateIcon("PasswordHidePath", 12d, 12d, "$parent[ToggleButton].IsChecked", serviceProvider));

            return button;
        }

        /// <summary>
        /// Returns a rounded button whose Command is bound to the TextBox's Clear, showing a small
        /// X icon.
        /// </summary>
        public static object BuildClearButton(IServiceProvider serviceProvider)
        {
            var button = new Button();

            SetStaticResource(button, StyledElement.ThemeProperty, "FluentTextBoxButton", serviceProvider);

            var clearBinding = new ReflectionBindingExtension("$parent[TextBox].Clear");
            button.Bind(Button.CommandProperty, clearBinding.ProvideValue(serviceProvider));
            button.SetValue(Visual.ClipToBoundsProperty, true, BindingPriority.Template);
            button.Bind(TemplatedControl.BackgroundProperty,
                new DynamicResourceExtension("TextBoxClearButtonBackgroundBrush").ProvideValue(serviceProvider));
            // Equal 7-unit radii on all four corners round every corner alike.
            button.SetValue(TemplatedControl.CornerRadiusProperty, new CornerRadius(7d, 7d, 7d, 7d), BindingPriority.Template);

            var icon = new PathIcon();
            button.Content = icon;

            SetStaticResource(icon, PathIcon.DataProperty, "XShapePath", serviceProvider);
            icon.SetValue(Layoutable.HeightProperty, 5d, BindingPriority.Template);
            icon.SetValue(Layoutable.WidthProperty, 5d, BindingPriority.Template);
            icon.Bind(TemplatedControl.ForegroundProperty,
                new DynamicResourceExtension("ControlForegroundAccentHighBrush").ProvideValue(serviceProvider));

            return button;
        }

        /// <summary>
        /// Builds one sized icon whose IsVisible follows the given binding path relative to the
        /// template.
        /// </summary>
        private static PathIcon CreateIcon(string dataKey, double height, double width, string visibilityPath, IServiceProvider serviceProvider)
        {
            var icon = new PathIcon();
            SetStaticResource(icon, PathIcon.DataProperty, dataKey, serviceProvider);
            icon.SetValue(Layoutable.HeightProperty, height, BindingPriority.Template);
            icon.SetValue(Layoutable.WidthProperty, width, BindingPriority.Template);
            icon.Bind(Visual.IsVisibleProperty, new ReflectionBindingExtension(visibilityPath).ProvideValue(serviceProvider));
            return icon;
        }

        private static void SetStaticResource(AvaloniaObject target, AvaloniaProperty property, string key, IServiceProvider serviceProvider)
        {
            var value = new StaticResourceExtension(key).ProvideValue(serviceProvider);
            // A resource lookup that yields an IBinding is attached as a binding; any other value
            // is stored directly at Template priority.
            if (value is IBinding binding)
            {
                target.Bind(property, binding);
            }
            else
            {
                target.SetValue(property, value, BindingPriority.Template);
            }
        }
    }
}

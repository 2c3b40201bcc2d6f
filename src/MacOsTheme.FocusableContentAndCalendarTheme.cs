/*
 * Builds in code a focus-aware content template and a Calendar control theme for this partial
 * theme class. BuildFocusableContentTemplate stacks a background border, a content presenter and a
 * focus border in one panel, each registered by name in the template's name scope, with most
 * visuals bound to the owning control. BuildCalendarTheme gives Calendar resource-driven setters
 * and a template from BuildCalendarTemplate. SetStaticResource resolves a key once, first in this
 * style set and then in the application, and sets nothing when neither has it.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Styling;
#nullable enable

namespace Daldevel.AvaloniaTheme.MacOS.Internal
{
    internal partial class MacOsTheme : Avalonia.Styling.Styles
    {
        private Control BuildFocusableContentTemplate(TemplatedControl owner, INameScope scope)
        {
            var root = new Panel { Name = "ReservedSpaceForFocus" };
            // Registering under the same string as Name lets lookups by name in this template's
            // scope find the part.
            scope.Register("ReservedSpaceForFocus", root);
            // The margin is read once when the template is built, so a later change to that
            // resource does not reach an existing panel.
            SetStaticResource(root, Layoutable.MarginProperty, "InputControlsSpaceForFocusBorder");

            var background = new Border { Name = "BackgroundElement" };
            scope.Register("BackgroundElement", background);
            // Template-priority bindings forward the owner's current background, border and corner
            // values, so styles that set them on the owner reshape this border.
            background.Bind(Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty), BindingPriority.Template);
            background.Bind(Border.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty), BindingPriority.Template);
            background.Bind(Border.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty), BindingPriority.Template);
            background.Bind(Border.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty), BindingPriority.Template);
            root.Children.Add(background);

            var presenter = new ContentPresenter { Name = "PART_ContentPresenter" };
            scope.Register("PART_ContentPresenter", presenter);
            presenter.Bind(ContentPresenter.ContentProperty, new TemplateBinding(ContentControl.ContentProperty), BindingPriority.Template);
            presenter.Bind(ContentPresenter.ForegroundProperty, new TemplateBinding(TemplatedControl.ForegroundProperty), BindingPriority.Template);
            presenter.Bind(ContentPresenter.PaddingProperty, new TemplateBinding(TemplatedControl.PaddingProperty), BindingPriority.Template);
            presenter.Bind(ContentPresenter.HorizontalContentAlignmentProperty, new TemplateBinding(ContentControl.HorizontalContentAlignmentProperty), BindingPriority.Template);
            presenter.Bind(ContentPresenter.VerticalContentAlignmentProperty, new TemplateBinding(ContentControl.VerticalContentAlignmentProperty), BindingPriority.Template);
            presenter.Bind(ContentPresenter.FontSizeProperty, new TemplateBinding(TemplatedControl.FontSizeProperty), BindingPriority.Template);
            presenter.Bind(ContentPresenter.FontWeightProperty, new TemplateBinding(TemplatedControl.FontWeightProperty), BindingPriority.Template);
            root.Children.Add(presenter);

            // Panel children overlap in the same space, and being added last puts this border
            // above both the background and the content.
            var focusBorder = new Border { Name = "FocusBorderElement" };
            scope.Register("FocusBorderElement", focusBorder);
            SetStaticResource(focusBorder, Layoutable.MarginProperty, "FocusBorderMargin");
            SetStaticResource(focusBorder, Border.BorderThicknessProperty, "FocusBorderThickness");
            // Unlike the background border, this radius is fixed at 7 on every corner and ignores
            // the owner's CornerRadius.
            focusBorder.CornerRadius = new CornerRadius(7d, 7d, 7d, 7d);
            root.Children.Add(focusBorder);

            return root;
        }

        private ControlTheme BuildCalendarTheme()
        {
            var theme = new ControlTheme(typeof(Calendar));
            // Dynamic resources are re-resolved when the resource changes, so foreground,
            // background and font size follow a theme switch.
            theme.Setters.Add(new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("ForegroundHighBrush")));
            theme.Setters.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("BackgroundBrush")));
            theme.Setters.Add(new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            theme.Setters.Add(new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));
            theme.Setters.Add(new Setter(TemplatedControl.FontSizeProperty, new DynamicResourceExtension("CalendarFontSize")));
            // The function runs each time the template is applied, so every Calendar gets its own
            // element tree and name scope.
            theme.Setters.Add(new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<Calendar>(BuildCalendarTemplate)));
            return theme;
        }

        private static Control BuildCalendarTemplate(Calendar calendar, INameScope scope)
        {
            // ClipToBounds keeps the calendar item from drawing outside this panel's bounds.
            var root = new StackPanel
            {
                Name = "PART_Root",
                HorizontalAlignment = HorizontalAlignment.Center,
                ClipToBounds = true
            };
            scope.Register("PART_Root", root);

            var calendarItem = new CalendarItem { Name = "PART_CalendarItem" };
            scope.Register("PART_CalendarItem", calendarItem);
            calendarItem.Bind(TemplatedControl.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty), BindingPriority.Template);
            calendarItem.Bind(TemplatedControl.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty), BindingPriority.Template);
            calendarItem.Bind(TemplatedControl.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty), BindingPriority.Template);
            calendarItem.Bind(TemplatedControl.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty), BindingPriority.Template);
            // The Calendar's own HeaderBackground is forwarded into the item that draws the
            // header.
            calendarItem.Bind(CalendarItem.HeaderBackgroundProperty, new TemplateBinding(Calendar.HeaderBackgroundProperty), BindingPriority.Template);
            root.Children.Add(calendarItem);

            return root;
        }

        private void SetStaticResource(AvaloniaObject target, AvaloniaProperty property, string key)
        {
            object? value = null;
            // The || short-circuits, so the application is asked only when this style set lacks
            // the key, and ?? false covers the case of no current Application.
            if (TryGetResource(key, null, out value) || (Application.Current?.TryGetResource(key, null, out value) ?? false))
            {
                // A key that is found but maps to null still sets null here, which differs from a
                // missing key, where the property is left untouched.
                target.SetValue(property, value);
            }
        }
    }
}

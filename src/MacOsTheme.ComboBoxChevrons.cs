/*
 * Builds, in code, a combo box's drop-down indicator: two chevrons stacked and centred inside a
 * border that takes its look from the templated control. BuildComboBoxChevrons creates the element
 * tree, registers the named parts and returns the root. CreateChevronFill gives each chevron its
 * own fill, which depends on window activity and enabled state. SetFill applies that fill as a
 * binding when one is returned and as a plain value otherwise.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Styling;
using Daldevel.AvaloniaControls.MarkupExtensions;

namespace Daldevel.AvaloniaTheme.MacOS.Internal
{
    internal partial class MacOsTheme : Styles
    {
        /// <summary>
        /// Returns the root Border of a template. The service provider supplies the name scope and
        /// is passed to every markup extension below so that resources and bindings resolve against
        /// the same context.
        /// </summary>
        private static object BuildComboBoxChevrons(IServiceProvider serviceProvider)
        {
            // With no name scope the parts are still built, but their names are not registered, so
            // lookups of "PART_Border" or "PART_StackPanel" in that scope will not find them.
            INameScope nameScope = serviceProvider.GetService(typeof(INameScope)) as INameScope;

            Border border = new Border();
            border.BeginInit();
            border.Name = "PART_Border";
            nameScope?.Register("PART_Border", border);
            // The four template bindings make the border follow the combo box's own Background,
            // CornerRadius, BorderBrush and BorderThickness.
            border.Bind(Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty), BindingPriority.Template);
            border.Bind(Border.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty), BindingPriority.Template);
            border.Bind(Border.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty), BindingPriority.Template);
            border.Bind(Border.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty), BindingPriority.Template);

            StackPanel stackPanel = new StackPanel();
            stackPanel.BeginInit();
            // Each child is attached to its parent while both are still inside BeginInit. EndInit
            // is then called child-first, and the border last.
            border.Child = stackPanel;
            stackPanel.Name = "PART_StackPanel";
            nameScope?.Register("PART_StackPanel", stackPanel);
            stackPanel.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
            stackPanel.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center, BindingPriority.Template);
            // The panel's total height is 4.4 + 2 + 4.4 = 10.8 units.
            stackPanel.SetValue(StackPanel.SpacingProperty, 2d, BindingPriority.Template);

            Path upperChevron = new Path();
            upperChevron.BeginInit();
            stackPanel.Children.Add(upperChevron);
            upperChevron.SetValue(Layoutable.HeightProperty, 4.4, BindingPriority.Template);
            // With Uniform stretch only the height is fixed, so each chevron's width comes from
            // the aspect ratio of the ChevronPath geometry.
            upperChevron.SetValue(Shape.StretchProperty, Stretch.Uniform, BindingPriority.Template);
            upperChevron.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center, BindingPriority.Template);
            upperChevron.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
            // A dynamic resource, so the shape updates if "ChevronPath" is replaced, for example
            // by a theme change.
            upperChevron.Bind(Path.DataProperty, new DynamicResourceExtension("ChevronPath").ProvideValue(serviceProvider));
            // CreateChevronFill is called once per chevron, so the two paths do not share a fill
            // object.
            SetFill(upperChevron, CreateChevronFill(serviceProvider));
            upperChevron.EndInit();

            Path lowerChevron = new Path();
            lowerChevron.BeginInit();
            stackPanel.Children.Add(lowerChevron);
            lowerChevron.SetValue(Layoutable.HeightProperty, 4.4, BindingPriority.Template);
            lowerChevron.SetValue(Shape.StretchProperty, Stretch.Uniform, BindingPriority.Template);
            lowerChevron.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center, BindingPriority.Template);
            lowerChevron.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
            lowerChevron.Bind(Path.DataProperty, new DynamicResourceExtension("ChevronPath").ProvideValue(serviceProvider));
            SetFill(lowerChevron, CreateChevronFill(serviceProvider));
            ScaleTransform flip = new ScaleTransform();
            // ScaleY of -1 mirrors the shared geometry vertically, so the lower chevron is the
            // upside-down twin of the upper one. Avalonia's default render transform origin is the
            // element's centre, so it flips in place.
            flip.SetValue(ScaleTransform.ScaleYProperty, -1d, BindingPriority.Template);
            lowerChevron.SetValue(Visual.RenderTransformProperty, flip, BindingPriority.Template);
            lowerChevron.EndInit();

            stackPanel.EndInit();
            border.EndInit();
            return border;
        }

        /// <summary>
        /// The result depends on two things. The window's active state picks between the accent
        /// brush and the inactive accent brush. The toggle's effective enabled state (false while
        /// the combo box it serves is disabled) picks between either of those and
        /// ForegroundLowBrush.
        /// </summary>
        private static object CreateChevronFill(IServiceProvider serviceProvider)
        {
            // Each toggler gets its own newly created binding to the nearest ToggleButton
            // ancestor's IsEffectivelyEnabled.
            Binding activeEnabled = new ReflectionBindingExtension("$parent[ToggleButton].IsEffectivelyEnabled").ProvideValue(serviceProvider);
            object activeFill = new DynamicResourceTogglerExtension(activeEnabled, "ControlForegroundAccentHighBrush", "ForegroundLowBrush").ProvideValue(serviceProvider);

            Binding inactiveEnabled = new ReflectionBindingExtension("$parent[ToggleButton].IsEffectivelyEnabled").ProvideValue(serviceProvider);
            object inactiveFill = new DynamicResourceTogglerExtension(inactiveEnabled, "ControlForegroundAccentInactiveHighBrush", "ForegroundLowBrush").ProvideValue(serviceProvider);

            // The window-activity toggler wraps the two enabled-state togglers and chooses between
            // them.
            return new WindowActiveBindingTogglerExtension(activeFill, inactiveFill).ProvideValue(serviceProvider);
        }

        private static void SetFill(Path path, object value)
        {
            // The extensions may return a binding or an already resolved value. Only a binding can
            // go through Bind; anything else is set directly at Template priority.
            if (value is IBinding binding)
            {
                path.Bind(Shape.FillProperty, binding);
            }
            else
            {
                path.SetValue(Shape.FillProperty, value, BindingPriority.Template);
            }
        }
    }
}

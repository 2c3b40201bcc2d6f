/*
 * Builds in code the parts of a macOS-style tree view item: a converter that turns an item's level
 * into a left margin, and a control theme for the expand/collapse ToggleButton. The theme's
 * template delegate calls the private template builder, which registers a Path named ChevronPath
 * in that control's name scope. The :checked style then targets that Path. Resources are resolved
 * through the service provider passed in.
 */
using System;
using System.ComponentModel;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Converters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;

namespace Daldevel.AvaloniaTheme.MacOS.Internal
{
    internal partial class MacOsTheme : Styles
    {
        private partial class XamlBuilders
        {
            public static object BuildTreeViewItemLeftMarginConverter(IServiceProvider serviceProvider)
            {
                var converter = new MarginMultiplierConverter();
                // The cast assumes TreeViewItemIndent is a double. Any other type throws
                // InvalidCastException when the converter is built.
                converter.Indent = (double)new StaticResourceExtension("TreeViewItemIndent").ProvideValue(serviceProvider);
                converter.Left = true;
                return converter;
            }

            public static object BuildTreeViewExpandCollapseChevronTheme(IServiceProvider serviceProvider)
            {
                var theme = new ControlTheme { TargetType = typeof(ToggleButton) };
                theme.Add(new Setter(Layoutable.MarginProperty, new Thickness(0.0, 0, 0, 0)));
                // Width and height share one resource, so the chevron box is square. The
                // template's Border binds to both values.
                theme.Add(new Setter(Layoutable.WidthProperty, new StaticResourceExtension("TreeViewItemChevronSize").ProvideValue(serviceProvider)));
                theme.Add(new Setter(Layoutable.HeightProperty, new StaticResourceExtension("TreeViewItemChevronSize").ProvideValue(serviceProvider)));
                theme.Add(new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("ForegroundMidBrush").ProvideValue(serviceProvider)));
                // Because the template is a delegate, each ToggleButton gets its own Border and
                // Path, registered in its own name scope.
                theme.Add(new Setter(
                    TemplatedControl.TemplateProperty,
                    new FuncControlTemplate((parent, nameScope) => BuildTreeViewExpandCollapseChevronTemplate(serviceProvider, nameScope))));

                // The selector finds the Path by the name "ChevronPath" inside the template, so it
                // must match the name registered in BuildTreeViewExpandCollapseChevronTemplate.
                var checkedStyle = new Style(x => x.Nesting().Class(":checked").Template().OfType<Path>().Name("ChevronPath"));
                // This replaces the whole template transform rather than adding to it, so a
                // checked chevron sits at 180 degrees, not 90 + 180 = 270.
                checkedStyle.Add(new Setter(Visual.RenderTransformProperty, new RotateTransform(180.0)));
                theme.Add(checkedStyle);
                return theme;
            }

            private static Control BuildTreeViewExpandCollapseChevronTemplate(IServiceProvider serviceProvider, INameScope nameScope)
            {
                // BeginInit/EndInit pairs batch each control's setup, and the Path's pair is
                // nested inside the Border's.
                var border = new Border();
                ((ISupportInitialize)border).BeginInit();
                // A non-null background makes the whole box hit-testable, not only the chevron's
                // filled area.
                border.SetValue(Border.BackgroundProperty, new ImmutableSolidColorBrush(16777215u));
                border.Bind(Layoutable.WidthProperty, (IBinding)new TemplateBinding(Layoutable.WidthProperty));
                border.Bind(Layoutable.HeightProperty, (IBinding)new TemplateBinding(Layoutable.HeightProperty));
                border.HorizontalAlignment = HorizontalAlignment.Center;
                border.VerticalAlignment = VerticalAlignment.Center;

                var path = new Path();
                ((ISupportInitialize)path).BeginInit();
                border.Child = path;
                path.Name = "ChevronPath";
                nameScope.Register("ChevronPath", path);
                // The ChevronPath resource key and the element name are the same string, but they
                // serve separate lookups.
                path.SetValue(Path.DataProperty, new StaticResourceExtension("ChevronPath").ProvideValue(serviceProvider));
                path.Bind(Shape.FillProperty, (IBinding)new TemplateBinding(TemplatedControl.ForegroundProperty));
                // Uniform stretch scales the geometry to fit the box and keeps its aspect ratio.
                path.Stretch = Stretch.Uniform;
                path.HorizontalAlignment = HorizontalAlignment.Center;
                path.VerticalAlignment = VerticalAlignment.Center;
                // The chevron rests at 90 degrees while the toggle is unchecked. Set at Template
                // priority, so the :checked style's setter can replace it.
                path.SetValue(Visual.RenderTransformProperty, new TransformGroup
                {
                    Children = { new RotateTransform(90.0) },
                }, BindingPriority.Template);
                ((ISupportInitialize)path).EndInit();

                ((ISupportInitialize)border).EndInit();
                return border;
            }
        }
    }
}

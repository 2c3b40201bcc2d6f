/*
 * Builds an Avalonia style set with a macOS look. The constructor loads the XAML part, installs
 * light and dark colour dictionaries, merges the toggle switch resources, then registers values
 * and control themes. Each theme is built at once through Register, with a context that searches
 * this theme before the application. FindStaticResource reads a value once, from this theme or
 * else the application.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Styling;

namespace Daldevel.AvaloniaTheme.MacOS.Internal
{
    internal partial class MacOsTheme : Avalonia.Styling.Styles
    {
        public MacOsTheme(IServiceProvider? sp = null)
        {
            AvaloniaXamlLoader.Load(sp, this);
            // Keyed by variant, so brushes from these dictionaries switch when the active
            // ThemeVariant changes.
            Resources.ThemeDictionaries[ThemeVariant.Light] = new macOS.Color.Light();
            Resources.ThemeDictionaries[ThemeVariant.Dark] = new macOS.Color.Dark();
            // The source is an absolute avares URI, so no base URI is given; the cast picks the
            // Uri constructor overload.
            Resources.MergedDictionaries.Add(new ResourceInclude((Uri?)null)
            {
                Source = new Uri("avares://Daldevel.AvaloniaTheme.MacOS/Controls/ToggleSwitch.axaml"),
            });
            // Values first: the control themes built after them read them.
            RegisterValues();
            RegisterControlThemes();
        }

        /// <summary>
        /// Registers a XamlBuilders method or a C# theme builder under its key. It is built at once, with
        /// a XAML context rooted at this theme, so a lookup of its own key made while building it
        /// (a BasedOn) still finds the theme it replaces.
        /// </summary>
        private void Register(IResourceDictionary dictionary, object key, Func<IServiceProvider, object> build)
        {
            // The builder runs before the assignment, so while it runs the key still maps to the
            // previous entry. A BasedOn on the same key therefore resolves to the theme being
            // replaced, not to itself.
            dictionary[key] = build(CreateThemeContext());
        }

        /// <summary>
        /// Targets this theme's own Resources.
        /// </summary>
        private void Register(object key, Func<IServiceProvider, object> build) => Register(Resources, key, build);

        /// <summary>
        /// A context whose parents are this theme, then the application (Fluent's keys and themes).
        /// </summary>
        private CompiledAvaloniaXaml.XamlIlContext.Context<MacOsTheme> CreateThemeContext()
        {
            var context = CreateContext(null);
            context.RootObject = this;
            context.PushParent(Application.Current!);
            // This theme is pushed last, after the application.
            context.PushParent(this);
            return context;
        }

        private ControlTheme CreateAutoCompleteBoxTheme()
        {
            var theme = new ControlTheme(typeof(AutoCompleteBox));

            theme.Setters.Add(new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("ForegroundHighBrush")));
            theme.Setters.Add(new Setter(TemplatedControl.BackgroundProperty, new DynamicResourceExtension("TextBoxBackgroundBrush")));
            theme.Setters.Add(new Setter(TemplatedControl.BorderBrushProperty, new DynamicResourceExtension("TextBoxBorderBrush")));
            theme.Setters.Add(new Setter(TemplatedControl.BorderThicknessProperty, new DynamicResourceExtension("TextBoxBorderThickness")));
            theme.Setters.Add(new Setter(TemplatedControl.CornerRadiusProperty, new DynamicResourceExtension("TextBoxCornerRadius")));
            // The font size is looked up once at build time, so later changes to ControlFontSize
            // do not reach existing themes. If the key is not found, the setter gets null.
            theme.Setters.Add(new Setter(TemplatedControl.FontSizeProperty, FindStaticResource("ControlFontSize")));
            // Height and width share one key, so the minimum size is square unless the value
            // changes.
            theme.Setters.Add(new Setter(Layoutable.MinHeightProperty, new DynamicResourceExtension("TextBoxMinDimensions")));
            theme.Setters.Add(new Setter(Layoutable.MinWidthProperty, new DynamicResourceExtension("TextBoxMinDimensions")));
            theme.Setters.Add(new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));
            theme.Setters.Add(new Setter(Visual.ClipToBoundsProperty, false));
            theme.Setters.Add(new Setter(AutoCompleteBox.MaxDropDownHeightProperty, new DynamicResourceExtension("AutoCompleteListMaxHeight")));
            // The template is produced by BuildAutoCompleteBoxTemplate for each AutoCompleteBox it
            // is applied to.
            theme.Setters.Add(new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<AutoCompleteBox>(BuildAutoCompleteBoxTemplate)));

            return theme;
        }

        private object? FindStaticResource(object key)
        {
            // This theme's resources take precedence. The application is searched only on a miss,
            // and null is returned if neither holds the key.
            if (TryGetResource(key, null, out var value))
            {
                return value;
            }

            if (Application.Current != null && Application.Current.TryGetResource(key, null, out value))
            {
                return value;
            }

            return null;
        }
    }
}

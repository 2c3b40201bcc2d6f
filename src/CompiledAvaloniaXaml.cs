using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Data;
using Avalonia.Data.Core;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Metadata;
using Avalonia.Styling;

namespace CompiledAvaloniaXaml
{
    /// <summary>
    /// The service context the XamlBuilders methods pass to markup extensions and template factories.
    /// It keeps the stack of objects under construction and answers the XAML services itself;
    /// everything else goes to the provider it wraps.
    /// </summary>
    internal static class XamlIlContext
    {
        public class Context<TTarget> : IServiceProvider, ITypeDescriptorContext, IProvideValueTarget,
            IRootObjectProvider, IUriContext, IAvaloniaXamlIlEagerParentStackProvider
        {
            private readonly IServiceProvider? _sp;
            private readonly List<object> _parents = new();
            private object? _provideTargetObject;

            /// <summary>The property a markup extension is providing a value for, set only for that call.</summary>
            public object? ProvideTargetProperty;

            /// <summary>The theme that builds with this context; when unset, the wrapped provider's root.</summary>
            public object? RootObject;

            /// <summary>The root of the tree a XamlBuilders method returns (a template's root control).</summary>
            public object? IntermediateRoot;

            /// <summary>
            /// Names registered while building go here. Inside a template this is the template's
            /// own scope, handed in by DeferredTransformationFactoryV2/V3 through the provider.
            /// </summary>
            public INameScope AvaloniaNameScope;

            public Context(IServiceProvider? sp, string baseUri)
            {
                _sp = sp;
                BaseUri = new Uri(baseUri);
                // Builders that get no provider (AddDeferred hands them null) still register names
                // somewhere instead of failing on a null scope.
                AvaloniaNameScope = sp?.GetService(typeof(INameScope)) as INameScope ?? new NameScope();
            }

            /// <summary>The object being built becomes the target of the next markup extension.</summary>
            public void PushParent(object parent)
            {
                _parents.Add(parent);
                _provideTargetObject = parent;
            }

            public void PopParent()
            {
                _parents.RemoveAt(_parents.Count - 1);
                _provideTargetObject = _parents.Count > 0 ? _parents[^1] : null;
            }

            public object? GetService(Type serviceType)
            {
                if (serviceType == typeof(INameScope))
                    return AvaloniaNameScope;
                if (serviceType == typeof(IXamlTypeResolver))
                    return XamlTypeResolver.Instance;
                if (serviceType == typeof(IProvideValueTarget) || serviceType == typeof(IRootObjectProvider)
                    || serviceType == typeof(IUriContext) || serviceType == typeof(ITypeDescriptorContext)
                    || serviceType == typeof(IAvaloniaXamlIlParentStackProvider)
                    || serviceType == typeof(IAvaloniaXamlIlEagerParentStackProvider))
                    return this;
                return _sp?.GetService(serviceType);
            }

            // Parents run from the innermost object out, then on into the wrapped provider's
            // parents, so resource lookups reach the theme and the control a template is applied to.
            private IAvaloniaXamlIlParentStackProvider? OuterParents =>
                _sp?.GetService(typeof(IAvaloniaXamlIlParentStackProvider)) as IAvaloniaXamlIlParentStackProvider;

            IEnumerable<object> IAvaloniaXamlIlParentStackProvider.Parents =>
                Enumerable.Reverse(_parents).Concat(OuterParents?.Parents ?? Enumerable.Empty<object>());

            IReadOnlyList<object> IAvaloniaXamlIlEagerParentStackProvider.DirectParentsStack => _parents;

            IAvaloniaXamlIlEagerParentStackProvider? IAvaloniaXamlIlEagerParentStackProvider.ParentProvider =>
                OuterParents is { } outer ? XamlIlRuntimeHelpers.AsEagerParentStackProvider(outer) : null;

            object IProvideValueTarget.TargetObject => _provideTargetObject!;
            object IProvideValueTarget.TargetProperty => ProvideTargetProperty!;

            object IRootObjectProvider.RootObject =>
                RootObject ?? (_sp?.GetService(typeof(IRootObjectProvider)) as IRootObjectProvider)?.RootObject!;
            object IRootObjectProvider.IntermediateRootObject => IntermediateRoot!;

            public Uri BaseUri { get; set; }

            IContainer? ITypeDescriptorContext.Container => null;
            object? ITypeDescriptorContext.Instance => null;
            PropertyDescriptor? ITypeDescriptorContext.PropertyDescriptor => null;
            bool ITypeDescriptorContext.OnComponentChanging() => throw new NotSupportedException();
            void ITypeDescriptorContext.OnComponentChanged() => throw new NotSupportedException();
        }

        /// <summary>
        /// Resolves the type names in binding paths such as "$parent[TextBox]" against the
        /// Avalonia XML namespace, the same names the markup uses without a prefix.
        /// </summary>
        private sealed class XamlTypeResolver : IXamlTypeResolver
        {
            public static readonly XamlTypeResolver Instance = new();
            private static readonly ConcurrentDictionary<string, Type> s_types = new();

            public Type Resolve(string qualifiedTypeName) => s_types.GetOrAdd(qualifiedTypeName, Find);

            private static Type Find(string qualifiedTypeName)
            {
                var name = qualifiedTypeName.Substring(qualifiedTypeName.IndexOf(':') + 1);
                var assemblies = AppDomain.CurrentDomain.GetAssemblies();
                foreach (var assembly in assemblies)
                    foreach (var xmlns in assembly.GetCustomAttributes(typeof(XmlnsDefinitionAttribute), false).Cast<XmlnsDefinitionAttribute>())
                        if (xmlns.XmlNamespace == "https://github.com/avaloniaui"
                            && assembly.GetType(xmlns.ClrNamespace + "." + name) is { } type)
                            return type;
                // A prefixed name (a control from another library) has no namespace table at run
                // time: take the first loaded type of that name.
                foreach (var assembly in assemblies)
                {
                    if (assembly.IsDynamic)
                        continue;
                    Type[] types;
                    try { types = assembly.GetTypes(); }
                    catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types.OfType<Type>().ToArray(); }
                    if (types.FirstOrDefault(t => t.Name == name && !t.IsNested) is { } type)
                        return type;
                }
                throw new ArgumentException("Unable to resolve type " + qualifiedTypeName);
            }
        }
    }

    /// <summary>
    /// Target properties handed to markup extensions while they provide a value. Avalonia's
    /// extensions read them through IProvideValueTarget.TargetProperty (StaticResource takes the
    /// value type from it; on a Setter it uses the setter's own property).
    /// </summary>
    internal static class XamlIlHelpers
    {
        private static IPropertyInfo? s_setterValue;
        private static IPropertyInfo? s_relativeSource;

        /// <summary>Setter.Value: the target of every extension that fills a setter.</summary>
        public static IPropertyInfo SetterValueProperty() => s_setterValue ??= new ClrPropertyInfo(
            nameof(Setter.Value), o => ((Setter)o).Value, (o, v) => ((Setter)o).Value = v, typeof(object));

        /// <summary>ReflectionBindingExtension.RelativeSource: the target of a nested RelativeSource.</summary>
        public static IPropertyInfo RelativeSourceProperty() => s_relativeSource ??= new ClrPropertyInfo(
            nameof(ReflectionBindingExtension.RelativeSource), o => ((ReflectionBindingExtension)o).RelativeSource,
            (o, v) => ((ReflectionBindingExtension)o).RelativeSource = (RelativeSource?)v, typeof(RelativeSource));
    }

    /// <summary>
    /// Setters for object-typed properties whose value may be a binding or a plain value: a
    /// binding is bound, anything else is set at the given priority.
    /// </summary>
    internal static class XamlDynamicSetters
    {
        /// <summary>Button.CommandParameter (the close button passes its ClosableTag).</summary>
        public static void SetCommandParameter(Button target, BindingPriority priority, object? value) =>
            Set(target, Button.CommandParameterProperty, priority, value);

        /// <summary>ContentControl.Content (the close button's glyph).</summary>
        public static void SetContent(ContentControl target, BindingPriority priority, object? value) =>
            Set(target, ContentControl.ContentProperty, priority, value);

        /// <summary>ContentPresenter.Content.</summary>
        public static void SetContent(ContentPresenter target, BindingPriority priority, object? value) =>
            Set(target, ContentPresenter.ContentProperty, priority, value);

        private static void Set(AvaloniaObject target, StyledProperty<object?> property, BindingPriority priority, object? value)
        {
            if (value is IBinding binding)
                target.Bind(property, binding);
            else
                target.SetValue(property, value, priority);
        }
    }
}

namespace Daldevel.AvaloniaTheme.MacOS.Internal
{
    internal partial class MacOsTheme
    {
        /// <summary>
        /// The context every XamlBuilders method starts from. The provider it wraps (null when the
        /// builder runs from AddDeferred) supplies the template's name scope and the outer parents.
        /// </summary>
        private static CompiledAvaloniaXaml.XamlIlContext.Context<MacOsTheme> CreateContext(IServiceProvider? sp) =>
            new(sp, "avares://Daldevel.AvaloniaTheme.MacOS/MacOsTheme.axaml");
    }
}

/*
 * Builds the resources and control themes for ClosableTag and for a ToggleButton variant. Each
 * builder is a static factory that takes an IServiceProvider and starts from the context returned
 * by CreateContext. Builders that create objects bracket each object with PushParent/PopParent, so
 * markup extensions see it as the current parent. They set ProvideTargetProperty only around each
 * ProvideValue call and clear it right after, so later extensions do not see a stale target. The
 * two themes do not build their visual trees inline: ControlTemplate.Content gets deferred
 * factories pointing at BuildClosableTagTemplate and BuildPopUpToggleButtonTemplate, which produce
 * the tree later on demand.
 */
using System;
using System.ComponentModel;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;
using Daldevel.AvaloniaControls.MarkupExtensions;
using Ursa.Controls;
#pragma warning disable 436
#nullable enable
namespace Daldevel.AvaloniaTheme.MacOS.Internal
{
    internal partial class MacOsTheme : Avalonia.Styling.Styles
    {
        private partial class XamlBuilders
        {
            /// <summary>
            /// Looks up DefaultCloseIcon through StaticResourceExtension, so the value is resolved
            /// once here and returned as whatever object that resource holds.
            /// </summary>
            public static object BuildClosableTagCloseIconGlyph(IServiceProvider serviceProvider)
            {
                CompiledAvaloniaXaml.XamlIlContext.Context<MacOsTheme> context = CreateContext(serviceProvider);
                return new StaticResourceExtension()
                {
                    ResourceKey = "DefaultCloseIcon"
                }.ProvideValue(context);
            }

            /// <summary>
            /// Creates a SolidColorBrush whose Color follows the InputBorderColor resource through
            /// a dynamic binding, so the brush updates whenever that resource changes.
            /// </summary>
            public static object BuildClosableTagBorderBrush(IServiceProvider serviceProvider)
            {
                CompiledAvaloniaXaml.XamlIlContext.Context<MacOsTheme> context = CreateContext(serviceProvider);
                SolidColorBrush brush = new SolidColorBrush();
                // The brush is pushed as the current parent so the dynamic resource resolves from
                // the brush's position; the PopParent further down must balance this push.
                context.PushParent(brush);
                DynamicResourceExtension colorResource = new DynamicResourceExtension("InputBorderColor");
                // The extension is told it targets a Color so it produces a binding for that
                // property type; the target is reset to null at once so it does not leak into
                // later lookups on this context.
                context.ProvideTargetProperty = SolidColorBrush.ColorProperty;
                IBinding colorBinding = colorResource.ProvideValue(context);
                context.ProvideTargetProperty = null;
                // DynamicResourceExtension returns an IBinding rather than a color, so it is
                // attached with Bind instead of being assigned to Color.
                AvaloniaObjectExtensions.Bind(brush, SolidColorBrush.ColorProperty, colorBinding, null);
                context.PopParent();
                return brush;
            }

            /// <summary>
            /// Same pattern as BuildClosableTagBorderBrush, bound to ClosableTagBackgroundColor.
            /// </summary>
            public static object BuildClosableTagBackgroundBrush(IServiceProvider serviceProvider)
            {
                CompiledAvaloniaXaml.XamlIlContext.Context<MacOsTheme> context = CreateContext(serviceProvider);
                SolidColorBrush brush = new SolidColorBrush();
                context.PushParent(brush);
                DynamicResourceExtension colorResource = new DynamicResourceExtension("ClosableTagBackgroundColor");
                context.ProvideTargetProperty = SolidColorBrush.ColorProperty;
                IBinding colorBinding = colorResource.ProvideValue(context);
                context.ProvideTargetProperty = null;
                AvaloniaObjectExtensions.Bind(brush, SolidColorBrush.ColorProperty, colorBinding, null);
                context.PopParent();
                return brush;
            }

            /// <summary>
            /// Same pattern as BuildClosableTagBorderBrush, bound to TextForegroundColor.
            /// </summary>
            public static object BuildClosableTagForegroundBrush(IServiceProvider serviceProvider)
            {
                CompiledAvaloniaXaml.XamlIlContext.Context<MacOsTheme> context = CreateContext(serviceProvider);
                SolidColorBrush brush = new SolidColorBrush();
                context.PushParent(brush);
                DynamicResourceExtension colorResource = new DynamicResourceExtension("TextForegroundColor");
                context.ProvideTargetProperty = SolidColorBrush.ColorProperty;
                IBinding colorBinding = colorResource.ProvideValue(context);
                context.ProvideTargetProperty = null;
                AvaloniaObjectExtensions.Bind(brush, SolidColorBrush.ColorProperty, colorBinding, null);
                context.PopParent();
                return brush;
            }

            /// <summary>
            /// Builds the ControlTheme for ClosableTag: fixed layout setters, three brush setters
            /// that track resources, and a Template setter. Setters are added in this order, and
            /// the theme is popped off the parent stack last.
            /// </summary>
            public static unsafe object BuildClosableTagTheme(IServiceProvider serviceProvider)
            {
                CompiledAvaloniaXaml.XamlIlContext.Context<MacOsTheme> context = CreateContext(serviceProvider);
                ControlTheme theme = new ControlTheme();
                context.PushParent(theme);
                theme.TargetType = typeof(ClosableTag);
                theme.Add(new Setter
                {
                    Property = Layoutable.VerticalAlignmentProperty,
                    Value = VerticalAlignment.Stretch
                });

                Setter foregroundSetter = new Setter();
                context.PushParent(foregroundSetter);
                foregroundSetter.Property = TemplatedControl.ForegroundProperty;
                // The setter's Value is a binding, not a brush, so a change to the
                // ClosableTagForeground resource reaches every styled tag without the theme being
                // rebuilt.
                DynamicResourceExtension foregroundResource = new DynamicResourceExtension("ClosableTagForeground");
                // Setter values use the helper's SetterValueProperty as the extension target,
                // unlike the brushes above, which target Color directly.
                context.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                IBinding foregroundBinding = foregroundResource.ProvideValue(context);
                context.ProvideTargetProperty = null;
                foregroundSetter.Value = foregroundBinding;
                context.PopParent();
                theme.Add(foregroundSetter);

                Setter backgroundSetter = new Setter();
                context.PushParent(backgroundSetter);
                backgroundSetter.Property = TemplatedControl.BackgroundProperty;
                DynamicResourceExtension backgroundResource = new DynamicResourceExtension("ClosableTagBackground");
                context.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                IBinding backgroundBinding = backgroundResource.ProvideValue(context);
                context.ProvideTargetProperty = null;
                backgroundSetter.Value = backgroundBinding;
                context.PopParent();
                theme.Add(backgroundSetter);

                Setter borderBrushSetter = new Setter();
                context.PushParent(borderBrushSetter);
                borderBrushSetter.Property = TemplatedControl.BorderBrushProperty;
                DynamicResourceExtension borderBrushResource = new DynamicResourceExtension("ClosableTagBorder");
                context.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                IBinding borderBrushBinding = borderBrushResource.ProvideValue(context);
                context.ProvideTargetProperty = null;
                borderBrushSetter.Value = borderBrushBinding;
                context.PopParent();
                theme.Add(borderBrushSetter);

                // Vertical space worked through: the template's 1px margin and this 1px border
                // together use 4px of the 16px minimum, so the dock panel keeps at least 12px even
                // when Content is empty.
                theme.Add(new Setter
                {
                    Property = Layoutable.MinHeightProperty,
                    Value = 16d
                });
                theme.Add(new Setter
                {
                    Property = TemplatedControl.BorderThicknessProperty,
                    Value = new Thickness(1d, 1d, 1d, 1d)
                });
                // Feeds the template's ContentPresenter, which binds its VerticalAlignment to this
                // property, so tag text is centred inside the stretched tag.
                theme.Add(new Setter
                {
                    Property = ContentControl.VerticalContentAlignmentProperty,
                    Value = VerticalAlignment.Center
                });

                // The template content is a deferred factory pointing at BuildClosableTagTemplate, so a fresh
                // visual tree is created for every templated control instead of one shared
                // instance.
                Setter templateSetter = new Setter();
                context.PushParent(templateSetter);
                templateSetter.Property = TemplatedControl.TemplateProperty;
                ControlTemplate template = new ControlTemplate();
                context.PushParent(template);
                // The template is typed to ClosableTag, the same as the theme, which the
                // template's bindings to ClosableTag.CommandProperty rely on.
                template.TargetType = typeof(ClosableTag);
                // The static method's address is cast to an IntPtr and handed over together with
                // the current context.
                template.Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>((IntPtr)(delegate*<IServiceProvider, object>)(&BuildClosableTagTemplate), context);
                context.PopParent();
                templateSetter.Value = template;
                context.PopParent();
                theme.Add(templateSetter);
                // Balances the PushParent of the theme made at the start of the method; an
                // unbalanced stack would leave the theme as parent for whatever uses this context
                // next.
                context.PopParent();
                return theme;
            }

            /// <summary>
            /// Builds Border &gt; DockPanel &gt; [PART_CloseButton docked right, ContentPresenter
            /// filling the rest]. Each child is added to its parent before it is configured, and
            /// EndInit runs innermost first: button, presenter, dock panel, then root.
            /// </summary>
            public static object BuildClosableTagTemplate(IServiceProvider serviceProvider)
            {
                CompiledAvaloniaXaml.XamlIlContext.Context<MacOsTheme> context = CreateContext(serviceProvider);
                // The root is recorded on the context before anything else so that the name
                // registration and resource lookups below run against this tree.
                context.IntermediateRoot = new Border();
                object root = context.IntermediateRoot;
                ((ISupportInitialize)root).BeginInit();
                Border border = (Border)root;
                context.PushParent(border);
                // Values are set at Template priority, so a style targeting these template parts
                // can still override them.
                border.SetValue<Thickness>(Layoutable.MarginProperty, new Thickness(1d, 1d, 1d, 1d), BindingPriority.Template);
                // Horizontal layout: 8px of padding left of the text, then 4px margin before the
                // close button, then 4px of padding after it, each inside the 1px border and 1px
                // margin.
                border.SetValue<Thickness>(Decorator.PaddingProperty, new Thickness(8d, 0d, 4d, 0d), BindingPriority.Template);
                // The three TemplateBindings forward the theme's Background, BorderBrush and
                // BorderThickness setters, or local values on the tag, onto this Border.
                AvaloniaObjectExtensions.Bind(border, Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty).ProvideValue(), null);
                AvaloniaObjectExtensions.Bind(border, Border.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty).ProvideValue(), null);
                AvaloniaObjectExtensions.Bind(border, Border.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty).ProvideValue(), null);
                border.SetValue<CornerRadius>(Border.CornerRadiusProperty, new CornerRadius(3d, 3d, 3d, 3d), BindingPriority.Template);

                DockPanel dockPanel = new DockPanel();
                ((ISupportInitialize)dockPanel).BeginInit();
                border.Child = dockPanel;
                context.PushParent(dockPanel);
                // With LastChildFill on, the child added last, the ContentPresenter, takes all
                // width left after the right-docked button, so the children must be added in this
                // order.
                dockPanel.SetValue<bool>(DockPanel.LastChildFillProperty, true, BindingPriority.Template);

                Button closeButton = new Button();
                ((ISupportInitialize)closeButton).BeginInit();
                dockPanel.Children.Add(closeButton);
                context.PushParent(closeButton);
                string closeButtonName;
                // The name is assigned and registered in the template's name scope in one step, so
                // PART_CloseButton can be found by name lookup on the applied template.
                closeButton.Name = closeButtonName = "PART_CloseButton";
                context.AvaloniaNameScope.Register(closeButtonName, closeButton);
                // The button's theme comes from the InnerIconButton resource through a dynamic
                // binding, so it follows that resource if it changes.
                DynamicResourceExtension themeResource = new DynamicResourceExtension("InnerIconButton");
                context.ProvideTargetProperty = StyledElement.ThemeProperty;
                IBinding themeBinding = themeResource.ProvideValue(context);
                context.ProvideTargetProperty = null;
                AvaloniaObjectExtensions.Bind(closeButton, StyledElement.ThemeProperty, themeBinding, null);
                closeButton.SetValue<Dock>(DockPanel.DockProperty, Dock.Right, BindingPriority.Template);
                // Neither tabbing nor clicking moves keyboard focus onto the close button.
                closeButton.SetValue<bool>(InputElement.IsTabStopProperty, false, BindingPriority.Template);
                closeButton.SetValue<bool>(InputElement.FocusableProperty, false, BindingPriority.Template);
                closeButton.SetValue<Thickness>(Layoutable.MarginProperty, new Thickness(4d, 0d, 0d, 0d), BindingPriority.Template);
                // Clicking invokes the tag's own Command, so what closing does is decided by
                // whoever sets ClosableTag.Command.
                AvaloniaObjectExtensions.Bind(closeButton, Button.CommandProperty, new TemplateBinding(ClosableTag.CommandProperty).ProvideValue(), null);
                // A TemplateBinding with no property yields the templated control itself, so the
                // command receives the ClosableTag instance as its parameter.
                CompiledAvaloniaXaml.XamlDynamicSetters.SetCommandParameter(closeButton, BindingPriority.Template, new TemplateBinding().ProvideValue());
                // A static lookup: the icon is resolved once, when this template instance is
                // built, and does not track later changes to the ClosableTagCloseIconGlyph
                // resource.
                StaticResourceExtension iconResource = new StaticResourceExtension("ClosableTagCloseIconGlyph");
                context.ProvideTargetProperty = ContentControl.ContentProperty;
                object icon = iconResource.ProvideValue(context);
                context.ProvideTargetProperty = null;
                CompiledAvaloniaXaml.XamlDynamicSetters.SetContent(closeButton, BindingPriority.Template, icon);
                context.PopParent();
                ((ISupportInitialize)closeButton).EndInit();

                ContentPresenter presenter = new ContentPresenter();
                ((ISupportInitialize)presenter).BeginInit();
                dockPanel.Children.Add(presenter);
                AvaloniaObjectExtensions.Bind(presenter, Layoutable.VerticalAlignmentProperty, new TemplateBinding(ContentControl.VerticalContentAlignmentProperty).ProvideValue(), null);
                // Content and ContentTemplate are forwarded from the tag, so whatever is placed in
                // the tag is shown here, to the left of the close button.
                CompiledAvaloniaXaml.XamlDynamicSetters.SetContent(presenter, BindingPriority.Template, new TemplateBinding(ContentControl.ContentProperty).ProvideValue());
                AvaloniaObjectExtensions.Bind(presenter, ContentPresenter.ContentTemplateProperty, new TemplateBinding(ContentControl.ContentTemplateProperty).ProvideValue(), null);
                // Font size is fixed at 12 at Template priority instead of being forwarded from
                // the tag; Foreground, by contrast, is forwarded on the next line.
                presenter.SetValue<double>(ContentPresenter.FontSizeProperty, 12d, BindingPriority.Template);
                AvaloniaObjectExtensions.Bind(presenter, ContentPresenter.ForegroundProperty, new TemplateBinding(TemplatedControl.ForegroundProperty).ProvideValue(), null);
                // Text that does not fit the remaining width is cut with a character ellipsis, and
                // the close button keeps its space because it is docked first.
                presenter.SetValue<TextTrimming>(ContentPresenter.TextTrimmingProperty, TextTrimming.CharacterEllipsis, BindingPriority.Template);
                ((ISupportInitialize)presenter).EndInit();

                // These two pops balance the pushes of the dock panel and the border, in reverse
                // order.
                context.PopParent();
                ((ISupportInitialize)dockPanel).EndInit();
                context.PopParent();
                ((ISupportInitialize)root).EndInit();
                return root;
            }

            /// <summary>
            /// Looks up the resource keyed by the ClosableTag type, that is, a theme registered
            /// under the type itself rather than under a string key. It resolves once, through
            /// StaticResourceExtension.
            /// </summary>
            public static object BuildClosableTagThemeReference(IServiceProvider serviceProvider)
            {
                CompiledAvaloniaXaml.XamlIlContext.Context<MacOsTheme> context = CreateContext(serviceProvider);
                return new StaticResourceExtension()
                {
                    ResourceKey = typeof(ClosableTag)
                }.ProvideValue(context);
            }

            /// <summary>
            /// Builds a ControlTheme for ToggleButton with background and border brushes from
            /// WindowActiveResourceTogglerExtension, a dynamic border thickness, a static corner
            /// radius, a deferred template and a disabled-state style.
            /// </summary>
            public static unsafe object BuildPopUpToggleButtonTheme(IServiceProvider serviceProvider)
            {
                CompiledAvaloniaXaml.XamlIlContext.Context<MacOsTheme> context = CreateContext(serviceProvider);
                ControlTheme theme = new ControlTheme();
                context.PushParent(theme);
                theme.TargetType = typeof(ToggleButton);

                Setter backgroundSetter = new Setter();
                context.PushParent(backgroundSetter);
                backgroundSetter.Property = TemplatedControl.BackgroundProperty;
                // The extension gets two brush resource keys, and its ProvideValue result is
                // stored as the setter value unchanged, typed as object rather than IBinding.
                WindowActiveResourceTogglerExtension backgroundToggler = new WindowActiveResourceTogglerExtension("ControlBackgroundAccentRaisedBrush", "ControlBackgroundHighBrush");
                context.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                object background = backgroundToggler.ProvideValue(context);
                context.ProvideTargetProperty = null;
                backgroundSetter.Value = background;
                context.PopParent();
                theme.Add(backgroundSetter);

                Setter borderBrushSetter = new Setter();
                context.PushParent(borderBrushSetter);
                borderBrushSetter.Property = TemplatedControl.BorderBrushProperty;
                WindowActiveResourceTogglerExtension borderBrushToggler = new WindowActiveResourceTogglerExtension("ControlBorderAccentBrush", "ControlBorderBrush");
                context.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                object borderBrush = borderBrushToggler.ProvideValue(context);
                context.ProvideTargetProperty = null;
                borderBrushSetter.Value = borderBrush;
                context.PopParent();
                theme.Add(borderBrushSetter);

                Setter borderThicknessSetter = new Setter();
                context.PushParent(borderThicknessSetter);
                borderThicknessSetter.Property = TemplatedControl.BorderThicknessProperty;
                // A dynamic lookup, so the thickness follows later changes to
                // ControlBorderThickness, unlike the corner radius below.
                DynamicResourceExtension borderThicknessResource = new DynamicResourceExtension("ControlBorderThickness");
                context.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                IBinding borderThicknessBinding = borderThicknessResource.ProvideValue(context);
                context.ProvideTargetProperty = null;
                borderThicknessSetter.Value = borderThicknessBinding;
                context.PopParent();
                theme.Add(borderThicknessSetter);

                Setter cornerRadiusSetter = new Setter();
                context.PushParent(cornerRadiusSetter);
                cornerRadiusSetter.Property = TemplatedControl.CornerRadiusProperty;
                // A static lookup: SelectionCornerRadius is read once while the theme is built.
                StaticResourceExtension cornerRadiusResource = new StaticResourceExtension("SelectionCornerRadius");
                context.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                object cornerRadius = cornerRadiusResource.ProvideValue(context);
                context.ProvideTargetProperty = null;
                cornerRadiusSetter.Value = cornerRadius;
                context.PopParent();
                theme.Add(cornerRadiusSetter);

                Setter templateSetter = new Setter();
                context.PushParent(templateSetter);
                templateSetter.Property = TemplatedControl.TemplateProperty;
                ControlTemplate template = new ControlTemplate();
                context.PushParent(template);
                // Unlike the ClosableTag template, no TargetType is set on this ControlTemplate.
                template.Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>((IntPtr)(delegate*<IServiceProvider, object>)(&BuildPopUpToggleButtonTemplate), context);
                context.PopParent();
                templateSetter.Value = template;
                context.PopParent();
                theme.Add(templateSetter);

                // The selector is the nesting selector plus the :disabled pseudo-class, so
                // everything added to this style applies only while the toggle button is disabled.
                Style disabledStyle = new Style() { Selector = Selectors.Class(Selectors.Nesting(null), ":disabled") };
                // The selector reaches into the template, so the template built by BuildPopUpToggleButtonTemplate must
                // contain a Border named PART_Border or this style has no effect.
                Style borderStyle = new Style() { Selector = Selectors.Name(Selectors.OfType(Selectors.Template(Selectors.Nesting(null)), typeof(Border)), "PART_Border") };
                // ImmutableSolidColorBrush reads the uint as ARGB; its alpha byte is zero, so the
                // disabled border paints a fully transparent background.
                borderStyle.Add(new Setter
                {
                    Property = Border.BackgroundProperty,
                    Value = new ImmutableSolidColorBrush(0x00FFFFFFu)
                });
                // The border brush is also fully transparent, so a disabled toggle shows no
                // outline even though the theme setters above still supply BorderThickness.
                borderStyle.Add(new Setter
                {
                    Property = Border.BorderBrushProperty,
                    Value = new ImmutableSolidColorBrush(0x00FFFFFFu)
                });
                // The template-part style is nested inside the disabled style, so its selector is
                // combined with :disabled rather than applying on its own.
                disabledStyle.Add(borderStyle);
                theme.Add(disabledStyle);
                // Balances the PushParent of the theme; the setter pushes above are each popped
                // before their setter is added.
                context.PopParent();
                return theme;
            }
        }
    }
}

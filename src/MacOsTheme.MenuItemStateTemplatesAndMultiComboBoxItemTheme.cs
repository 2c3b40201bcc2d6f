/*
 * Builds several pieces of the macOS theme: an empty Separator for separator menu items, a
 * check-mark Path and a radio-dot Ellipse whose fill follows the enclosing MenuItem's Foreground,
 * and a ControlTheme for MultiComboBoxItem. Each builder gets a XAML context from the service
 * provider and brackets every element with PushParent/PopParent, so markup extensions can see the
 * object they are nested in. ProvideTargetProperty is set only around each ProvideValue call and
 * cleared right after it. Root visuals are wrapped in BeginInit/EndInit. The MultiComboBoxItem
 * theme takes its template from BuildMultiComboBoxItemTemplate, and its state styles reach into
 * that template's parts named "RootPanel", "CheckMark" and "PART_ContentPresenter".
 */
using System;
using CompiledAvaloniaXaml;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Media;
using Avalonia.Metadata;
using Avalonia.Styling;
using Avalonia.Controls.Templates;
using Avalonia.Controls.Converters;
using Daldevel.AvaloniaControls.Controls;
using Avalonia.Platform;

namespace Daldevel.AvaloniaTheme.MacOS.Internal;

    internal partial class MacOsTheme : Avalonia.Styling.Styles
    {
        private partial class XamlBuilders
        {
            /// <summary>
            /// Returns a fresh Separator with no properties set, still passing it through the
            /// BeginInit/EndInit pair like the other builders; each call yields a new instance.
            /// </summary>
            public static object BuildSeparatorMenuItemTemplate(System.IServiceProvider @as)
            {
                CompiledAvaloniaXaml.XamlIlContext.Context<MacOsTheme> @tmp = CreateContext(@as);
                @tmp.IntermediateRoot = new Avalonia.Controls.Separator();
                object obj = @tmp.IntermediateRoot;
                ((System.ComponentModel.ISupportInitialize)obj).BeginInit();
                ((System.ComponentModel.ISupportInitialize)obj).EndInit();
                return obj;
            }

            /// <summary>
            /// Returns a 10x10 Path named "ToggleCheckMark" whose geometry comes from the
            /// "CheckMarkPath" resource and whose fill tracks the Foreground of the nearest
            /// MenuItem ancestor, so the mark recolours together with the item text.
            /// </summary>
            public static object BuildMenuItemCheckMark(System.IServiceProvider @as)
            {
                CompiledAvaloniaXaml.XamlIlContext.Context<MacOsTheme> @tmp = CreateContext(@as);
                @tmp.IntermediateRoot = new Avalonia.Controls.Shapes.Path();
                object obj = @tmp.IntermediateRoot;
                ((System.ComponentModel.ISupportInitialize)obj).BeginInit();
                Avalonia.Controls.Shapes.Path @_rootItem = (Avalonia.Controls.Shapes.Path)obj;
                // Makes the Path the current parent while its bindings and resources are resolved,
                // so the extensions below see it as their target object; popped just before
                // EndInit.
                @tmp.PushParent(@_rootItem);
                object obj2 = obj;
                Avalonia.Controls.Shapes.Path path3 = @_rootItem;
                ((Avalonia.StyledElement)@_rootItem).Name = "ToggleCheckMark";
                object obj3 = @_rootItem;
                // Registering the name in the context's name scope is what lets "ToggleCheckMark"
                // be found by name from the surrounding template; setting Name alone does not add
                // it to a scope.
                @tmp.AvaloniaNameScope.Register("ToggleCheckMark", obj3);
                Avalonia.Controls.Shapes.Path path = path3;
                AvaloniaProperty brush = Avalonia.Controls.Shapes.Shape.FillProperty;
                // "$parent[MenuItem]" walks up the visual ancestors to the first MenuItem, so the
                // binding can only produce a value once this Path sits inside a MenuItem's tree.
                ReflectionBindingExtension reflectionBindingExtension = new ReflectionBindingExtension("$parent[MenuItem].Foreground");
                // The target property is exposed only during ProvideValue and reset to null
                // afterwards, so the next extension resolved on this context does not see a stale
                // target.
                @tmp.ProvideTargetProperty = Avalonia.Controls.Shapes.Shape.FillProperty;
                Binding value = reflectionBindingExtension.ProvideValue(@tmp);
                @tmp.ProvideTargetProperty = null;
                Avalonia.AvaloniaObjectExtensions.Bind(path, brush, value);
                // Width, height, alignment and stretch are all set at Template priority; a local
                // value set on the Path still overrides them.
                path3.SetValue<double>(Avalonia.Layout.Layoutable.WidthProperty, 10.0, BindingPriority.Template);
                path3.SetValue<double>(Avalonia.Layout.Layoutable.HeightProperty, 10.0, BindingPriority.Template);
                path3.SetValue<HorizontalAlignment>(Avalonia.Layout.Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center, BindingPriority.Template);
                path3.SetValue<VerticalAlignment>(Avalonia.Layout.Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
                // Fill stretching scales whatever geometry the resource holds into the 10x10 box,
                // ignoring its aspect ratio: a 20 by 14 geometry is scaled by 0.5 horizontally and
                // about 0.714 vertically.
                path3.SetValue<Stretch>(Avalonia.Controls.Shapes.Shape.StretchProperty, Stretch.Fill, BindingPriority.Template);
                AvaloniaProperty data = Avalonia.Controls.Shapes.Path.DataProperty;
                // A dynamic resource keeps Data tied to "CheckMarkPath", so replacing that
                // resource later, for example on a theme variant change, updates the mark without
                // rebuilding it.
                DynamicResourceExtension dynamicResourceExtension = new DynamicResourceExtension("CheckMarkPath");
                @tmp.ProvideTargetProperty = Avalonia.Controls.Shapes.Path.DataProperty;
                IBinding value2 = dynamicResourceExtension.ProvideValue(@tmp);
                @tmp.ProvideTargetProperty = null;
                Avalonia.AvaloniaObjectExtensions.Bind(path, data, value2);
                @tmp.PopParent();
                ((System.ComponentModel.ISupportInitialize)obj2).EndInit();
                return obj;
            }

            /// <summary>
            /// Returns an unnamed 8x8 Ellipse used as the radio indicator; like the check mark, its
            /// fill follows the nearest MenuItem's Foreground.
            /// </summary>
            public static object BuildMenuItemRadioDot(System.IServiceProvider @as)
            {
                CompiledAvaloniaXaml.XamlIlContext.Context<MacOsTheme> @tmp = CreateContext(@as);
                @tmp.IntermediateRoot = new Avalonia.Controls.Shapes.Ellipse();
                object obj = @tmp.IntermediateRoot;
                ((System.ComponentModel.ISupportInitialize)obj).BeginInit();
                Avalonia.Controls.Shapes.Ellipse @_rootItem = (Avalonia.Controls.Shapes.Ellipse)obj;
                @tmp.PushParent(@_rootItem);
                object obj2 = obj;
                Avalonia.Controls.Shapes.Ellipse ellipse = @_rootItem;
                Avalonia.Controls.Shapes.Ellipse ellipse2 = @_rootItem;
                AvaloniaProperty brush = Avalonia.Controls.Shapes.Ellipse.FillProperty;
                ReflectionBindingExtension reflectionBindingExtension = new ReflectionBindingExtension("$parent[MenuItem].Foreground");
                @tmp.ProvideTargetProperty = Avalonia.Controls.Shapes.Ellipse.FillProperty;
                Binding value = reflectionBindingExtension.ProvideValue(@tmp);
                @tmp.ProvideTargetProperty = null;
                Avalonia.AvaloniaObjectExtensions.Bind(ellipse2, brush, value);
                // The 4-unit margin on each side plus the 8x8 size gives a 16x16 layout slot (4 +
                // 8 + 4 in each direction), with the dot centred in it.
                ellipse.SetValue<Thickness>(Avalonia.Layout.Layoutable.MarginProperty, new Thickness(4.0, 4.0, 4.0, 4.0), BindingPriority.Template);
                ellipse.SetValue<double>(Avalonia.Layout.Layoutable.WidthProperty, 8.0, BindingPriority.Template);
                ellipse.SetValue<double>(Avalonia.Layout.Layoutable.HeightProperty, 8.0, BindingPriority.Template);
                @tmp.PopParent();
                ((System.ComponentModel.ISupportInitialize)obj2).EndInit();
                return obj;
            }

            /// <summary>
            /// Assembles the MultiComboBoxItem ControlTheme: plain setters first, then nested
            /// styles for the selected, pointer-over, focused and disabled states. The theme object
            /// itself stays pushed as parent for the whole method.
            /// </summary>
            public static unsafe object BuildMultiComboBoxItemTheme(System.IServiceProvider @as)
            {
                CompiledAvaloniaXaml.XamlIlContext.Context<MacOsTheme> @tmp = CreateContext(@as);
                ControlTheme theme = new ControlTheme();
                ControlTheme @_rootItem = theme;
                @tmp.PushParent(@_rootItem);
                // The theme only applies to controls of this type; the nested styles below use
                // Nesting(null), which stands for the themed MultiComboBoxItem itself.
                @_rootItem.TargetType = typeof(MultiComboBoxItem);
                ControlTheme controlTheme = @_rootItem;
                ((StyleBase)@_rootItem).Add(new Avalonia.Styling.Setter
                {
                    Property = Avalonia.Controls.Control.FocusAdornerProperty,
                    Value = null
                });
                ((StyleBase)controlTheme).Add(new Avalonia.Styling.Setter
                {
                    Property = TemplatedControl.PaddingProperty,
                    Value = new Thickness(0, 0, 0, 0)
                });
                ControlTheme item3 = controlTheme;
                // Resource-backed setters follow one pattern: push the Setter as parent, point
                // ProvideTargetProperty at Setter.Value, let DynamicResourceExtension produce an
                // IBinding, then pop. The value stays a binding, so "ComboBoxItemMargin" is looked
                // up per item when the setter applies.
                Avalonia.Styling.Setter setter = new Avalonia.Styling.Setter();
                Avalonia.Styling.Setter pTop = setter;
                @tmp.PushParent(pTop);
                setter.Property = Layoutable.MarginProperty;
                Avalonia.Styling.Setter setter2 = pTop;
                DynamicResourceExtension dynamicResourceExtension = new DynamicResourceExtension("ComboBoxItemMargin");
                @tmp.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
                IBinding value = dynamicResourceExtension.ProvideValue(@tmp);
                @tmp.ProvideTargetProperty = null;
                setter2.Value = value;
                @tmp.PopParent();
                ((StyleBase)item3).Add(setter);
                ((StyleBase)controlTheme).Add(new Avalonia.Styling.Setter
                {
                    Property = Layoutable.HorizontalAlignmentProperty,
                    Value = HorizontalAlignment.Stretch
                });
                ((StyleBase)controlTheme).Add(new Avalonia.Styling.Setter
                {
                    Property = ContentControl.HorizontalContentAlignmentProperty,
                    Value = HorizontalAlignment.Left
                });
                ControlTheme item2 = controlTheme;
                Avalonia.Styling.Setter setter3 = new Avalonia.Styling.Setter();
                setter = setter3;
                @tmp.PushParent(setter);
                setter.Property = TemplatedControl.CornerRadiusProperty;
                Avalonia.Styling.Setter pTop3 = setter;
                DynamicResourceExtension dynamicResourceExtension2 = new DynamicResourceExtension("ControlCornerRadius");
                @tmp.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
                IBinding value2 = dynamicResourceExtension2.ProvideValue(@tmp);
                @tmp.ProvideTargetProperty = null;
                pTop3.Value = value2;
                @tmp.PopParent();
                ((StyleBase)item2).Add(setter3);
                ControlTheme item = controlTheme;
                Avalonia.Styling.Setter setter4 = new Avalonia.Styling.Setter();
                setter = setter4;
                @tmp.PushParent(setter);
                setter.Property = TemplatedControl.FontSizeProperty;
                Avalonia.Styling.Setter pTop5 = setter;
                DynamicResourceExtension dynamicResourceExtension3 = new DynamicResourceExtension("ControlFontSize");
                @tmp.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
                IBinding value3 = dynamicResourceExtension3.ProvideValue(@tmp);
                @tmp.ProvideTargetProperty = null;
                pTop5.Value = value3;
                @tmp.PopParent();
                ((StyleBase)item).Add(setter4);
                ControlTheme item4 = controlTheme;
                Avalonia.Styling.Setter setter5 = new Avalonia.Styling.Setter();
                setter = setter5;
                @tmp.PushParent(setter);
                // ForegroundHighBrush is the default text colour; the pointer-over, focus and
                // disabled styles below recolour the content presenter on top of it.
                setter.Property = TemplatedControl.ForegroundProperty;
                Avalonia.Styling.Setter pTop7 = setter;
                DynamicResourceExtension dynamicResourceExtension4 = new DynamicResourceExtension("ForegroundHighBrush");
                @tmp.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
                IBinding value4 = dynamicResourceExtension4.ProvideValue(@tmp);
                @tmp.ProvideTargetProperty = null;
                pTop7.Value = value4;
                @tmp.PopParent();
                ((StyleBase)item4).Add(setter5);
                ((StyleBase)controlTheme).Add(new Avalonia.Styling.Setter
                {
                    Property = TemplatedControl.TemplateProperty,
                    Value = new FuncControlTemplate(BuildMultiComboBoxItemTemplate)
                });
                ControlTheme item5 = controlTheme;
                Style style = new Style();
                Style style2 = style;
                @tmp.PushParent(style2);
                // Matches the Path named "CheckMark" inside the template of an item that has the
                // :selected pseudo-class, and fills it with ForegroundHighBrush; unselected items
                // get no fill from this style.
                style2.Selector = Avalonia.Styling.Selectors.Name(Avalonia.Styling.Selectors.OfType(Avalonia.Styling.Selectors.Template(Avalonia.Styling.Selectors.Class(Avalonia.Styling.Selectors.Nesting(null), ":selected")), typeof(Path)), "CheckMark");
                Style style3 = style2;
                setter = new Avalonia.Styling.Setter();
                setter3 = setter;
                @tmp.PushParent(setter3);
                setter3.Property = Shape.FillProperty;
                @tmp.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
                setter.Value = new DynamicResourceExtension("ForegroundHighBrush").ProvideValue(@tmp);
                @tmp.ProvideTargetProperty = null;
                @tmp.PopParent();
                ((StyleBase)style3).Add(setter);
                @tmp.PopParent();
                ((StyleBase)item5).Add(style);
                ControlTheme item6 = controlTheme;
                Style style4 = new Style();
                style2 = style4;
                @tmp.PushParent(style2);
                // Pointer-over style with three children: RootPanel background, CheckMark fill for
                // selected items, and content presenter foreground. All three must be added before
                // this style is popped and attached to the theme.
                style2.Selector = Avalonia.Styling.Selectors.Class(Avalonia.Styling.Selectors.Nesting(null), ":pointerover");
                Style style5 = style2;
                Style style6 = style2;
                Style style7 = new Style();
                style2 = style7;
                @tmp.PushParent(style2);
                // The hover background is set on the templated Border named "RootPanel", not on
                // the item itself. The template built by BuildMultiComboBoxItemTemplate must keep a Border with that
                // name, or hover and focus show no background.
                style2.Selector = Avalonia.Styling.Selectors.Name(Avalonia.Styling.Selectors.OfType(Avalonia.Styling.Selectors.Template(Avalonia.Styling.Selectors.Nesting(null)), typeof(Border)), "RootPanel");
                Style style8 = style2;
                setter = new Avalonia.Styling.Setter();
                setter4 = setter;
                @tmp.PushParent(setter4);
                setter4.Property = Border.BackgroundProperty;
                @tmp.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
                setter.Value = new DynamicResourceExtension("ControlBackgroundAccentRaisedBrush").ProvideValue(@tmp);
                @tmp.ProvideTargetProperty = null;
                @tmp.PopParent();
                ((StyleBase)style8).Add(setter);
                @tmp.PopParent();
                ((StyleBase)style6).Add(style7);
                // style9 is the same pointer-over style, so this child combines both conditions:
                // the CheckMark turns accent-coloured only when the item is hovered and also
                // selected.
                Style style9 = style5;
                Style style10 = new Style();
                style2 = style10;
                @tmp.PushParent(style2);
                style2.Selector = Avalonia.Styling.Selectors.Name(Avalonia.Styling.Selectors.OfType(Avalonia.Styling.Selectors.Template(Avalonia.Styling.Selectors.Class(Avalonia.Styling.Selectors.Nesting(null), ":selected")), typeof(Path)), "CheckMark");
                Style style11 = style2;
                setter = new Avalonia.Styling.Setter();
                setter5 = setter;
                @tmp.PushParent(setter5);
                setter5.Property = Shape.FillProperty;
                @tmp.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
                setter.Value = new DynamicResourceExtension("ControlForegroundAccentHighBrush").ProvideValue(@tmp);
                @tmp.ProvideTargetProperty = null;
                @tmp.PopParent();
                ((StyleBase)style11).Add(setter);
                @tmp.PopParent();
                ((StyleBase)style9).Add(style10);
                // Unlike the check mark, the content recolouring on hover does not depend on
                // selection; any hovered item shows its text in ControlForegroundAccentHighBrush.
                Style style12 = new Style();
                style2 = style12;
                @tmp.PushParent(style2);
                style2.Selector = Avalonia.Styling.Selectors.Name(Avalonia.Styling.Selectors.OfType(Avalonia.Styling.Selectors.Template(Avalonia.Styling.Selectors.Nesting(null)), typeof(ContentPresenter)), "PART_ContentPresenter");
                Style style13 = style2;
                setter = new Avalonia.Styling.Setter();
                setter5 = setter;
                @tmp.PushParent(setter5);
                setter5.Property = ContentPresenter.ForegroundProperty;
                @tmp.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
                setter.Value = new DynamicResourceExtension("ControlForegroundAccentHighBrush").ProvideValue(@tmp);
                @tmp.ProvideTargetProperty = null;
                @tmp.PopParent();
                ((StyleBase)style13).Add(setter);
                @tmp.PopParent();
                ((StyleBase)style5).Add(style12);
                // Closes the pointer-over style, which was pushed before any of its three
                // children; the theme is again the current parent when the style is added.
                @tmp.PopParent();
                ((StyleBase)item6).Add(style4);
                ControlTheme item7 = controlTheme;
                Style style14 = new Style();
                style2 = style14;
                @tmp.PushParent(style2);
                Style style15 = style2;
                // The Or selector matches when the item has the :focus pseudo-class or when
                // IsFocused is true; either one triggers the same three changes as hover.
                style2.Selector = Avalonia.Styling.Selectors.Or(new System.Collections.Generic.List<Avalonia.Styling.Selector>
                {
                    Avalonia.Styling.Selectors.Class(Avalonia.Styling.Selectors.Nesting(null), ":focus"),
                    Avalonia.Styling.Selectors.PropertyEquals(Avalonia.Styling.Selectors.Nesting(null), InputElement.IsFocusedProperty, value: true)
                });
                Style style16 = style2;
                Style style17 = new Style();
                style2 = style17;
                @tmp.PushParent(style2);
                style2.Selector = Avalonia.Styling.Selectors.Name(Avalonia.Styling.Selectors.OfType(Avalonia.Styling.Selectors.Template(Avalonia.Styling.Selectors.Nesting(null)), typeof(Border)), "RootPanel");
                Style style18 = style2;
                setter = new Avalonia.Styling.Setter();
                setter3 = setter;
                @tmp.PushParent(setter3);
                setter3.Property = Border.BackgroundProperty;
                @tmp.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
                setter.Value = new DynamicResourceExtension("ControlBackgroundAccentRaisedBrush").ProvideValue(@tmp);
                @tmp.ProvideTargetProperty = null;
                @tmp.PopParent();
                ((StyleBase)style18).Add(setter);
                @tmp.PopParent();
                ((StyleBase)style16).Add(style17);
                // style19 is the focus style, so this CheckMark rule needs focus and :selected
                // together, just as the hover version needs pointer-over and :selected.
                Style style19 = style15;
                Style style20 = new Style();
                style2 = style20;
                @tmp.PushParent(style2);
                style2.Selector = Avalonia.Styling.Selectors.Name(Avalonia.Styling.Selectors.OfType(Avalonia.Styling.Selectors.Template(Avalonia.Styling.Selectors.Class(Avalonia.Styling.Selectors.Nesting(null), ":selected")), typeof(Path)), "CheckMark");
                Style style21 = style2;
                setter = new Avalonia.Styling.Setter();
                setter5 = setter;
                @tmp.PushParent(setter5);
                setter5.Property = Shape.FillProperty;
                @tmp.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
                setter.Value = new DynamicResourceExtension("ControlForegroundAccentHighBrush").ProvideValue(@tmp);
                @tmp.ProvideTargetProperty = null;
                @tmp.PopParent();
                ((StyleBase)style21).Add(setter);
                @tmp.PopParent();
                ((StyleBase)style19).Add(style20);
                // Focused items show their content in the accent foreground whether or not they
                // are selected.
                style2 = new Style();
                Style style22 = style2;
                @tmp.PushParent(style22);
                style2.Selector = Avalonia.Styling.Selectors.Name(Avalonia.Styling.Selectors.OfType(Avalonia.Styling.Selectors.Template(Avalonia.Styling.Selectors.Nesting(null)), typeof(ContentPresenter)), "PART_ContentPresenter");
                Style style23 = style22;
                setter = new Avalonia.Styling.Setter();
                setter4 = setter;
                @tmp.PushParent(setter4);
                setter4.Property = ContentPresenter.ForegroundProperty;
                @tmp.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
                setter.Value = new DynamicResourceExtension("ControlForegroundAccentHighBrush").ProvideValue(@tmp);
                @tmp.ProvideTargetProperty = null;
                @tmp.PopParent();
                ((StyleBase)style23).Add(setter);
                @tmp.PopParent();
                ((StyleBase)style15).Add(style22);
                // Pops the focus style after its three children; the parent stack is now back to
                // only the theme.
                @tmp.PopParent();
                ((StyleBase)item7).Add(style14);
                // Disabled items show their content in ForegroundLowBrush. This style is added
                // directly to the theme, not nested under hover or focus, so it applies whenever
                // :disabled is set.
                Style style24 = new Style();
                style2 = style24;
                @tmp.PushParent(style2);
                style2.Selector = Avalonia.Styling.Selectors.Name(Avalonia.Styling.Selectors.OfType(Avalonia.Styling.Selectors.Template(Avalonia.Styling.Selectors.Class(Avalonia.Styling.Selectors.Nesting(null), ":disabled")), typeof(ContentPresenter)), "PART_ContentPresenter");
                Style style25 = style2;
                setter = new Avalonia.Styling.Setter();
                setter3 = setter;
                @tmp.PushParent(setter3);
                setter3.Property = ContentPresenter.ForegroundProperty;
                @tmp.ProvideTargetProperty = XamlIlHelpers.SetterValueProperty();
                setter.Value = new DynamicResourceExtension("ForegroundLowBrush").ProvideValue(@tmp);
                @tmp.ProvideTargetProperty = null;
                @tmp.PopParent();
                ((StyleBase)style25).Add(setter);
                @tmp.PopParent();
                ((StyleBase)item4).Add(style24);
                // The last PopParent balances the push of the theme at the start; every push in
                // this method has a matching pop, so the context's parent stack ends at the depth
                // it started from.
                @tmp.PopParent();
                return theme;
            }
        }
    }

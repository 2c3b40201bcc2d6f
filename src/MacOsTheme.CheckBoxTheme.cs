/*
 * Builds the control theme for an Avalonia CheckBox. It first sets base values for brushes,
 * border, alignment, corner radius, font size and the template. It then adds nested styles for the
 * :focus-visible, :checked, :indeterminate, :pressed and :disabled states. One context from
 * CreateContext is passed through every step and keeps a stack of parents. Each object whose value
 * comes from a markup extension is pushed before that value is produced and popped after it. The
 * state styles reach into the template by element name. Their order matters: the disabled block
 * comes last, so its values win over those of the checked and indeterminate blocks.
 */
#pragma warning disable 1591
namespace Daldevel.AvaloniaTheme.MacOS.Internal
{
    partial class MacOsTheme : global::Avalonia.Styling.Styles
    {
        private partial class XamlBuilders
        {
            /// <summary>
            /// Returns the finished theme as object, and serviceProvider is its only input: every
            /// resource key and literal value is fixed here. The method is unsafe because the
            /// template content is passed below as a function pointer
            /// (&amp;BuildCheckBoxTemplateContent). Resources are not looked up yet. Each
            /// DynamicResourceExtension gives a value tied to its key, so the brushes follow
            /// whatever resources are in scope where the CheckBox lives.
            /// </summary>
            public static unsafe object BuildCheckBoxTheme(global::System.IServiceProvider serviceProvider)
            {
                // Every step below shares targetContext. Its parent stack must stay balanced: each
                // PushParent has a matching PopParent, and the theme pushed next is the last one
                // popped, just before return. A push with no matching pop would leave later markup
                // extensions seeing the wrong parent.
                var targetContext = CreateContext(serviceProvider);
                var theme = new global::Avalonia.Styling.ControlTheme();
                targetContext.PushParent(theme);
                // TargetType limits the theme to CheckBox. The TemplatedControl and ContentControl
                // properties set below still apply because CheckBox derives from both.
                theme.TargetType = typeof(global::Avalonia.Controls.CheckBox);
                // Each resource-based setter follows the same steps. Create the Setter, push it as
                // parent, point ProvideTargetProperty at Setter.Value, ask the extension for a
                // value, clear the target, assign the value, pop, then add the setter. obj3 is
                // reused as the current setter and is reassigned before each block, so no block
                // relies on its earlier value.
                var obj2 = new global::Avalonia.Styling.Setter();
                var obj3 = obj2;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Primitives.TemplatedControl.ForegroundProperty;
                var obj5 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("ForegroundHighBrush");
                // The extension reads this target from the context to learn that it is filling a
                // Setter's Value rather than a control property. Setting it back to default
                // straight after stops it from leaking into a later ProvideValue call that has a
                // different destination.
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var xamlIlValue = obj5.ProvideValue(targetContext);
                targetContext.ProvideTargetProperty = default;
                obj3.Value = xamlIlValue;
                targetContext.PopParent();
                theme.Add(obj2);
                var obj7 = new global::Avalonia.Styling.Setter();
                obj3 = obj7;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty;
                var obj9 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("CheckBoxBackgroundBrush");
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var xamlIlValue0 = obj9.ProvideValue(targetContext);
                targetContext.ProvideTargetProperty = default;
                obj3.Value = xamlIlValue0;
                targetContext.PopParent();
                theme.Add(obj7);
                var obj11 = new global::Avalonia.Styling.Setter();
                obj3 = obj11;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Primitives.TemplatedControl.BorderBrushProperty;
                var obj13 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("ControlBorderBrush");
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var xamlIlValue1 = obj13.ProvideValue(targetContext);
                targetContext.ProvideTargetProperty = default;
                obj3.Value = xamlIlValue1;
                targetContext.PopParent();
                theme.Add(obj11);
                var obj15 = new global::Avalonia.Styling.Setter();
                obj3 = obj15;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Primitives.TemplatedControl.BorderThicknessProperty;
                // The same ControlBorderThickness key is set again on the template's ControlBorder
                // in the disabled :checked and :indeterminate blocks further down.
                var obj17 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("ControlBorderThickness");
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var xamlIlValue2 = obj17.ProvideValue(targetContext);
                targetContext.ProvideTargetProperty = default;
                obj3.Value = xamlIlValue2;
                targetContext.PopParent();
                theme.Add(obj15);
                // Literal setters need no markup extension, so they skip the push, pop and
                // ProvideTargetProperty steps and use initializers. The control and its content
                // are both centred vertically and left-aligned horizontally. A value set locally
                // on a CheckBox still overrides these, because theme setters rank below local
                // values.
                theme.Add(new global::Avalonia.Styling.Setter() {
                    Property = global::Avalonia.Layout.Layoutable.VerticalAlignmentProperty,
                    Value = global::Avalonia.Layout.VerticalAlignment.Center
                });
                theme.Add(new global::Avalonia.Styling.Setter() {
                    Property = global::Avalonia.Controls.ContentControl.VerticalContentAlignmentProperty,
                    Value = global::Avalonia.Layout.VerticalAlignment.Center
                });
                theme.Add(new global::Avalonia.Styling.Setter() {
                    Property = global::Avalonia.Layout.Layoutable.HorizontalAlignmentProperty,
                    Value = global::Avalonia.Layout.HorizontalAlignment.Left
                });
                theme.Add(new global::Avalonia.Styling.Setter() {
                    Property = global::Avalonia.Controls.ContentControl.HorizontalContentAlignmentProperty,
                    Value = global::Avalonia.Layout.HorizontalAlignment.Left
                });
                var obj19 = new global::Avalonia.Styling.Setter();
                obj3 = obj19;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Primitives.TemplatedControl.CornerRadiusProperty;
                var obj21 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("CheckBoxCornerRadius");
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var xamlIlValue3 = obj21.ProvideValue(targetContext);
                targetContext.ProvideTargetProperty = default;
                obj3.Value = xamlIlValue3;
                targetContext.PopParent();
                theme.Add(obj19);
                var obj23 = new global::Avalonia.Styling.Setter();
                obj3 = obj23;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Primitives.TemplatedControl.FontSizeProperty;
                var obj25 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("ControlFontSize");
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var xamlIlValue4 = obj25.ProvideValue(targetContext);
                targetContext.ProvideTargetProperty = default;
                obj3.Value = xamlIlValue4;
                targetContext.PopParent();
                theme.Add(obj23);
                // FocusAdorner is set to null, so no separate adorner is drawn on focus. The
                // :focus-visible style further down recolours the template's FocusBorderElement
                // instead.
                theme.Add(new global::Avalonia.Styling.Setter() {
                    Property = global::Avalonia.Controls.Control.FocusAdornerProperty,
                    Value = null
                });
                // With ClipToBounds false, anything the template draws past the control's own
                // bounds stays visible instead of being cut off at the edge.
                theme.Add(new global::Avalonia.Styling.Setter() {
                    Property = global::Avalonia.Visual.ClipToBoundsProperty,
                    Value = false
                });
                // The template is one setter like the others, but its value is a ControlTemplate
                // whose Content is a factory rather than a built tree. The template is pushed as
                // parent while the factory is created, because the factory is handed targetContext
                // and so sees the template as the current parent.
                var obj27 = new global::Avalonia.Styling.Setter();
                obj3 = obj27;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Primitives.TemplatedControl.TemplateProperty;
                var obj29 = new global::Avalonia.Markup.Xaml.Templates.ControlTemplate();
                targetContext.PushParent(obj29);
                // The template body is built by BuildCheckBoxTemplateContent, which is called
                // lazily for each CheckBox instance. The names targeted below (ControlBorder,
                // FocusBorderElement, CheckMark, IndeterminateMark, PART_ContentPresenter) must
                // exist in that template, or those nested styles match nothing.
                obj29.Content = global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<global::Avalonia.Controls.Control>((global::System.IntPtr) (delegate* <global::System.IServiceProvider, object>)&BuildCheckBoxTemplateContent, targetContext);
                targetContext.PopParent();
                obj3.Value = obj29;
                targetContext.PopParent();
                theme.Add(obj27);
                // Nested styles use a second variable: obj32 is the current style and is
                // reassigned at each nested level. The outer style is saved first (obj33 here,
                // later obj41, obj58, obj75, obj88, obj107 and obj120), and inner styles are added
                // to that saved reference. Adding to obj32 after it has moved on would attach a
                // child to the wrong style.
                var obj31 = new global::Avalonia.Styling.Style();
                var obj32 = obj31;
                targetContext.PushParent(obj32);
                // Nesting(null) stands for the CheckBox the theme matched, so this selector reads
                // as "^:focus-visible". It relies on the pseudo-class Avalonia sets when focus
                // should be shown, such as focus from the keyboard.
                obj32.Selector = global::Avalonia.Styling.Selectors.Class(global::Avalonia.Styling.Selectors.Nesting(null), ":focus-visible");
                var obj33 = obj32;
                var obj34 = new global::Avalonia.Styling.Style();
                obj32 = obj34;
                targetContext.PushParent(obj32);
                // The selector reads "^ /template/ Border#FocusBorderElement": it steps into the
                // control's template and keeps only a Border named FocusBorderElement. Only that
                // border's BorderBrush changes, to FocusBorderBrush, and the CheckBox's own
                // properties stay as they are.
                obj32.Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Nesting(null)), typeof(global::Avalonia.Controls.Border)), "FocusBorderElement");
                var obj36 = new global::Avalonia.Styling.Setter();
                obj3 = obj36;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Border.BorderBrushProperty;
                var obj38 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("FocusBorderBrush");
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var xamlIlValue5 = obj38.ProvideValue(targetContext);
                targetContext.ProvideTargetProperty = default;
                obj3.Value = xamlIlValue5;
                targetContext.PopParent();
                obj32.Add(obj36);
                targetContext.PopParent();
                // The inner style joins the saved outer style (obj33). Only after its own
                // PopParent is the outer style added to the theme.
                obj33.Add(obj34);
                targetContext.PopParent();
                theme.Add(obj31);
                var obj40 = new global::Avalonia.Styling.Style();
                obj32 = obj40;
                targetContext.PushParent(obj32);
                // :checked changes the control's Background and also the template's ControlBorder.
                // A nested selector is relative: Nesting(null) inside it means the enclosing
                // selector, so the next level matches "^:checked /template/ Border#ControlBorder".
                obj32.Selector = global::Avalonia.Styling.Selectors.Class(global::Avalonia.Styling.Selectors.Nesting(null), ":checked");
                var obj41 = obj32;
                var obj43 = new global::Avalonia.Styling.Setter();
                obj3 = obj43;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty;
                // This value does not come from a dynamic resource. It comes from a
                // WindowActiveResourceTogglerExtension given two keys, the accent key first and
                // ControlBackgroundHighBrush second. Its result still fills Setter.Value through
                // the same ProvideTargetProperty steps.
                var obj45 = new global::Daldevel.AvaloniaControls.MarkupExtensions.WindowActiveResourceTogglerExtension("ControlBackgroundAccentRaisedBrush", "ControlBackgroundHighBrush");
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var obj46 = obj45.ProvideValue(targetContext);
                targetContext.ProvideTargetProperty = default;
                obj3.Value = obj46;
                targetContext.PopParent();
                obj32.Add(obj43);
                var obj48 = new global::Avalonia.Styling.Style();
                obj32 = obj48;
                targetContext.PushParent(obj32);
                obj32.Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Nesting(null)), typeof(global::Avalonia.Controls.Border)), "ControlBorder");
                var obj51 = new global::Avalonia.Styling.Setter();
                obj3 = obj51;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Border.BorderBrushProperty;
                var obj53 = new global::Daldevel.AvaloniaControls.MarkupExtensions.WindowActiveResourceTogglerExtension("ControlBorderAccentBrush", "ControlBorderBrush");
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var obj54 = obj53.ProvideValue(targetContext);
                targetContext.ProvideTargetProperty = default;
                obj3.Value = obj54;
                targetContext.PopParent();
                obj32.Add(obj51);
                // "0 0 Transparent" parses to a single shadow with zero X and Y offsets and a
                // transparent colour, so it draws nothing. An enabled checked box therefore shows
                // no shadow on ControlBorder. A disabled checked box gets
                // ControlBackgroundRecessedShadow from the later disabled block instead.
                obj32.Add(new global::Avalonia.Styling.Setter() {
                    Property = global::Avalonia.Controls.Border.BoxShadowProperty,
                    Value = global::Avalonia.Media.BoxShadows.Parse("0 0 Transparent")
                });
                targetContext.PopParent();
                obj41.Add(obj48);
                var obj55 = new global::Avalonia.Styling.Style() {
                    Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Nesting(null)), typeof(global::Avalonia.Controls.Shapes.Path)), "CheckMark")
                };
                // IsVisible on the CheckMark Path is only ever set to true here, and no setter in
                // this theme sets any mark to false. When :checked stops matching, this setter
                // stops applying and the mark returns to the value it has without this style.
                obj55.Add(new global::Avalonia.Styling.Setter() {
                    Property = global::Avalonia.Visual.IsVisibleProperty,
                    Value = true
                });
                obj41.Add(obj55);
                targetContext.PopParent();
                theme.Add(obj40);
                var obj57 = new global::Avalonia.Styling.Style();
                obj32 = obj57;
                targetContext.PushParent(obj32);
                // :indeterminate repeats the :checked block with the same keys and the same empty
                // shadow. The one difference is the mark it shows: the Rectangle named
                // IndeterminateMark instead of the CheckMark Path. Keeping the two blocks in step
                // keeps checked and indeterminate boxes looking alike.
                obj32.Selector = global::Avalonia.Styling.Selectors.Class(global::Avalonia.Styling.Selectors.Nesting(null), ":indeterminate");
                var obj58 = obj32;
                var obj60 = new global::Avalonia.Styling.Setter();
                obj3 = obj60;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty;
                var obj62 = new global::Daldevel.AvaloniaControls.MarkupExtensions.WindowActiveResourceTogglerExtension("ControlBackgroundAccentRaisedBrush", "ControlBackgroundHighBrush");
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var obj63 = obj62.ProvideValue(targetContext);
                targetContext.ProvideTargetProperty = default;
                obj3.Value = obj63;
                targetContext.PopParent();
                obj32.Add(obj60);
                var obj65 = new global::Avalonia.Styling.Style();
                obj32 = obj65;
                targetContext.PushParent(obj32);
                obj32.Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Nesting(null)), typeof(global::Avalonia.Controls.Border)), "ControlBorder");
                var obj68 = new global::Avalonia.Styling.Setter();
                obj3 = obj68;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Border.BorderBrushProperty;
                var obj70 = new global::Daldevel.AvaloniaControls.MarkupExtensions.WindowActiveResourceTogglerExtension("ControlBorderAccentBrush", "ControlBorderBrush");
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var obj71 = obj70.ProvideValue(targetContext);
                targetContext.ProvideTargetProperty = default;
                obj3.Value = obj71;
                targetContext.PopParent();
                obj32.Add(obj68);
                obj32.Add(new global::Avalonia.Styling.Setter() {
                    Property = global::Avalonia.Controls.Border.BoxShadowProperty,
                    Value = global::Avalonia.Media.BoxShadows.Parse("0 0 Transparent")
                });
                targetContext.PopParent();
                obj58.Add(obj65);
                var obj72 = new global::Avalonia.Styling.Style() {
                    Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Nesting(null)), typeof(global::Avalonia.Controls.Shapes.Rectangle)), "IndeterminateMark")
                };
                obj72.Add(new global::Avalonia.Styling.Setter() {
                    Property = global::Avalonia.Visual.IsVisibleProperty,
                    Value = true
                });
                obj58.Add(obj72);
                targetContext.PopParent();
                theme.Add(obj57);
                var obj74 = new global::Avalonia.Styling.Style();
                obj32 = obj74;
                targetContext.PushParent(obj32);
                // :pressed sets the Background of the template's ControlBorder directly instead of
                // the CheckBox's own Background. The control's Background value, for example from
                // :checked, is left as it was.
                obj32.Selector = global::Avalonia.Styling.Selectors.Class(global::Avalonia.Styling.Selectors.Nesting(null), ":pressed");
                var obj75 = obj32;
                var obj77 = new global::Avalonia.Styling.Style();
                obj32 = obj77;
                targetContext.PushParent(obj32);
                obj32.Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Nesting(null)), typeof(global::Avalonia.Controls.Border)), "ControlBorder");
                var obj79 = new global::Avalonia.Styling.Setter();
                obj3 = obj79;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Border.BackgroundProperty;
                var obj81 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("CheckBoxPressedBackgroundBrush");
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var xamlIlValue6 = obj81.ProvideValue(targetContext);
                targetContext.ProvideTargetProperty = default;
                obj3.Value = xamlIlValue6;
                targetContext.PopParent();
                obj32.Add(obj79);
                targetContext.PopParent();
                obj75.Add(obj77);
                var obj82 = new global::Avalonia.Styling.Style();
                obj32 = obj82;
                targetContext.PushParent(obj32);
                // Inside :pressed, ^ already means the pressed CheckBox, so this matches only
                // while the box is pressed and checked. For a pressed, checked box both nested
                // styles match, and this later one with CheckBoxPressedCheckedBackgroundBrush
                // takes effect. A pressed box that is unchecked or indeterminate gets only
                // CheckBoxPressedBackgroundBrush.
                obj32.Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Class(global::Avalonia.Styling.Selectors.Nesting(null), ":checked")), typeof(global::Avalonia.Controls.Border)), "ControlBorder");
                var obj84 = new global::Avalonia.Styling.Setter();
                obj3 = obj84;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Border.BackgroundProperty;
                var obj86 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("CheckBoxPressedCheckedBackgroundBrush");
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var xamlIlValue7 = obj86.ProvideValue(targetContext);
                targetContext.ProvideTargetProperty = default;
                obj3.Value = xamlIlValue7;
                targetContext.PopParent();
                obj32.Add(obj84);
                targetContext.PopParent();
                obj75.Add(obj82);
                targetContext.PopParent();
                theme.Add(obj74);
                var obj87 = new global::Avalonia.Styling.Style();
                obj32 = obj87;
                targetContext.PushParent(obj32);
                // The disabled block is added after the :checked, :indeterminate and :pressed
                // blocks, so it wins wherever it sets the same property as one of them. Example, a
                // disabled checked box: Background becomes ControlBackgroundDisabledHighBrush
                // instead of the toggler's value. ControlBorder's BorderBrush likewise becomes
                // ControlBorderDisabledBrush instead of the toggler's value.
                obj32.Selector = global::Avalonia.Styling.Selectors.Class(global::Avalonia.Styling.Selectors.Nesting(null), ":disabled");
                var obj88 = obj32;
                var obj90 = new global::Avalonia.Styling.Setter();
                obj3 = obj90;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty;
                var obj92 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("ControlBackgroundDisabledHighBrush");
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var xamlIlValue8 = obj92.ProvideValue(targetContext);
                targetContext.ProvideTargetProperty = default;
                obj3.Value = xamlIlValue8;
                targetContext.PopParent();
                obj32.Add(obj90);
                var obj94 = new global::Avalonia.Styling.Style();
                obj32 = obj94;
                targetContext.PushParent(obj32);
                obj32.Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Nesting(null)), typeof(global::Avalonia.Controls.Border)), "ControlBorder");
                var obj96 = new global::Avalonia.Styling.Setter();
                obj3 = obj96;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Border.BorderBrushProperty;
                var obj98 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("ControlBorderDisabledBrush");
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var xamlIlValue9 = obj98.ProvideValue(targetContext);
                targetContext.ProvideTargetProperty = default;
                obj3.Value = xamlIlValue9;
                targetContext.PopParent();
                obj32.Add(obj96);
                targetContext.PopParent();
                obj88.Add(obj94);
                var obj100 = new global::Avalonia.Styling.Style();
                obj32 = obj100;
                targetContext.PushParent(obj32);
                // The content presenter's Foreground is set directly, so the label dims to
                // ForegroundLowBrush while the CheckBox's own Foreground stays at
                // ForegroundHighBrush.
                obj32.Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Nesting(null)), typeof(global::Avalonia.Controls.Presenters.ContentPresenter)), "PART_ContentPresenter");
                var obj102 = new global::Avalonia.Styling.Setter();
                obj3 = obj102;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Presenters.ContentPresenter.ForegroundProperty;
                var obj104 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("ForegroundLowBrush");
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var xamlIlValue10 = obj104.ProvideValue(targetContext);
                targetContext.ProvideTargetProperty = default;
                obj3.Value = xamlIlValue10;
                targetContext.PopParent();
                obj32.Add(obj102);
                targetContext.PopParent();
                obj88.Add(obj100);
                var obj106 = new global::Avalonia.Styling.Style();
                obj32 = obj106;
                targetContext.PushParent(obj32);
                // Inside :disabled, this :checked level keeps the check mark visible and restyles
                // ControlBorder without setting any brush. The border brush comes from the
                // disabled ControlBorder style above it.
                obj32.Selector = global::Avalonia.Styling.Selectors.Class(global::Avalonia.Styling.Selectors.Nesting(null), ":checked");
                var obj107 = obj32;
                var obj109 = new global::Avalonia.Styling.Style();
                obj32 = obj109;
                targetContext.PushParent(obj32);
                obj32.Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Nesting(null)), typeof(global::Avalonia.Controls.Border)), "ControlBorder");
                var obj112 = new global::Avalonia.Styling.Setter();
                obj3 = obj112;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Border.BorderThicknessProperty;
                var obj114 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("ControlBorderThickness");
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var xamlIlValue11 = obj114.ProvideValue(targetContext);
                targetContext.ProvideTargetProperty = default;
                obj3.Value = xamlIlValue11;
                targetContext.PopParent();
                obj32.Add(obj112);
                var obj115 = new global::Avalonia.Styling.Setter();
                obj3 = obj115;
                targetContext.PushParent(obj3);
                // For a disabled checked box, this BoxShadow replaces the "0 0 Transparent" value
                // from the enabled :checked block, because this style is added later. The disabled
                // :indeterminate block below sets no BoxShadow, so a disabled indeterminate box
                // keeps the transparent shadow.
                obj3.Property = global::Avalonia.Controls.Border.BoxShadowProperty;
                var obj117 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("ControlBackgroundRecessedShadow");
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var xamlIlValue12 = obj117.ProvideValue(targetContext);
                targetContext.ProvideTargetProperty = default;
                obj3.Value = xamlIlValue12;
                targetContext.PopParent();
                obj32.Add(obj115);
                targetContext.PopParent();
                obj107.Add(obj109);
                var obj118 = new global::Avalonia.Styling.Style() {
                    Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Nesting(null)), typeof(global::Avalonia.Controls.Shapes.Path)), "CheckMark")
                };
                obj118.Add(new global::Avalonia.Styling.Setter() {
                    Property = global::Avalonia.Visual.IsVisibleProperty,
                    Value = true
                });
                obj107.Add(obj118);
                targetContext.PopParent();
                obj88.Add(obj106);
                var obj119 = new global::Avalonia.Styling.Style();
                obj32 = obj119;
                targetContext.PushParent(obj32);
                // The disabled :indeterminate level only sets ControlBorder's thickness back to
                // ControlBorderThickness and shows the IndeterminateMark.
                obj32.Selector = global::Avalonia.Styling.Selectors.Class(global::Avalonia.Styling.Selectors.Nesting(null), ":indeterminate");
                var obj120 = obj32;
                var obj122 = new global::Avalonia.Styling.Style();
                obj32 = obj122;
                targetContext.PushParent(obj32);
                obj32.Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Nesting(null)), typeof(global::Avalonia.Controls.Border)), "ControlBorder");
                var obj124 = new global::Avalonia.Styling.Setter();
                obj3 = obj124;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Border.BorderThicknessProperty;
                var obj126 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("ControlBorderThickness");
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var xamlIlValue13 = obj126.ProvideValue(targetContext);
                targetContext.ProvideTargetProperty = default;
                obj3.Value = xamlIlValue13;
                targetContext.PopParent();
                obj32.Add(obj124);
                targetContext.PopParent();
                obj120.Add(obj122);
                var obj127 = new global::Avalonia.Styling.Style() {
                    Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Nesting(null)), typeof(global::Avalonia.Controls.Shapes.Rectangle)), "IndeterminateMark")
                };
                obj127.Add(new global::Avalonia.Styling.Setter() {
                    Property = global::Avalonia.Visual.IsVisibleProperty,
                    Value = true
                });
                obj120.Add(obj127);
                targetContext.PopParent();
                obj88.Add(obj119);
                // This pop closes the :disabled style, which is then added as the theme's last
                // child.
                targetContext.PopParent();
                theme.Add(obj87);
                // This final pop matches the PushParent(theme) at the start and leaves the context
                // stack as it was before this method pushed anything.
                targetContext.PopParent();
                // The built theme is returned with all nested styles already attached.
                // BuildCheckBoxTemplateContent runs later, when a CheckBox applies the template.
                return theme;
            }
        }
    }
}
#pragma warning restore 1591

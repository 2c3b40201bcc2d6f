#pragma warning disable 1591
namespace Daldevel.AvaloniaTheme.MacOS.Internal
{
    partial class MacOsTheme : global::Avalonia.Styling.Styles
    {
        private partial class XamlBuilders
        {
            /// <summary>
            /// Builds the ControlTheme for CheckBox: base setters, the template, then nested styles
            /// for :focus-visible, :checked, :indeterminate, :pressed and :disabled. Nested styles
            /// are added after the base setters, so when a pseudo-class matches, its setters take
            /// precedence over the base values for the same property.
            /// </summary>
            public static unsafe object BuildCheckBoxTheme(global::System.IServiceProvider param)
            {
                // One context serves every setter and nested style below. Every PushParent has a
                // matching PopParent, so the parent stack is back to the theme alone when the
                // method returns.
                var rootContext = CreateContext(param);
                var obj = new global::Avalonia.Styling.ControlTheme();
                var targetContext = rootContext;
                // The theme stays on the parent stack for the whole method, so every markup
                // extension below resolves with this ControlTheme as an ancestor.
                targetContext.PushParent(obj);
                obj.TargetType = typeof(global::Avalonia.Controls.CheckBox);
                var obj0 = obj;
                var obj1 = obj;
                var obj2 = new global::Avalonia.Styling.Setter();
                var obj3 = obj2;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Primitives.TemplatedControl.ForegroundProperty;
                var obj4 = obj3;
                var obj5 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension((object)("ForegroundHighBrush"));
                var index = targetContext;
                // The target property is set only for the duration of the ProvideValue call and
                // reset to default right after. A later extension must not see a target left over
                // from an earlier setter.
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                // Dynamic resource keys are looked up when the style is applied, not here.
                // Swapping a theme dictionary therefore restyles existing checkboxes without
                // rebuilding this theme.
                var xamlIlValue = obj5.ProvideValue((global::System.IServiceProvider)index);
                targetContext.ProvideTargetProperty = default;
                obj4.Value = xamlIlValue;
                targetContext.PopParent();
                obj1.Add((global::Avalonia.Styling.SetterBase)obj2);
                var obj6 = obj0;
                var obj7 = new global::Avalonia.Styling.Setter();
                obj3 = obj7;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty;
                var obj8 = obj3;
                var obj9 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension((object)("CheckBoxBackgroundBrush"));
                var index0 = targetContext;
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var xamlIlValue0 = obj9.ProvideValue((global::System.IServiceProvider)index0);
                targetContext.ProvideTargetProperty = default;
                obj8.Value = xamlIlValue0;
                targetContext.PopParent();
                obj6.Add((global::Avalonia.Styling.SetterBase)obj7);
                var obj10 = obj0;
                var obj11 = new global::Avalonia.Styling.Setter();
                obj3 = obj11;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Primitives.TemplatedControl.BorderBrushProperty;
                var obj12 = obj3;
                var obj13 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension((object)("ControlBorderBrush"));
                var index1 = targetContext;
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var xamlIlValue1 = obj13.ProvideValue((global::System.IServiceProvider)index1);
                targetContext.ProvideTargetProperty = default;
                obj12.Value = xamlIlValue1;
                targetContext.PopParent();
                obj10.Add((global::Avalonia.Styling.SetterBase)obj11);
                var obj14 = obj0;
                var obj15 = new global::Avalonia.Styling.Setter();
                obj3 = obj15;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Primitives.TemplatedControl.BorderThicknessProperty;
                var obj16 = obj3;
                var obj17 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension((object)("ControlBorderThickness"));
                var index2 = targetContext;
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var xamlIlValue2 = obj17.ProvideValue((global::System.IServiceProvider)index2);
                targetContext.ProvideTargetProperty = default;
                obj16.Value = xamlIlValue2;
                targetContext.PopParent();
                obj14.Add((global::Avalonia.Styling.SetterBase)obj15);
                // Alignments are fixed values rather than resources, so they do not change with
                // the theme dictionaries. Local values set on a CheckBox still override them.
                obj0.Add((global::Avalonia.Styling.SetterBase)new global::Avalonia.Styling.Setter() {
                    Property = global::Avalonia.Layout.Layoutable.VerticalAlignmentProperty,
                    Value = global::Avalonia.Layout.VerticalAlignment.Center
                });
                obj0.Add((global::Avalonia.Styling.SetterBase)new global::Avalonia.Styling.Setter() {
                    Property = global::Avalonia.Controls.ContentControl.VerticalContentAlignmentProperty,
                    Value = global::Avalonia.Layout.VerticalAlignment.Center
                });
                obj0.Add((global::Avalonia.Styling.SetterBase)new global::Avalonia.Styling.Setter() {
                    Property = global::Avalonia.Layout.Layoutable.HorizontalAlignmentProperty,
                    Value = global::Avalonia.Layout.HorizontalAlignment.Left
                });
                obj0.Add((global::Avalonia.Styling.SetterBase)new global::Avalonia.Styling.Setter() {
                    Property = global::Avalonia.Controls.ContentControl.HorizontalContentAlignmentProperty,
                    Value = global::Avalonia.Layout.HorizontalAlignment.Left
                });
                var obj18 = obj0;
                var obj19 = new global::Avalonia.Styling.Setter();
                obj3 = obj19;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Primitives.TemplatedControl.CornerRadiusProperty;
                var obj20 = obj3;
                var obj21 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension((object)("CheckBoxCornerRadius"));
                var index3 = targetContext;
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var xamlIlValue3 = obj21.ProvideValue((global::System.IServiceProvider)index3);
                targetContext.ProvideTargetProperty = default;
                obj20.Value = xamlIlValue3;
                targetContext.PopParent();
                obj18.Add((global::Avalonia.Styling.SetterBase)obj19);
                var obj22 = obj0;
                var obj23 = new global::Avalonia.Styling.Setter();
                obj3 = obj23;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Primitives.TemplatedControl.FontSizeProperty;
                var obj24 = obj3;
                var obj25 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension((object)("ControlFontSize"));
                var index4 = targetContext;
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var xamlIlValue4 = obj25.ProvideValue((global::System.IServiceProvider)index4);
                targetContext.ProvideTargetProperty = default;
                obj24.Value = xamlIlValue4;
                targetContext.PopParent();
                obj22.Add((global::Avalonia.Styling.SetterBase)obj23);
                // A null FocusAdorner turns off the default focus rectangle. The focus cue comes
                // only from the FocusBorderElement border in the :focus-visible style below.
                obj0.Add((global::Avalonia.Styling.SetterBase)new global::Avalonia.Styling.Setter() {
                    Property = global::Avalonia.Controls.Control.FocusAdornerProperty,
                    Value = null
                });
                // With ClipToBounds off, the focus border and box shadows can draw outside the
                // control's bounds.
                obj0.Add((global::Avalonia.Styling.SetterBase)new global::Avalonia.Styling.Setter() {
                    Property = global::Avalonia.Visual.ClipToBoundsProperty,
                    Value = (bool)false
                });
                var obj26 = obj0;
                var obj27 = new global::Avalonia.Styling.Setter();
                obj3 = obj27;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Primitives.TemplatedControl.TemplateProperty;
                var obj28 = obj3;
                var obj29 = new global::Avalonia.Markup.Xaml.Templates.ControlTemplate();
                targetContext.PushParent(obj29);
                // The template body is built by BuildCheckBoxTemplateContent, which is called lazily for each CheckBox
                // instance. The names targeted below (ControlBorder, FocusBorderElement,
                // CheckMark, IndeterminateMark, PART_ContentPresenter) must exist in that
                // template, or those nested styles match nothing.
                obj29.Content = global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<global::Avalonia.Controls.Control>((global::System.IntPtr) (delegate* <global::System.IServiceProvider, object>)&BuildCheckBoxTemplateContent, (global::System.IServiceProvider)targetContext);
                targetContext.PopParent();
                obj28.Value = obj29;
                targetContext.PopParent();
                obj26.Add((global::Avalonia.Styling.SetterBase)obj27);
                var obj30 = obj0;
                var obj31 = new global::Avalonia.Styling.Style();
                var obj32 = obj31;
                targetContext.PushParent(obj32);
                // :focus-visible matches only for focus that should be shown, such as keyboard
                // focus. Focus from a pointer press leaves FocusBorderElement with its template
                // brush.
                obj32.Selector = global::Avalonia.Styling.Selectors.Class(global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null), (string)(":focus-visible"));
                var obj33 = obj32;
                var obj34 = new global::Avalonia.Styling.Style();
                obj32 = obj34;
                targetContext.PushParent(obj32);
                // Template(Nesting) reaches into the CheckBox's own template, so only its Border
                // named FocusBorderElement is restyled. Controls nested inside the content are not
                // affected.
                obj32.Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null)), typeof(global::Avalonia.Controls.Border)), (string)("FocusBorderElement"));
                var obj35 = obj32;
                var obj36 = new global::Avalonia.Styling.Setter();
                obj3 = obj36;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Border.BorderBrushProperty;
                var obj37 = obj3;
                var obj38 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension((object)("FocusBorderBrush"));
                var index5 = targetContext;
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var xamlIlValue5 = obj38.ProvideValue((global::System.IServiceProvider)index5);
                targetContext.ProvideTargetProperty = default;
                obj37.Value = xamlIlValue5;
                targetContext.PopParent();
                obj35.Add((global::Avalonia.Styling.SetterBase)obj36);
                targetContext.PopParent();
                obj33.Add((global::Avalonia.Styling.IStyle)obj34);
                targetContext.PopParent();
                obj30.Add((global::Avalonia.Styling.IStyle)obj31);
                var obj39 = obj0;
                var obj40 = new global::Avalonia.Styling.Style();
                obj32 = obj40;
                targetContext.PushParent(obj32);
                // Checked state uses accent colours. Both the fill and the ControlBorder brush
                // switch between an accent key and a neutral key depending on whether the window
                // is active.
                obj32.Selector = global::Avalonia.Styling.Selectors.Class(global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null), (string)(":checked"));
                var obj41 = obj32;
                var obj42 = obj32;
                var obj43 = new global::Avalonia.Styling.Setter();
                obj3 = obj43;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty;
                var obj44 = obj3;
                // The first key is used while the window is active and the second while it is
                // inactive. For example, an inactive window shows ControlBackgroundHighBrush
                // instead of the accent fill.
                var obj45 = new global::Daldevel.AvaloniaControls.MarkupExtensions.WindowActiveResourceTogglerExtension((object)("ControlBackgroundAccentRaisedBrush"), (object)("ControlBackgroundHighBrush"));
                var index6 = targetContext;
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var obj46 = obj45.ProvideValue((global::System.IServiceProvider)index6);
                targetContext.ProvideTargetProperty = default;
                obj44.Value = obj46;
                targetContext.PopParent();
                obj42.Add((global::Avalonia.Styling.SetterBase)obj43);
                var obj47 = obj41;
                var obj48 = new global::Avalonia.Styling.Style();
                obj32 = obj48;
                targetContext.PushParent(obj32);
                obj32.Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null)), typeof(global::Avalonia.Controls.Border)), (string)("ControlBorder"));
                var obj49 = obj32;
                var obj50 = obj32;
                var obj51 = new global::Avalonia.Styling.Setter();
                obj3 = obj51;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Border.BorderBrushProperty;
                var obj52 = obj3;
                var obj53 = new global::Daldevel.AvaloniaControls.MarkupExtensions.WindowActiveResourceTogglerExtension((object)("ControlBorderAccentBrush"), (object)("ControlBorderBrush"));
                var index7 = targetContext;
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var obj54 = obj53.ProvideValue((global::System.IServiceProvider)index7);
                targetContext.ProvideTargetProperty = default;
                obj52.Value = obj54;
                targetContext.PopParent();
                obj50.Add((global::Avalonia.Styling.SetterBase)obj51);
                // Clearing the shadow with "0 0 Transparent" removes whatever shadow the template
                // gives ControlBorder, so the accent fill stands flat.
                obj49.Add((global::Avalonia.Styling.SetterBase)new global::Avalonia.Styling.Setter() {
                    Property = global::Avalonia.Controls.Border.BoxShadowProperty,
                    Value = global::Avalonia.Media.BoxShadows.Parse("0 0 Transparent")
                });
                targetContext.PopParent();
                obj47.Add((global::Avalonia.Styling.IStyle)obj48);
                var obj55 = new global::Avalonia.Styling.Style() {
                    Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null)), typeof(global::Avalonia.Controls.Shapes.Path)), (string)("CheckMark"))
                };
                // The mark becomes visible only here, so outside :checked its visibility comes
                // from the template.
                obj55.Add((global::Avalonia.Styling.SetterBase)new global::Avalonia.Styling.Setter() {
                    Property = global::Avalonia.Visual.IsVisibleProperty,
                    Value = (bool)true
                });
                obj41.Add((global::Avalonia.Styling.IStyle)obj55);
                targetContext.PopParent();
                obj39.Add((global::Avalonia.Styling.IStyle)obj40);
                var obj56 = obj0;
                var obj57 = new global::Avalonia.Styling.Style();
                obj32 = obj57;
                targetContext.PushParent(obj32);
                // Indeterminate mirrors :checked exactly: same accent fill, border toggle and
                // cleared shadow. Only the revealed glyph differs (IndeterminateMark instead of
                // CheckMark). Keep the two blocks in step when changing either.
                obj32.Selector = global::Avalonia.Styling.Selectors.Class(global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null), (string)(":indeterminate"));
                var obj58 = obj32;
                var obj59 = obj32;
                var obj60 = new global::Avalonia.Styling.Setter();
                obj3 = obj60;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty;
                var obj61 = obj3;
                var obj62 = new global::Daldevel.AvaloniaControls.MarkupExtensions.WindowActiveResourceTogglerExtension((object)("ControlBackgroundAccentRaisedBrush"), (object)("ControlBackgroundHighBrush"));
                var index8 = targetContext;
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var obj63 = obj62.ProvideValue((global::System.IServiceProvider)index8);
                targetContext.ProvideTargetProperty = default;
                obj61.Value = obj63;
                targetContext.PopParent();
                obj59.Add((global::Avalonia.Styling.SetterBase)obj60);
                var obj64 = obj58;
                var obj65 = new global::Avalonia.Styling.Style();
                obj32 = obj65;
                targetContext.PushParent(obj32);
                obj32.Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null)), typeof(global::Avalonia.Controls.Border)), (string)("ControlBorder"));
                var obj66 = obj32;
                var obj67 = obj32;
                var obj68 = new global::Avalonia.Styling.Setter();
                obj3 = obj68;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Border.BorderBrushProperty;
                var obj69 = obj3;
                var obj70 = new global::Daldevel.AvaloniaControls.MarkupExtensions.WindowActiveResourceTogglerExtension((object)("ControlBorderAccentBrush"), (object)("ControlBorderBrush"));
                var index9 = targetContext;
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var obj71 = obj70.ProvideValue((global::System.IServiceProvider)index9);
                targetContext.ProvideTargetProperty = default;
                obj69.Value = obj71;
                targetContext.PopParent();
                obj67.Add((global::Avalonia.Styling.SetterBase)obj68);
                obj66.Add((global::Avalonia.Styling.SetterBase)new global::Avalonia.Styling.Setter() {
                    Property = global::Avalonia.Controls.Border.BoxShadowProperty,
                    Value = global::Avalonia.Media.BoxShadows.Parse("0 0 Transparent")
                });
                targetContext.PopParent();
                obj64.Add((global::Avalonia.Styling.IStyle)obj65);
                var obj72 = new global::Avalonia.Styling.Style() {
                    Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null)), typeof(global::Avalonia.Controls.Shapes.Rectangle)), (string)("IndeterminateMark"))
                };
                obj72.Add((global::Avalonia.Styling.SetterBase)new global::Avalonia.Styling.Setter() {
                    Property = global::Avalonia.Visual.IsVisibleProperty,
                    Value = (bool)true
                });
                obj58.Add((global::Avalonia.Styling.IStyle)obj72);
                targetContext.PopParent();
                obj56.Add((global::Avalonia.Styling.IStyle)obj57);
                var obj73 = obj0;
                var obj74 = new global::Avalonia.Styling.Style();
                obj32 = obj74;
                targetContext.PushParent(obj32);
                // Pressed styles target ControlBorder's own Background, not the templated
                // Background. The pressed colour therefore layers over the base fill regardless of
                // the check state.
                obj32.Selector = global::Avalonia.Styling.Selectors.Class(global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null), (string)(":pressed"));
                var obj75 = obj32;
                var obj76 = obj32;
                var obj77 = new global::Avalonia.Styling.Style();
                obj32 = obj77;
                targetContext.PushParent(obj32);
                obj32.Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null)), typeof(global::Avalonia.Controls.Border)), (string)("ControlBorder"));
                var obj78 = obj32;
                var obj79 = new global::Avalonia.Styling.Setter();
                obj3 = obj79;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Border.BackgroundProperty;
                var obj80 = obj3;
                var obj81 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension((object)("CheckBoxPressedBackgroundBrush"));
                var index10 = targetContext;
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var xamlIlValue6 = obj81.ProvideValue((global::System.IServiceProvider)index10);
                targetContext.ProvideTargetProperty = default;
                obj80.Value = xamlIlValue6;
                targetContext.PopParent();
                obj78.Add((global::Avalonia.Styling.SetterBase)obj79);
                targetContext.PopParent();
                obj76.Add((global::Avalonia.Styling.IStyle)obj77);
                var obj82 = new global::Avalonia.Styling.Style();
                obj32 = obj82;
                targetContext.PushParent(obj32);
                // This selector reaches the template through Nesting with :checked, so it matches
                // only when the control is both pressed and checked. It is added after the plain
                // pressed style, so the checked colour takes precedence over
                // CheckBoxPressedBackgroundBrush.
                obj32.Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Class(global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null), (string)(":checked"))), typeof(global::Avalonia.Controls.Border)), (string)("ControlBorder"));
                var obj83 = obj32;
                var obj84 = new global::Avalonia.Styling.Setter();
                obj3 = obj84;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Border.BackgroundProperty;
                var obj85 = obj3;
                var obj86 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension((object)("CheckBoxPressedCheckedBackgroundBrush"));
                var index11 = targetContext;
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var xamlIlValue7 = obj86.ProvideValue((global::System.IServiceProvider)index11);
                targetContext.ProvideTargetProperty = default;
                obj85.Value = xamlIlValue7;
                targetContext.PopParent();
                obj83.Add((global::Avalonia.Styling.SetterBase)obj84);
                targetContext.PopParent();
                obj75.Add((global::Avalonia.Styling.IStyle)obj82);
                targetContext.PopParent();
                obj73.Add((global::Avalonia.Styling.IStyle)obj74);
                var obj87 = new global::Avalonia.Styling.Style();
                obj32 = obj87;
                targetContext.PushParent(obj32);
                // The disabled style is added last among the state styles. For properties it sets,
                // such as Background, it takes precedence over :checked, :indeterminate and
                // :pressed, because later styles win when specificity ties.
                obj32.Selector = global::Avalonia.Styling.Selectors.Class(global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null), (string)(":disabled"));
                var obj88 = obj32;
                var obj89 = obj32;
                var obj90 = new global::Avalonia.Styling.Setter();
                obj3 = obj90;
                targetContext.PushParent(obj3);
                // This replaces the accent fill from :checked and :indeterminate, so a disabled
                // checked box never shows the accent colour.
                obj3.Property = global::Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty;
                var obj91 = obj3;
                var obj92 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension((object)("ControlBackgroundDisabledHighBrush"));
                var index12 = targetContext;
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var xamlIlValue8 = obj92.ProvideValue((global::System.IServiceProvider)index12);
                targetContext.ProvideTargetProperty = default;
                obj91.Value = xamlIlValue8;
                targetContext.PopParent();
                obj89.Add((global::Avalonia.Styling.SetterBase)obj90);
                var obj93 = obj88;
                var obj94 = new global::Avalonia.Styling.Style();
                obj32 = obj94;
                targetContext.PushParent(obj32);
                obj32.Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null)), typeof(global::Avalonia.Controls.Border)), (string)("ControlBorder"));
                var obj95 = obj32;
                var obj96 = new global::Avalonia.Styling.Setter();
                obj3 = obj96;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Border.BorderBrushProperty;
                var obj97 = obj3;
                var obj98 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension((object)("ControlBorderDisabledBrush"));
                var index13 = targetContext;
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var xamlIlValue9 = obj98.ProvideValue((global::System.IServiceProvider)index13);
                targetContext.ProvideTargetProperty = default;
                obj97.Value = xamlIlValue9;
                targetContext.PopParent();
                obj95.Add((global::Avalonia.Styling.SetterBase)obj96);
                targetContext.PopParent();
                obj93.Add((global::Avalonia.Styling.IStyle)obj94);
                var obj99 = obj88;
                var obj100 = new global::Avalonia.Styling.Style();
                obj32 = obj100;
                targetContext.PushParent(obj32);
                // Only the label's presenter is dimmed. The CheckBox Foreground itself keeps
                // ForegroundHighBrush.
                obj32.Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null)), typeof(global::Avalonia.Controls.Presenters.ContentPresenter)), (string)("PART_ContentPresenter"));
                var obj101 = obj32;
                var obj102 = new global::Avalonia.Styling.Setter();
                obj3 = obj102;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Presenters.ContentPresenter.ForegroundProperty;
                var obj103 = obj3;
                var obj104 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension((object)("ForegroundLowBrush"));
                var index14 = targetContext;
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var xamlIlValue10 = obj104.ProvideValue((global::System.IServiceProvider)index14);
                targetContext.ProvideTargetProperty = default;
                obj103.Value = xamlIlValue10;
                targetContext.PopParent();
                obj101.Add((global::Avalonia.Styling.SetterBase)obj102);
                targetContext.PopParent();
                obj99.Add((global::Avalonia.Styling.IStyle)obj100);
                var obj105 = obj88;
                var obj106 = new global::Avalonia.Styling.Style();
                obj32 = obj106;
                targetContext.PushParent(obj32);
                // Inside :disabled, the checked and indeterminate boxes reapply the border
                // thickness. This lets the disabled border brush show around the neutral fill
                // instead of relying on the accent-state border.
                obj32.Selector = global::Avalonia.Styling.Selectors.Class(global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null), (string)(":checked"));
                var obj107 = obj32;
                var obj108 = obj32;
                var obj109 = new global::Avalonia.Styling.Style();
                obj32 = obj109;
                targetContext.PushParent(obj32);
                obj32.Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null)), typeof(global::Avalonia.Controls.Border)), (string)("ControlBorder"));
                var obj110 = obj32;
                var obj111 = obj32;
                var obj112 = new global::Avalonia.Styling.Setter();
                obj3 = obj112;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Border.BorderThicknessProperty;
                var obj113 = obj3;
                var obj114 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension((object)("ControlBorderThickness"));
                var index15 = targetContext;
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var xamlIlValue11 = obj114.ProvideValue((global::System.IServiceProvider)index15);
                targetContext.ProvideTargetProperty = default;
                obj113.Value = xamlIlValue11;
                targetContext.PopParent();
                obj111.Add((global::Avalonia.Styling.SetterBase)obj112);
                var obj115 = new global::Avalonia.Styling.Setter();
                obj3 = obj115;
                targetContext.PushParent(obj3);
                // A disabled checked box gets the recessed shadow back. This undoes the
                // transparent shadow the enabled :checked style set on ControlBorder.
                obj3.Property = global::Avalonia.Controls.Border.BoxShadowProperty;
                var obj116 = obj3;
                var obj117 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension((object)("ControlBackgroundRecessedShadow"));
                var index16 = targetContext;
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var xamlIlValue12 = obj117.ProvideValue((global::System.IServiceProvider)index16);
                targetContext.ProvideTargetProperty = default;
                obj116.Value = xamlIlValue12;
                targetContext.PopParent();
                obj110.Add((global::Avalonia.Styling.SetterBase)obj115);
                targetContext.PopParent();
                obj108.Add((global::Avalonia.Styling.IStyle)obj109);
                var obj118 = new global::Avalonia.Styling.Style() {
                    Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null)), typeof(global::Avalonia.Controls.Shapes.Path)), (string)("CheckMark"))
                };
                // The glyph is shown again explicitly so a disabled checked box still shows its
                // mark.
                obj118.Add((global::Avalonia.Styling.SetterBase)new global::Avalonia.Styling.Setter() {
                    Property = global::Avalonia.Visual.IsVisibleProperty,
                    Value = (bool)true
                });
                obj107.Add((global::Avalonia.Styling.IStyle)obj118);
                targetContext.PopParent();
                obj105.Add((global::Avalonia.Styling.IStyle)obj106);
                var obj119 = new global::Avalonia.Styling.Style();
                obj32 = obj119;
                targetContext.PushParent(obj32);
                // Unlike the disabled checked case, no shadow is set here. A disabled
                // indeterminate box keeps whatever shadow the enabled :indeterminate style or the
                // template provides.
                obj32.Selector = global::Avalonia.Styling.Selectors.Class(global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null), (string)(":indeterminate"));
                var obj120 = obj32;
                var obj121 = obj32;
                var obj122 = new global::Avalonia.Styling.Style();
                obj32 = obj122;
                targetContext.PushParent(obj32);
                obj32.Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null)), typeof(global::Avalonia.Controls.Border)), (string)("ControlBorder"));
                var obj123 = obj32;
                var obj124 = new global::Avalonia.Styling.Setter();
                obj3 = obj124;
                targetContext.PushParent(obj3);
                obj3.Property = global::Avalonia.Controls.Border.BorderThicknessProperty;
                var obj125 = obj3;
                var obj126 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension((object)("ControlBorderThickness"));
                var index17 = targetContext;
                targetContext.ProvideTargetProperty = CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
                var xamlIlValue13 = obj126.ProvideValue((global::System.IServiceProvider)index17);
                targetContext.ProvideTargetProperty = default;
                obj125.Value = xamlIlValue13;
                targetContext.PopParent();
                obj123.Add((global::Avalonia.Styling.SetterBase)obj124);
                targetContext.PopParent();
                obj121.Add((global::Avalonia.Styling.IStyle)obj122);
                var obj127 = new global::Avalonia.Styling.Style() {
                    Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Nesting((global::Avalonia.Styling.Selector)null)), typeof(global::Avalonia.Controls.Shapes.Rectangle)), (string)("IndeterminateMark"))
                };
                obj127.Add((global::Avalonia.Styling.SetterBase)new global::Avalonia.Styling.Setter() {
                    Property = global::Avalonia.Visual.IsVisibleProperty,
                    Value = (bool)true
                });
                obj120.Add((global::Avalonia.Styling.IStyle)obj127);
                targetContext.PopParent();
                obj88.Add((global::Avalonia.Styling.IStyle)obj119);
                targetContext.PopParent();
                obj0.Add((global::Avalonia.Styling.IStyle)obj87);
                targetContext.PopParent();
                // The built theme is returned with all nested styles already attached. BuildCheckBoxTemplateContent
                // runs later, when a CheckBox applies the template.
                return obj;
            }
        }
    }
}
#pragma warning restore 1591

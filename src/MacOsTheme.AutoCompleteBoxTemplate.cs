/*
 * Builds the control template tree for an Avalonia AutoCompleteBox in code: a Grid holding the
 * input TextBox and a Popup, whose Border wraps the ListBox of suggestions. Each element is named
 * and registered in the context's name scope, so the templated control can look up its parts by
 * name. The shared context keeps a parent stack that the markup extensions read while resolving;
 * every PushParent is matched by a PopParent in nested order, and each element's EndInit runs only
 * after its children are finished. Most properties come from the templated AutoCompleteBox through
 * TemplateBindings, and the popup's look comes from theme resources.
 */
using System;
using System.ComponentModel;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media.Immutable;
using Avalonia.Styling;
using Daldevel.AvaloniaControls.Converters;

namespace Daldevel.AvaloniaTheme.MacOS.Internal
{
    internal partial class MacOsTheme : Styles
    {
        private partial class XamlBuilders
        {
            public static object BuildAutoCompleteBoxTemplateContent(IServiceProvider serviceProvider)
            {
                // The context built here is shared by every markup extension below, so the
                // resource and relative-source lookups resolve against this template's parent
                // stack and name scope.
                var context = CreateContext(serviceProvider);

                var layoutRoot = new Grid();
                // The root is recorded before any children are added, so lookups made while the
                // tree is half-built can reach it.
                context.IntermediateRoot = layoutRoot;
                ((ISupportInitialize)layoutRoot).BeginInit();
                context.PushParent(layoutRoot);
                layoutRoot.Name = "PART_LayoutRoot";
                context.AvaloniaNameScope.Register("PART_LayoutRoot", layoutRoot);

                // The TextBox is never pushed onto the parent stack, because it uses only
                // TemplateBindings, which do not read the context.
                var textBox = new TextBox();
                ((ISupportInitialize)textBox).BeginInit();
                layoutRoot.Children.Add(textBox);
                textBox.Name = "PART_TextBox";
                context.AvaloniaNameScope.Register("PART_TextBox", textBox);
                textBox.Bind(TextBox.WatermarkProperty, (IBinding)new TemplateBinding(AutoCompleteBox.WatermarkProperty).ProvideValue());
                textBox.Bind(Layoutable.WidthProperty, (IBinding)new TemplateBinding(Layoutable.WidthProperty).ProvideValue());
                textBox.Bind(TemplatedControl.ForegroundProperty, (IBinding)new TemplateBinding(TemplatedControl.ForegroundProperty).ProvideValue());
                textBox.Bind(TemplatedControl.BackgroundProperty, (IBinding)new TemplateBinding(TemplatedControl.BackgroundProperty).ProvideValue());
                textBox.Bind(TemplatedControl.BorderBrushProperty, (IBinding)new TemplateBinding(TemplatedControl.BorderBrushProperty).ProvideValue());
                textBox.Bind(TemplatedControl.BorderThicknessProperty, (IBinding)new TemplateBinding(TemplatedControl.BorderThicknessProperty).ProvideValue());
                textBox.Bind(TemplatedControl.CornerRadiusProperty, (IBinding)new TemplateBinding(TemplatedControl.CornerRadiusProperty).ProvideValue());
                // Two-way, so caret moves made by typing in the TextBox flow back to the
                // AutoCompleteBox, and caret values set on the AutoCompleteBox reach the TextBox.
                textBox.Bind(TextBox.CaretIndexProperty, (IBinding)new TemplateBinding(AutoCompleteBox.CaretIndexProperty) { Mode = BindingMode.TwoWay }.ProvideValue());
                textBox.Bind(TemplatedControl.PaddingProperty, (IBinding)new TemplateBinding(TemplatedControl.PaddingProperty).ProvideValue());
                // Forwards validation errors, so the inner TextBox shows the errors raised against
                // the AutoCompleteBox.
                textBox.Bind(DataValidationErrors.ErrorsProperty, (IBinding)new TemplateBinding(DataValidationErrors.ErrorsProperty).ProvideValue());
                textBox.Bind(TextBox.MaxLengthProperty, (IBinding)new TemplateBinding(AutoCompleteBox.MaxLengthProperty).ProvideValue());
                textBox.Bind(TextBox.InnerLeftContentProperty, (IBinding)new TemplateBinding(AutoCompleteBox.InnerLeftContentProperty).ProvideValue());
                textBox.Bind(TextBox.InnerRightContentProperty, (IBinding)new TemplateBinding(AutoCompleteBox.InnerRightContentProperty).ProvideValue());
                ((ISupportInitialize)textBox).EndInit();

                var popup = new Popup();
                ((ISupportInitialize)popup).BeginInit();
                layoutRoot.Children.Add(popup);
                context.PushParent(popup);
                popup.Name = "PART_Popup";
                context.AvaloniaNameScope.Register("PART_Popup", popup);
                // The window manager's shadow hint is turned off; the visible shadow comes from
                // the PopupShadow box shadow on the suggestions border below.
                popup.SetValue(Popup.WindowManagerAddShadowHintProperty, false, BindingPriority.Template);
                popup.Bind(Layoutable.MaxHeightProperty, (IBinding)new TemplateBinding(AutoCompleteBox.MaxDropDownHeightProperty).ProvideValue());
                // Light dismiss closes the popup when the user clicks outside it.
                popup.SetValue(Popup.IsLightDismissEnabledProperty, true, BindingPriority.Template);
                // A TemplateBinding with no property yields the templated parent itself, so the
                // popup is placed relative to the whole AutoCompleteBox rather than the TextBox.
                popup.Bind(Popup.PlacementTargetProperty, (IBinding)new TemplateBinding().ProvideValue());

                // MinWidth is computed by TotalWidthConverter from two inputs, the templated
                // parent's rendered width and the PopupSideMarginWidth resource, in the order they
                // are added to Bindings.
                var minWidthBinding = new MultiBinding();
                context.PushParent(minWidthBinding);
                minWidthBinding.Converter = DalvimexMultiConverters.TotalWidthConverter;

                // A reflection binding is used so that the path string "Bounds.Width" is resolved
                // at run time against the templated parent.
                var boundsWidthBinding = new ReflectionBindingExtension();
                context.PushParent(boundsWidthBinding);
                boundsWidthBinding.RelativeSource = new RelativeSourceExtension(RelativeSourceMode.TemplatedParent).ProvideValue(context);
                boundsWidthBinding.Path = "Bounds.Width";
                // Popped before ProvideValue is called on the finished extension, so the context's
                // parent stack is back at the MultiBinding level.
                context.PopParent();
                minWidthBinding.Bindings.Add(boundsWidthBinding.ProvideValue(context));

                var sideMarginBinding = new ReflectionBindingExtension();
                context.PushParent(sideMarginBinding);
                // The static resource is looked up once, here, through the context's current
                // parent stack; it becomes the binding's fixed Source, so later changes to that
                // resource do not update this binding.
                sideMarginBinding.Source = new StaticResourceExtension("PopupSideMarginWidth").ProvideValue(context);
                context.PopParent();
                minWidthBinding.Bindings.Add(sideMarginBinding.ProvideValue(context));
                // Closes the MultiBinding's scope before it is bound, leaving the popup as the
                // current parent again.
                context.PopParent();
                popup.Bind(Layoutable.MinWidthProperty, (IBinding)minWidthBinding);

                var suggestionsContainer = new Border();
                ((ISupportInitialize)suggestionsContainer).BeginInit();
                popup.Child = suggestionsContainer;
                context.PushParent(suggestionsContainer);
                suggestionsContainer.Name = "PART_SuggestionsContainer";
                context.AvaloniaNameScope.Register("PART_SuggestionsContainer", suggestionsContainer);
                {
                    // For each dynamic resource, the target property is set on the context only
                    // around ProvideValue, so the extension knows what it is resolving for. It is
                    // reset to null so that no later ProvideValue call sees a stale target. The
                    // resulting binding tracks the resource, so theme changes restyle the border.
                    var bindExt = new DynamicResourceExtension("MenuFlyoutPresenterBorderThickness");
                    context.ProvideTargetProperty = Border.BorderThicknessProperty;
                    var bindExtPoco = bindExt.ProvideValue(context);
                    context.ProvideTargetProperty = null;
                    suggestionsContainer.Bind(Border.BorderThicknessProperty, bindExtPoco);
                }
                {
                    var bindExt = new DynamicResourceExtension("MenuFlyoutPresenterBorderBrush");
                    context.ProvideTargetProperty = Border.BorderBrushProperty;
                    var bindExtPoco = bindExt.ProvideValue(context);
                    context.ProvideTargetProperty = null;
                    suggestionsContainer.Bind(Border.BorderBrushProperty, bindExtPoco);
                }
                {
                    var bindExt = new DynamicResourceExtension("PopupBackgroundBrush");
                    context.ProvideTargetProperty = Border.BackgroundProperty;
                    var bindExtPoco = bindExt.ProvideValue(context);
                    context.ProvideTargetProperty = null;
                    suggestionsContainer.Bind(Border.BackgroundProperty, bindExtPoco);
                }
                {
                    var bindExt = new DynamicResourceExtension("LayoutCornerRadius");
                    context.ProvideTargetProperty = Border.CornerRadiusProperty;
                    var bindExtPoco = bindExt.ProvideValue(context);
                    context.ProvideTargetProperty = null;
                    suggestionsContainer.Bind(Border.CornerRadiusProperty, bindExtPoco);
                }
                {
                    var bindExt = new DynamicResourceExtension("PopupMargin");
                    context.ProvideTargetProperty = Layoutable.MarginProperty;
                    var bindExtPoco = bindExt.ProvideValue(context);
                    context.ProvideTargetProperty = null;
                    suggestionsContainer.Bind(Layoutable.MarginProperty, bindExtPoco);
                }
                {
                    var bindExt = new DynamicResourceExtension("PopupPadding");
                    // Decorator.PaddingProperty is the padding that Border inherits from
                    // Decorator, so it insets the ListBox inside the border.
                    context.ProvideTargetProperty = Decorator.PaddingProperty;
                    var bindExtPoco = bindExt.ProvideValue(context);
                    context.ProvideTargetProperty = null;
                    suggestionsContainer.Bind(Decorator.PaddingProperty, bindExtPoco);
                }
                {
                    var bindExt = new DynamicResourceExtension("PopupShadow");
                    context.ProvideTargetProperty = Border.BoxShadowProperty;
                    var bindExtPoco = bindExt.ProvideValue(context);
                    context.ProvideTargetProperty = null;
                    suggestionsContainer.Bind(Border.BoxShadowProperty, bindExtPoco);
                }

                // This ListBox displays the suggestions; like the other PART_ elements it is
                // reached by name, not by position in the tree.
                var selectingItemsControl = new ListBox();
                ((ISupportInitialize)selectingItemsControl).BeginInit();
                suggestionsContainer.Child = selectingItemsControl;
                context.PushParent(selectingItemsControl);
                selectingItemsControl.Name = "PART_SelectingItemsControl";
                context.AvaloniaNameScope.Register("PART_SelectingItemsControl", selectingItemsControl);
                // Adds a style class that selectors elsewhere can match; this template does
                // nothing more with it.
                selectingItemsControl.Classes.Add("selection_checkmark_off");
                // Template priority lets styles targeting the ListBox, or local values, replace
                // this zero border and the background brush below.
                selectingItemsControl.SetValue(TemplatedControl.BorderThicknessProperty, new Thickness(0.0, 0.0, 0.0, 0.0), BindingPriority.Template);
                selectingItemsControl.SetValue(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(16777215u), BindingPriority.Template);
                // Suggestions are rendered with the item template set on the AutoCompleteBox.
                selectingItemsControl.Bind(ItemsControl.ItemTemplateProperty, (IBinding)new TemplateBinding(AutoCompleteBox.ItemTemplateProperty).ProvideValue());
                {
                    // The AutoCompleteListPadding resource sets the ListBox's outer Margin, not
                    // its Padding, so it spaces the list away from the border's edge.
                    var bindExt = new DynamicResourceExtension("AutoCompleteListPadding");
                    context.ProvideTargetProperty = Layoutable.MarginProperty;
                    var bindExtPoco = bindExt.ProvideValue(context);
                    context.ProvideTargetProperty = null;
                    selectingItemsControl.Bind(Layoutable.MarginProperty, bindExtPoco);
                }
                // The pops run from the innermost element outward, each before that element's
                // EndInit, so every element finishes initializing only after its children and
                // bindings are in place.
                context.PopParent();
                ((ISupportInitialize)selectingItemsControl).EndInit();

                context.PopParent();
                ((ISupportInitialize)suggestionsContainer).EndInit();

                context.PopParent();
                ((ISupportInitialize)popup).EndInit();

                // With this last pop the parent stack is empty again.
                context.PopParent();
                ((ISupportInitialize)layoutRoot).EndInit();
                // The Grid is returned as the template's content; it is the root that was recorded
                // on the context at the start.
                return layoutRoot;
            }
        }
    }
}

/*
 * Builds, in code, the control template for a top-level menu item: a padded root border holding a
 * header row, a highlight background and a drop-down popup that lists the sub-items. Most layout
 * choices are not fixed but are bound through ClassToChoiceConverter to the Classes of the nearest
 * ancestor Menu. Each such binding passes the class name as parameter and two candidate values, so
 * one Menu class switches orientation, padding, offsets and visibilities together. Shared
 * resources come from the builder context, and named parts are registered in its name scope so the
 * templated MenuItem can find them. SetValueOrBind lets a resource result be either a plain value
 * or a binding.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Path = Avalonia.Controls.Shapes.Path;
namespace Daldevel.AvaloniaTheme.MacOS.Internal
{
	internal partial class MacOsTheme : global::Avalonia.Styling.Styles 
	{
		private partial class XamlBuilders
		{
			/// <summary>
			/// Creates a new element tree on each call and returns its root, so every MenuItem
			/// using the template gets its own parts. The context must exist before any resource
			/// lookup, because each StaticResource and DynamicResource ProvideValue call below
			/// resolves through it.
			/// </summary>
			public static object BuildTopLevelMenuItemTemplate(global::System.IServiceProvider parentServiceProvider)
			{
				global::CompiledAvaloniaXaml.XamlIlContext.Context<global::Daldevel.AvaloniaTheme.MacOS.Internal.MacOsTheme> context = CreateContext(parentServiceProvider);
				Border layoutRoot = new Border();
				// The root is set as the intermediate root and pushed as parent before any child
				// is built, so lookups made while children are created can walk up to it;
				// PopParent and EndInit at the end close this pairing and must stay last.
				context.IntermediateRoot = layoutRoot;
				layoutRoot.BeginInit();
				context.PushParent(layoutRoot);
				// PART_ names are the part names the templated control can look up in the name
				// scope, so renaming or dropping a registration breaks that lookup.
				layoutRoot.Name = "PART_LayoutRoot";
				context.AvaloniaNameScope.Register("PART_LayoutRoot", layoutRoot);
				// Padding, background and border come from the MenuItem itself through template
				// bindings, so styles set on the MenuItem reach the root border.
				layoutRoot.Bind(global::Avalonia.Controls.Decorator.PaddingProperty, new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.PaddingProperty).ProvideValue(), null);
				layoutRoot.Bind(global::Avalonia.Controls.Border.BackgroundProperty, new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty).ProvideValue(), null);
				layoutRoot.Bind(global::Avalonia.Controls.Border.BorderBrushProperty, new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.BorderBrushProperty).ProvideValue(), null);
				layoutRoot.Bind(global::Avalonia.Controls.Border.BorderThicknessProperty, new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.BorderThicknessProperty).ProvideValue(), null);
				layoutRoot.SetValue(global::Avalonia.Layout.Layoutable.VerticalAlignmentProperty, global::Avalonia.Layout.VerticalAlignment.Top, global::Avalonia.Data.BindingPriority.Template);
				// A plain Panel stacks its children on top of each other: the active background is
				// added first so it draws beneath the icon and header row added after it.
				Panel mainLayout = new Panel();
				layoutRoot.Child = mainLayout;

				Border menuItemActiveBackground = new Border();
				mainLayout.Children.Add(menuItemActiveBackground);
				menuItemActiveBackground.Name = "MenuItemActiveBackground";
				context.AvaloniaNameScope.Register("MenuItemActiveBackground", menuItemActiveBackground);
				// Transparent at Template priority is only the resting value; a style that targets
				// this name can replace it to show the highlight.
				menuItemActiveBackground.SetValue(Border.BackgroundProperty, new ImmutableSolidColorBrush(Colors.Transparent), BindingPriority.Template);
				SetValueOrBind(menuItemActiveBackground, Border.CornerRadiusProperty, new StaticResourceExtension("SelectionCornerRadius").ProvideValue(context));
				menuItemActiveBackground.Bind(Layoutable.MarginProperty, new DynamicResourceExtension("MenuItemActiveBackgroundMargin").ProvideValue(context), null);
				// The candidates are false then true, the reverse of the pair on
				// ToolBarItemActiveBackground with the same parameter, so for the same Menu
				// classes the two highlights receive opposite visibility values.
				menuItemActiveBackground.Bind(Visual.IsVisibleProperty, new global::Avalonia.Data.MultiBinding
				{
					Converter = global::Daldevel.AvaloniaControls.Converters.DevoMultiConverters.ClassToChoiceConverter,
					ConverterParameter = MenuLabelBelowIconClass,
					Bindings =
					{
						new global::Avalonia.Data.Binding
						{
							// Binding to the ancestor Menu's Classes makes the choice re-evaluate
							// whenever a class is added to or removed from that Menu.
							Path = "Classes",
							RelativeSource = new global::Avalonia.Data.RelativeSource()
							{
								Mode = global::Avalonia.Data.RelativeSourceMode.FindAncestor,
								AncestorType = typeof(global::Avalonia.Controls.Menu),
							},
						},
						new global::Avalonia.Data.Binding
						{
							Source = false,
						},
						new global::Avalonia.Data.Binding
						{
							Source = true,
						},
					},
				}, null);

				StackPanel itemIconLayout = new StackPanel();
				mainLayout.Children.Add(itemIconLayout);
				// Vertical is the first candidate and Horizontal the second; the same class that
				// picks the orientation also picks padding, highlight and chevron visibility and
				// popup offset below, so those settings change together.
				itemIconLayout.Bind(StackPanel.OrientationProperty, new global::Avalonia.Data.MultiBinding
				{
					Converter = global::Daldevel.AvaloniaControls.Converters.DevoMultiConverters.ClassToChoiceConverter,
					ConverterParameter = MenuLabelBelowIconClass,
					Bindings =
					{
						new global::Avalonia.Data.Binding
						{
							Path = "Classes",
							RelativeSource = new global::Avalonia.Data.RelativeSource()
							{
								Mode = global::Avalonia.Data.RelativeSourceMode.FindAncestor,
								AncestorType = typeof(global::Avalonia.Controls.Menu),
							},
						},
						new global::Avalonia.Data.Binding
						{
							Source = global::Avalonia.Layout.Orientation.Vertical,
						},
						new global::Avalonia.Data.Binding
						{
							Source = global::Avalonia.Layout.Orientation.Horizontal,
						},
					},
				}, null);

				// Wraps the icon so its padding can differ between the two layouts: the toolbar
				// padding resource is the first candidate, the regular icon padding the second.
				Border flexiblePaddingIconBorder = new Border();
				itemIconLayout.Children.Add(flexiblePaddingIconBorder);
				flexiblePaddingIconBorder.Name = "FlexiblePaddingIconBorder";
				context.AvaloniaNameScope.Register("FlexiblePaddingIconBorder", flexiblePaddingIconBorder);
				flexiblePaddingIconBorder.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center, BindingPriority.Template);
				flexiblePaddingIconBorder.SetValue(Border.BackgroundProperty, new ImmutableSolidColorBrush(Colors.Transparent), BindingPriority.Template);
				flexiblePaddingIconBorder.Bind(Decorator.PaddingProperty, new global::Avalonia.Data.MultiBinding
				{
					Converter = global::Daldevel.AvaloniaControls.Converters.DevoMultiConverters.ClassToChoiceConverter,
					ConverterParameter = MenuLabelBelowIconClass,
					Bindings =
					{
						new global::Avalonia.Data.Binding
						{
							Path = "Classes",
							RelativeSource = new global::Avalonia.Data.RelativeSource()
							{
								Mode = global::Avalonia.Data.RelativeSourceMode.FindAncestor,
								AncestorType = typeof(global::Avalonia.Controls.Menu),
							},
						},
						new global::Avalonia.Data.Binding
						{
							// Both padding resources are resolved once, when the template is
							// built, and wrapped as constant binding sources, so later changes to
							// those resources do not reach this border.
							Source = new global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension("MenuToolBarItemIconPadding").ProvideValue(context),
						},
						new global::Avalonia.Data.Binding
						{
							Source = new global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension("MenuItemIconPadding").ProvideValue(context),
						},
					},
				}, null);

				Panel iconLayout = new Panel();
				flexiblePaddingIconBorder.Child = iconLayout;

				// Sits inside the icon area rather than across the whole item, so in the layout
				// where it is shown the highlight covers only the icon and chevron.
				Border toolBarItemActiveBackground = new Border();
				iconLayout.Children.Add(toolBarItemActiveBackground);
				toolBarItemActiveBackground.Name = "ToolBarItemActiveBackground";
				context.AvaloniaNameScope.Register("ToolBarItemActiveBackground", toolBarItemActiveBackground);
				toolBarItemActiveBackground.SetValue(Border.BackgroundProperty, new ImmutableSolidColorBrush(Colors.Transparent), BindingPriority.Template);
				SetValueOrBind(toolBarItemActiveBackground, Border.CornerRadiusProperty, new StaticResourceExtension("SelectionCornerRadius").ProvideValue(context));
				toolBarItemActiveBackground.Bind(Layoutable.MarginProperty, new DynamicResourceExtension("MenuToolBarItemActiveBackgroundMargin").ProvideValue(context), null);
				// Candidates true then false, mirrored against MenuItemActiveBackground above.
				toolBarItemActiveBackground.Bind(Visual.IsVisibleProperty, new global::Avalonia.Data.MultiBinding
				{
					Converter = global::Daldevel.AvaloniaControls.Converters.DevoMultiConverters.ClassToChoiceConverter,
					ConverterParameter = MenuLabelBelowIconClass,
					Bindings =
					{
						new global::Avalonia.Data.Binding
						{
							Path = "Classes",
							RelativeSource = new global::Avalonia.Data.RelativeSource()
							{
								Mode = global::Avalonia.Data.RelativeSourceMode.FindAncestor,
								AncestorType = typeof(global::Avalonia.Controls.Menu),
							},
						},
						new global::Avalonia.Data.Binding
						{
							Source = true,
						},
						new global::Avalonia.Data.Binding
						{
							Source = false,
						},
					},
				}, null);

				StackPanel iconAndChevronLayout = new StackPanel();
				iconLayout.Children.Add(iconAndChevronLayout);
				// Icon and chevron always sit side by side and centred, whatever orientation the
				// outer stack takes.
				iconAndChevronLayout.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal, BindingPriority.Template);
				iconAndChevronLayout.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
				iconAndChevronLayout.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center, BindingPriority.Template);
				// The tooltip shows the Header, which lets an item whose header text is hidden
				// still show its label on hover.
				SetValueOrBind(iconAndChevronLayout, ToolTip.TipProperty, new TemplateBinding(HeaderedSelectingItemsControl.HeaderProperty).ProvideValue());
				// Uses the icon-only class with candidates true then false, while the header
				// presenter below uses the same class with false then true, so the tooltip and the
				// visible header text receive opposite values for the same Menu classes.
				iconAndChevronLayout.Bind(ToolTip.ServiceEnabledProperty, new global::Avalonia.Data.MultiBinding
				{
					Converter = global::Daldevel.AvaloniaControls.Converters.DevoMultiConverters.ClassToChoiceConverter,
					ConverterParameter = "MacOS_Theme_MenuItemIconOnly",
					Bindings =
					{
						new global::Avalonia.Data.Binding
						{
							Path = "Classes",
							RelativeSource = new global::Avalonia.Data.RelativeSource()
							{
								Mode = global::Avalonia.Data.RelativeSourceMode.FindAncestor,
								AncestorType = typeof(global::Avalonia.Controls.Menu),
							},
						},
						new global::Avalonia.Data.Binding
						{
							Source = true,
						},
						new global::Avalonia.Data.Binding
						{
							Source = false,
						},
					},
				}, null);

				ContentControl iconPresenter = new ContentControl();
				iconAndChevronLayout.Children.Add(iconPresenter);
				iconPresenter.Name = "PART_IconPresenter";
				context.AvaloniaNameScope.Register("PART_IconPresenter", iconPresenter);
				// The MenuItem's Icon becomes the content, and a theme from resources styles that
				// presenter.
				SetValueOrBind(iconPresenter, ContentControl.ContentProperty, new TemplateBinding(MenuItem.IconProperty).ProvideValue());
				SetValueOrBind(iconPresenter, StyledElement.ThemeProperty, new StaticResourceExtension("DaldevelMacOsTopLevelMenuItemIconTheme").ProvideValue(context));

				Panel chevronPanel = new Panel();
				iconAndChevronLayout.Children.Add(chevronPanel);
				chevronPanel.Name = "PART_ChevronPanel";
				context.AvaloniaNameScope.Register("PART_ChevronPanel", chevronPanel);

				Border chevronBorder = new Border();
				chevronPanel.Children.Add(chevronBorder);
				chevronBorder.Name = "PART_ChevronBorder";
				context.AvaloniaNameScope.Register("PART_ChevronBorder", chevronBorder);
				// Three units of left margin keep the chevron clear of the icon.
				chevronBorder.SetValue(Layoutable.MarginProperty, new Thickness(3, 0, 0, 0), BindingPriority.Template);

				Path chevronPath = new Path();
				chevronBorder.Child = chevronPath;
				chevronPath.Name = "PART_ChevronPath";
				context.AvaloniaNameScope.Register("PART_ChevronPath", chevronPath);
				SetValueOrBind(chevronPath, Path.DataProperty, new StaticResourceExtension("ChevronPath").ProvideValue(context));
				// Width and Height read the same size resource, so the chevron box is square and
				// Stretch.Uniform scales the geometry to fit it without distortion.
				SetValueOrBind(chevronPath, Layoutable.WidthProperty, new StaticResourceExtension("TreeViewItemChevronSize").ProvideValue(context));
				SetValueOrBind(chevronPath, Layoutable.HeightProperty, new StaticResourceExtension("TreeViewItemChevronSize").ProvideValue(context));
				// Fill follows the MenuItem's Foreground, so the chevron takes the same colour as
				// the header text in every state.
				chevronPath.Bind(Shape.FillProperty, new TemplateBinding(TemplatedControl.ForegroundProperty).ProvideValue(), null);
				chevronPath.SetValue(Shape.StretchProperty, Stretch.Uniform, BindingPriority.Template);
				chevronPath.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center, BindingPriority.Template);
				chevronPath.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
				// A 180 degree rotation flips the shared chevron geometry; a render transform does
				// not change layout, and with Avalonia's default centre origin the flip happens in
				// place.
				TransformGroup chevronTransform = new TransformGroup();
				RotateTransform chevronRotation = new RotateTransform();
				chevronRotation.SetValue(RotateTransform.AngleProperty, 180d, BindingPriority.Template);
				chevronTransform.Children.Add(chevronRotation);
				chevronPath.SetValue(Visual.RenderTransformProperty, chevronTransform, BindingPriority.Template);
				// Candidates true then false with the same parameter as the toolbar highlight, so
				// the chevron receives the same visibility value as ToolBarItemActiveBackground.
				chevronPath.Bind(Visual.IsVisibleProperty, new global::Avalonia.Data.MultiBinding
				{
					Converter = global::Daldevel.AvaloniaControls.Converters.DevoMultiConverters.ClassToChoiceConverter,
					ConverterParameter = MenuLabelBelowIconClass,
					Bindings =
					{
						new global::Avalonia.Data.Binding
						{
							Path = "Classes",
							RelativeSource = new global::Avalonia.Data.RelativeSource()
							{
								Mode = global::Avalonia.Data.RelativeSourceMode.FindAncestor,
								AncestorType = typeof(global::Avalonia.Controls.Menu),
							},
						},
						new global::Avalonia.Data.Binding
						{
							Source = true,
						},
						new global::Avalonia.Data.Binding
						{
							Source = false,
						},
					},
				}, null);

				// The header is the second child of the orientation-switching stack, so it goes
				// below the icon when vertical and beside it when horizontal.
				ContentPresenter headerPresenter = new ContentPresenter();
				itemIconLayout.Children.Add(headerPresenter);
				headerPresenter.Name = "PART_HeaderPresenter";
				context.AvaloniaNameScope.Register("PART_HeaderPresenter", headerPresenter);
				SetValueOrBind(headerPresenter, ContentPresenter.ContentProperty, new TemplateBinding(HeaderedSelectingItemsControl.HeaderProperty).ProvideValue());
				headerPresenter.Bind(ContentPresenter.ContentTemplateProperty, new TemplateBinding(HeaderedSelectingItemsControl.HeaderTemplateProperty).ProvideValue(), null);
				// MinWidth and MaxWidth come from the MenuItem; together with TextWrapping.Wrap, a
				// header longer than MaxWidth wraps onto new lines, and the centre alignments keep
				// each line centred.
				headerPresenter.Bind(Layoutable.MinWidthProperty, new TemplateBinding(Layoutable.MinWidthProperty).ProvideValue(), null);
				headerPresenter.Bind(Layoutable.MaxWidthProperty, new TemplateBinding(Layoutable.MaxWidthProperty).ProvideValue(), null);
				headerPresenter.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
				headerPresenter.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center, BindingPriority.Template);
				headerPresenter.SetValue(ContentPresenter.TextWrappingProperty, TextWrapping.Wrap, BindingPriority.Template);
				headerPresenter.SetValue(ContentPresenter.HorizontalContentAlignmentProperty, HorizontalAlignment.Center, BindingPriority.Template);
				headerPresenter.SetValue(ContentPresenter.TextAlignmentProperty, TextAlignment.Center, BindingPriority.Template);
				// With access keys recognised, the header text can mark a character as the item's
				// keyboard shortcut.
				headerPresenter.SetValue(ContentPresenter.RecognizesAccessKeyProperty, true, BindingPriority.Template);
				// The class lets styles aim at header text of top-level items only, apart from
				// nested menu item headers.
				headerPresenter.Classes.Add("TopLevelMenuItem");
				headerPresenter.Bind(Visual.IsVisibleProperty, new global::Avalonia.Data.MultiBinding
				{
					Converter = global::Daldevel.AvaloniaControls.Converters.DevoMultiConverters.ClassToChoiceConverter,
					ConverterParameter = "MacOS_Theme_MenuItemIconOnly",
					Bindings =
					{
						new global::Avalonia.Data.Binding
						{
							Path = "Classes",
							RelativeSource = new global::Avalonia.Data.RelativeSource()
							{
								Mode = global::Avalonia.Data.RelativeSourceMode.FindAncestor,
								AncestorType = typeof(global::Avalonia.Controls.Menu),
							},
						},
						new global::Avalonia.Data.Binding
						{
							Source = false,
						},
						new global::Avalonia.Data.Binding
						{
							Source = true,
						},
					},
				}, null);

				// The popup is part of the item's own tree, so it is found as PART_Popup and
				// created and destroyed with the item.
				Popup popup = new Popup();
				mainLayout.Children.Add(popup);
				popup.Name = "PART_Popup";
				context.AvaloniaNameScope.Register("PART_Popup", popup);
				// The window manager shadow is switched off; the drop-down's shadow comes from the
				// BoxShadow on popupBorder below.
				popup.SetValue(Popup.WindowManagerAddShadowHintProperty, false, BindingPriority.Template);
				// Binding MinWidth to the MenuItem's Bounds.Width keeps the drop-down at least as
				// wide as the item that opened it.
				popup.Bind(Layoutable.MinWidthProperty, new global::Avalonia.Markup.Xaml.MarkupExtensions.ReflectionBindingExtension("Bounds.Width")
				{
					RelativeSource = new global::Avalonia.Data.RelativeSource(global::Avalonia.Data.RelativeSourceMode.TemplatedParent),
				}.ProvideValue(context), null);
				// Light dismiss lets a click outside the popup close it.
				popup.SetValue(Popup.IsLightDismissEnabledProperty, true, BindingPriority.Template);
				// Two-way binding keeps the popup and IsSubMenuOpen in step in both directions:
				// opening the submenu opens the popup, and closing the popup by light dismiss
				// writes false back to the MenuItem.
				popup.Bind(Popup.IsOpenProperty, new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.MenuItem.IsSubMenuOpenProperty) { Mode = global::Avalonia.Data.BindingMode.TwoWay }.ProvideValue(), null);
				popup.SetValue(Popup.PlacementProperty, PlacementMode.BottomEdgeAlignedLeft, BindingPriority.Template);
				popup.Bind(Popup.HorizontalOffsetProperty, new DynamicResourceExtension("MenuPopupHorizontalOffset").ProvideValue(context), null);
				// Input over the ancestor Menu passes through the popup overlay, so while one
				// drop-down is open the pointer can still reach the other top-level items.
				popup.Bind(Popup.OverlayInputPassThroughElementProperty, new global::Avalonia.Markup.Xaml.MarkupExtensions.ReflectionBindingExtension("$parent[Menu]").ProvideValue(context), null);
				// The toolbar offset resource is the first candidate and the regular menu offset
				// the second, matched to the same class that rearranges the item above.
				popup.Bind(Popup.VerticalOffsetProperty, new global::Avalonia.Data.MultiBinding
				{
					Converter = global::Daldevel.AvaloniaControls.Converters.DevoMultiConverters.ClassToChoiceConverter,
					ConverterParameter = MenuLabelBelowIconClass,
					Bindings =
					{
						new global::Avalonia.Data.Binding
						{
							Path = "Classes",
							RelativeSource = new global::Avalonia.Data.RelativeSource()
							{
								Mode = global::Avalonia.Data.RelativeSourceMode.FindAncestor,
								AncestorType = typeof(global::Avalonia.Controls.Menu),
							},
						},
						new global::Avalonia.Data.Binding
						{
							Source = new global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension("MenuToolBarPopupVerticalOffset").ProvideValue(context),
						},
						new global::Avalonia.Data.Binding
						{
							Source = new global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension("MenuPopupVerticalOffset").ProvideValue(context),
						},
					},
				}, null);

				// popupBorder sets the look of the drop-down surface; every value but the margin
				// is a dynamic resource, so a theme change restyles an open drop-down.
				Border popupBorder = new Border();
				popup.Child = popupBorder;
				SetValueOrBind(popupBorder, Layoutable.MarginProperty, new StaticResourceExtension("PopupMargin").ProvideValue(context));
				popupBorder.Bind(Border.BackgroundProperty, new DynamicResourceExtension("PopupBackgroundBrush").ProvideValue(context), null);
				popupBorder.Bind(Border.BorderBrushProperty, new DynamicResourceExtension("MenuFlyoutPresenterBorderBrush").ProvideValue(context), null);
				popupBorder.Bind(Border.BorderThicknessProperty, new DynamicResourceExtension("MenuFlyoutPresenterBorderThickness").ProvideValue(context), null);
				popupBorder.Bind(Decorator.PaddingProperty, new DynamicResourceExtension("MenuFlyoutPadding").ProvideValue(context), null);
				popupBorder.Bind(Layoutable.MaxWidthProperty, new DynamicResourceExtension("FlyoutThemeMaxWidth").ProvideValue(context), null);
				popupBorder.Bind(Layoutable.MinHeightProperty, new DynamicResourceExtension("MenuFlyoutThemeMinHeight").ProvideValue(context), null);
				// Stretch lets the surface fill the width set by the popup's MinWidth binding.
				popupBorder.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.Template);
				popupBorder.Bind(Border.BoxShadowProperty, new DynamicResourceExtension("PopupShadow").ProvideValue(context), null);
				popupBorder.Bind(Border.CornerRadiusProperty, new DynamicResourceExtension("LayoutCornerRadius").ProvideValue(context), null);

				ScrollViewer scrollViewer = new ScrollViewer();
				popupBorder.Child = scrollViewer;
				// The ScrollViewer lets a long list of sub-items scroll inside the height the
				// popup gets.
				SetValueOrBind(scrollViewer, StyledElement.ThemeProperty, new StaticResourceExtension("FluentMenuScrollViewer").ProvideValue(context));

				ItemsPresenter itemsPresenter = new ItemsPresenter();
				scrollViewer.Content = itemsPresenter;
				itemsPresenter.Name = "PART_ItemsPresenter";
				context.AvaloniaNameScope.Register("PART_ItemsPresenter", itemsPresenter);
				// The items panel is taken from the MenuItem, so the panel set on the item decides
				// how its sub-items are laid out.
				itemsPresenter.Bind(ItemsPresenter.ItemsPanelProperty, new TemplateBinding(ItemsControl.ItemsPanelProperty).ProvideValue(), null);
				itemsPresenter.Bind(Layoutable.MarginProperty, new DynamicResourceExtension("MenuFlyoutScrollerMargin").ProvideValue(context), null);
				// A shared size scope lets grid columns in the sub-item templates that name the
				// same SharedSizeGroup take one common width, so they line up from row to row.
				itemsPresenter.SetValue(Grid.IsSharedSizeScopeProperty, true, BindingPriority.Template);

				// Pops the parent pushed at the start and ends the root's initialization only
				// after the whole tree is built.
				context.PopParent();
				layoutRoot.EndInit();
				return layoutRoot;
			}

			/// <summary>
			/// Resource lookups can yield either a plain value or a binding; passing a binding to
			/// SetValue would store the binding object itself as the property value, so bindings
			/// are attached with Bind.
			/// </summary>
			private static void SetValueOrBind(AvaloniaObject target, AvaloniaProperty property, object value)
			{
				if (value is IBinding binding)
				{
					AvaloniaObjectExtensions.Bind(target, property, binding, null);
				}
				else
				{
					// Plain values go in at Template priority, the same level as the direct
					// SetValue calls above, so local values on these parts can still override
					// them.
					target.SetValue(property, value, BindingPriority.Template);
				}
			}
		}
	}
}

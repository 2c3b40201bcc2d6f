/*
 * Builds the control theme for calendar day buttons and the visual tree its template produces.
 * BuildCalendarDayButtonTheme creates the base setters and resource-backed brushes. It adds a
 * template setter that defers to BuildCalendarDayButtonTemplate, plus nested styles for the
 * selected, today, inactive, blackout and disabled states. Whenever a value comes from a markup
 * extension, the owning object is pushed on the context's parent stack first and popped
 * afterwards, so pushes and pops must stay balanced. The template builds a Panel holding a rounded
 * Border named Root, and inside it a Panel that overlays the content presenter with a hidden
 * one-pixel Rectangle named Blackout. The theme's styles reach these parts by name.
 */
namespace Daldevel.AvaloniaTheme.MacOS.Internal
{
	#pragma warning disable 1591

	internal partial class MacOsTheme : global::Avalonia.Styling.Styles
	{
		private partial class XamlBuilders
		{
			/// <summary>
			/// RegisterControlThemes registers this builder for CalendarDayButton and passes it a
			/// service provider. The single context created here is shared by every nested setter
			/// and style, and it is also handed to the deferred template factory.
			/// </summary>
			public static unsafe global::System.Object BuildCalendarDayButtonTheme(global::System.IServiceProvider serviceProvider)
			{
				var xamlContext = CreateContext(serviceProvider);
				global::Avalonia.Styling.ControlTheme theme = new global::Avalonia.Styling.ControlTheme();
				// The theme stays on the parent stack for the whole build and is popped only just
				// before returning. This way every markup extension inside sees it as an ancestor.
				xamlContext.PushParent(theme);
				theme.TargetType = typeof(global::Avalonia.Controls.Primitives.CalendarDayButton);
				// With Release, a click registers only when the pointer is let go over the day
				// button, not when it is pressed.
				theme.Add(new global::Avalonia.Styling.Setter { Property = global::Avalonia.Controls.Button.ClickModeProperty, Value = global::Avalonia.Controls.ClickMode.Release });
				// The minimums guarantee at least a 16 by 16 cell. With the 2-pixel margin on
				// every side, each day takes at least 20 by 20 in the calendar grid.
				theme.Add(new global::Avalonia.Styling.Setter { Property = global::Avalonia.Layout.Layoutable.MinWidthProperty, Value = 16d });
				theme.Add(new global::Avalonia.Styling.Setter { Property = global::Avalonia.Layout.Layoutable.MinHeightProperty, Value = 16d });
				theme.Add(new global::Avalonia.Styling.Setter { Property = global::Avalonia.Layout.Layoutable.MarginProperty, Value = new global::Avalonia.Thickness(2d, 2d, 2d, 2d) });
				// The template binds Padding to the content presenter's Margin, so zero here
				// places the content directly against the Root border.
				theme.Add(new global::Avalonia.Styling.Setter { Property = global::Avalonia.Controls.Primitives.TemplatedControl.PaddingProperty, Value = new global::Avalonia.Thickness(0d, 0d, 0d, 0d) });
				{
					// A resource-backed setter follows a fixed sequence. Push it as parent, name
					// Setter.Value as the target property while the extension provides its value,
					// then clear the target and pop. Dropping the reset would leave a stale target
					// for the next extension.
					global::Avalonia.Styling.Setter __x4 = new global::Avalonia.Styling.Setter();
					xamlContext.PushParent(__x4);
					__x4.Property = global::Avalonia.Controls.Primitives.TemplatedControl.ForegroundProperty;
					xamlContext.ProvideTargetProperty = global::CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
					// The brush is a dynamic resource lookup, so switching theme variant recolours
					// the text without rebuilding this theme. The same applies to the background
					// below.
					__x4.Value = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("ForegroundHighBrush").ProvideValue(xamlContext);
					xamlContext.ProvideTargetProperty = null;
					xamlContext.PopParent();
					theme.Add(__x4);
				}
				{
					global::Avalonia.Styling.Setter __x6 = new global::Avalonia.Styling.Setter();
					xamlContext.PushParent(__x6);
					__x6.Property = global::Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty;
					xamlContext.ProvideTargetProperty = global::CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
					__x6.Value = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("BackgroundBrush").ProvideValue(xamlContext);
					xamlContext.ProvideTargetProperty = null;
					xamlContext.PopParent();
					theme.Add(__x6);
				}
				// The button itself does not clip. The template's Root border turns clipping on
				// instead, so content is cut to the 2-pixel rounded corners.
				theme.Add(new global::Avalonia.Styling.Setter { Property = global::Avalonia.Visual.ClipToBoundsProperty, Value = false });
				// These alignments reach the content presenter through template bindings, which
				// centres the day number inside the cell.
				theme.Add(new global::Avalonia.Styling.Setter { Property = global::Avalonia.Controls.ContentControl.HorizontalContentAlignmentProperty, Value = global::Avalonia.Layout.HorizontalAlignment.Center });
				theme.Add(new global::Avalonia.Styling.Setter { Property = global::Avalonia.Controls.ContentControl.VerticalContentAlignmentProperty, Value = global::Avalonia.Layout.VerticalAlignment.Center });
				{
					global::Avalonia.Styling.Setter __x14 = new global::Avalonia.Styling.Setter();
					xamlContext.PushParent(__x14);
					__x14.Property = global::Avalonia.Controls.Primitives.TemplatedControl.TemplateProperty;
					{
						// The template is not built here. DeferredTransformationFactoryV3 receives
						// a function pointer to BuildCalendarDayButtonTemplate together with the
						// current context, and calls it each time the template is applied. Each
						// button therefore gets its own tree.
						global::Avalonia.Markup.Xaml.Templates.ControlTemplate __x15 = new global::Avalonia.Markup.Xaml.Templates.ControlTemplate();
						xamlContext.PushParent(__x15);
						__x15.Content = global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<global::Avalonia.Controls.Control>((nint)(delegate*<global::System.IServiceProvider, object>)(&BuildCalendarDayButtonTemplate), xamlContext);
						xamlContext.PopParent();
						__x14.Value = __x15;
					}
					xamlContext.PopParent();
					theme.Add(__x14);
				}
				{
					global::Avalonia.Styling.Style __x18 = new global::Avalonia.Styling.Style();
					xamlContext.PushParent(__x18);
					// The :selected style does not change the button's own Background. Its nested
					// style sets the Background of the Border named Root, so the selection colour
					// fills the rounded border area.
					__x18.Selector = global::Avalonia.Styling.Selectors.Class(global::Avalonia.Styling.Selectors.Nesting(null), ":selected");
					{
						global::Avalonia.Styling.Style __x20 = new global::Avalonia.Styling.Style();
						xamlContext.PushParent(__x20);
						// The chain Nesting, Template, OfType Border, Name Root means: the Border
						// named Root inside this button's template. Root is registered under that
						// exact name in the template builder, so renaming either side breaks the
						// match.
						__x20.Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Nesting(null)), typeof(global::Avalonia.Controls.Border)), "Root");
						{
							global::Avalonia.Styling.Setter __x22 = new global::Avalonia.Styling.Setter();
							xamlContext.PushParent(__x22);
							__x22.Property = global::Avalonia.Controls.Border.BackgroundProperty;
							xamlContext.ProvideTargetProperty = global::CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
							__x22.Value = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("CalendarSelectedBackgroundBrush").ProvideValue(xamlContext);
							xamlContext.ProvideTargetProperty = null;
							xamlContext.PopParent();
							__x20.Add(__x22);
						}
						xamlContext.PopParent();
						__x18.Add(__x20);
					}
					xamlContext.PopParent();
					theme.Add(__x18);
				}
				{
					global::Avalonia.Styling.Style __x24 = new global::Avalonia.Styling.Style();
					xamlContext.PushParent(__x24);
					// The today style changes only the foreground. The selection and background
					// setters are left alone, so a selected today cell gets both effects.
					__x24.Selector = global::Avalonia.Styling.Selectors.Class(global::Avalonia.Styling.Selectors.Nesting(null), ":today");
					{
						global::Avalonia.Styling.Setter __x26 = new global::Avalonia.Styling.Setter();
						xamlContext.PushParent(__x26);
						__x26.Property = global::Avalonia.Controls.Primitives.TemplatedControl.ForegroundProperty;
						xamlContext.ProvideTargetProperty = global::CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
						__x26.Value = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("SystemAccentColor").ProvideValue(xamlContext);
						xamlContext.ProvideTargetProperty = null;
						xamlContext.PopParent();
						__x24.Add(__x26);
					}
					xamlContext.PopParent();
					theme.Add(__x24);
				}
				{
					global::Avalonia.Styling.Style __x27 = new global::Avalonia.Styling.Style();
					xamlContext.PushParent(__x27);
					// Days with the :inactive pseudo-class are drawn with the low-emphasis
					// ForegroundLowBrush instead of ForegroundHighBrush.
					__x27.Selector = global::Avalonia.Styling.Selectors.Class(global::Avalonia.Styling.Selectors.Nesting(null), ":inactive");
					{
						global::Avalonia.Styling.Setter __x29 = new global::Avalonia.Styling.Setter();
						xamlContext.PushParent(__x29);
						__x29.Property = global::Avalonia.Controls.Primitives.TemplatedControl.ForegroundProperty;
						xamlContext.ProvideTargetProperty = global::CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
						__x29.Value = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("ForegroundLowBrush").ProvideValue(xamlContext);
						xamlContext.ProvideTargetProperty = null;
						xamlContext.PopParent();
						__x27.Add(__x29);
					}
					xamlContext.PopParent();
					theme.Add(__x27);
				}
				{
					// This style is built with an object initializer and is never pushed on the
					// context, because its only setter holds a constant rather than a markup
					// extension. It reveals the Blackout rectangle, which the template creates
					// hidden.
					global::Avalonia.Styling.Style __x30 = new global::Avalonia.Styling.Style { Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Class(global::Avalonia.Styling.Selectors.Nesting(null), ":blackout")), typeof(global::Avalonia.Controls.Shapes.Rectangle)), "Blackout")};
					__x30.Add(new global::Avalonia.Styling.Setter { Property = global::Avalonia.Visual.IsVisibleProperty, Value = true });
					theme.Add(__x30);
				}
				{
					global::Avalonia.Styling.Style __x32 = new global::Avalonia.Styling.Style();
					xamlContext.PushParent(__x32);
					// Only the content presenter's foreground changes when the button is disabled.
					// The Root background and border stay as they are.
					__x32.Selector = global::Avalonia.Styling.Selectors.Name(global::Avalonia.Styling.Selectors.OfType(global::Avalonia.Styling.Selectors.Template(global::Avalonia.Styling.Selectors.Class(global::Avalonia.Styling.Selectors.Nesting(null), ":disabled")), typeof(global::Avalonia.Controls.Presenters.ContentPresenter)), "PART_ContentPresenter");
					{
						global::Avalonia.Styling.Setter __x34 = new global::Avalonia.Styling.Setter();
						xamlContext.PushParent(__x34);
						__x34.Property = global::Avalonia.Controls.Presenters.ContentPresenter.ForegroundProperty;
						xamlContext.ProvideTargetProperty = global::CompiledAvaloniaXaml.XamlIlHelpers.SetterValueProperty();
						__x34.Value = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("CalendarViewWeekDayForegroundDisabled").ProvideValue(xamlContext);
						xamlContext.ProvideTargetProperty = null;
						xamlContext.PopParent();
						__x32.Add(__x34);
					}
					xamlContext.PopParent();
					theme.Add(__x32);
				}
				// This pops the theme pushed at the start and balances the stack. Every push above
				// has a matching pop inside its own block.
				xamlContext.PopParent();
				return theme;
			}

			/// <summary>
			/// Called through the deferred factory every time the template is instantiated. It
			/// creates a fresh context from the given provider and returns the root Panel as an
			/// object.
			/// </summary>
			public static global::System.Object BuildCalendarDayButtonTemplate(global::System.IServiceProvider serviceProvider)
			{
				var xamlContext = CreateContext(serviceProvider);
				// The root Panel is stored as IntermediateRoot so the context can reach it during
				// the build. It is also the value returned at the end.
				xamlContext.IntermediateRoot = new global::Avalonia.Controls.Panel();
				global::Avalonia.Controls.Panel __x2;
				((global::System.ComponentModel.ISupportInitialize)(__x2 = (global::Avalonia.Controls.Panel)xamlContext.IntermediateRoot)).BeginInit();
				xamlContext.PushParent(__x2);
				{
					var __x4 = __x2;
					{
						global::Avalonia.Controls.Border __x5;
						((global::System.ComponentModel.ISupportInitialize)(__x5 = new global::Avalonia.Controls.Border())).BeginInit();
						__x4.Children.Add(__x5);
						var __x6 = __x5;
						{
							var __x7 = __x6;
							xamlContext.PushParent(__x7);
							{
								var __x8 = __x7;
								// Root is both named and registered in the context's name scope.
								// The theme's template selectors match on this name.
								__x7.Name = "Root";
								xamlContext.AvaloniaNameScope.Register("Root", __x7);
								// Root's Background follows the templated button's Background,
								// which the theme sets from BackgroundBrush and which a local
								// Background on the button can override.
								__x8.Bind(
									global::Avalonia.Controls.Border.BackgroundProperty,
									new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty).ProvideValue()
								);
								// These are Template-priority values: no border, 2-pixel corners,
								// and clipping turned on, so children are cut to the rounded
								// shape.
								__x8.SetValue(global::Avalonia.Controls.Border.BorderThicknessProperty, new global::Avalonia.Thickness(0d, 0d, 0d, 0d), global::Avalonia.Data.BindingPriority.Template);
								__x8.SetValue(global::Avalonia.Controls.Border.CornerRadiusProperty, new global::Avalonia.CornerRadius(2d, 2d, 2d, 2d), global::Avalonia.Data.BindingPriority.Template);
								__x8.SetValue(global::Avalonia.Visual.ClipToBoundsProperty, true, global::Avalonia.Data.BindingPriority.Template);
								{
									global::Avalonia.Controls.Panel __x9;
									((global::System.ComponentModel.ISupportInitialize)(__x9 = new global::Avalonia.Controls.Panel())).BeginInit();
									// A Panel lays its children over one another in the same area.
									// The content presenter and the Blackout rectangle therefore
									// overlap, and the rectangle, added second, draws on top.
									__x7.Child = __x9;
									var __x10 = __x9;
									{
										var __x12 = __x10;
										xamlContext.PushParent(__x12);
										{
											var __x14 = __x12;
											{
												global::Avalonia.Controls.Presenters.ContentPresenter __x15;
												((global::System.ComponentModel.ISupportInitialize)(__x15 = new global::Avalonia.Controls.Presenters.ContentPresenter())).BeginInit();
												__x14.Children.Add(__x15);
												var __x16 = __x15;
												{
													var __x17 = __x16;
													// The disabled style targets PART_ContentPresenter
													// by this name.
													__x16.Name = "PART_ContentPresenter";
													xamlContext.AvaloniaNameScope.Register("PART_ContentPresenter", __x16);
													__x17.Bind(
														global::Avalonia.Controls.Presenters.ContentPresenter.ContentTemplateProperty,
														new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.ContentControl.ContentTemplateProperty).ProvideValue()
													);
													__x17.Bind(
														global::Avalonia.Controls.ContentControl.ContentProperty,
														new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.ContentControl.ContentProperty).ProvideValue()
													);
													__x17.Bind(
														global::Avalonia.Layout.Layoutable.HorizontalAlignmentProperty,
														new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.ContentControl.HorizontalContentAlignmentProperty).ProvideValue()
													);
													__x17.Bind(
														global::Avalonia.Layout.Layoutable.VerticalAlignmentProperty,
														new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.ContentControl.VerticalContentAlignmentProperty).ProvideValue()
													);
													// The button's Padding becomes the presenter's
													// Margin. With the theme's zero padding, the content
													// fills the Root border.
													__x17.Bind(
														global::Avalonia.Layout.Layoutable.MarginProperty,
														new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.PaddingProperty).ProvideValue()
													);
												}
												((global::System.ComponentModel.ISupportInitialize)__x15).EndInit();
											}
											{
												global::Avalonia.Controls.Shapes.Rectangle __x18;
												((global::System.ComponentModel.ISupportInitialize)(__x18 = new global::Avalonia.Controls.Shapes.Rectangle())).BeginInit();
												__x14.Children.Add(__x18);
												var __x19 = __x18;
												{
													var __x20 = __x19;
													// The rectangle is pushed as parent because its Fill
													// below comes from a dynamic resource.
													xamlContext.PushParent(__x20);
													{
														var __x21 = __x20;
														__x20.Name = "Blackout";
														xamlContext.AvaloniaNameScope.Register("Blackout", __x20);
														// No width or alignment is set, so the rectangle
														// stretches across the cell. Its fixed 1-pixel
														// height is centred in a slot shortened by the
														// 1-pixel bottom margin. In a 20-pixel-high cell the
														// slot is 19 high, so the line runs from 9 to 10.
														__x21.SetValue(global::Avalonia.Layout.Layoutable.HeightProperty, 1d, global::Avalonia.Data.BindingPriority.Template);
														// The Fill property is named as the target while the
														// dynamic resource extension runs, cleared again,
														// and only then is the resulting binding applied.
														xamlContext.ProvideTargetProperty = global::Avalonia.Controls.Shapes.Shape.FillProperty;
														var __x22 = new global::Avalonia.Markup.Xaml.MarkupExtensions.DynamicResourceExtension("ForegroundHighBrush").ProvideValue(xamlContext);
														xamlContext.ProvideTargetProperty = null;
														__x21.Bind(
															global::Avalonia.Controls.Shapes.Shape.FillProperty,
															__x22
														);
														__x21.SetValue(global::Avalonia.Layout.Layoutable.MarginProperty, new global::Avalonia.Thickness(0d, 0d, 0d, 1d), global::Avalonia.Data.BindingPriority.Template);
														// The rectangle is hidden by default. Only the
														// :blackout style in the theme makes it visible.
														__x21.SetValue(global::Avalonia.Visual.IsVisibleProperty, false, global::Avalonia.Data.BindingPriority.Template);
													}
													xamlContext.PopParent();
												}
												((global::System.ComponentModel.ISupportInitialize)__x18).EndInit();
											}
										}
										xamlContext.PopParent();
									}
									((global::System.ComponentModel.ISupportInitialize)__x9).EndInit();
								}
							}
							xamlContext.PopParent();
						}
						((global::System.ComponentModel.ISupportInitialize)__x5).EndInit();
					}
				}
				xamlContext.PopParent();
				((global::System.ComponentModel.ISupportInitialize)__x2).EndInit();
				// Returns the root Panel stored at the start, now fully initialized with the whole
				// tree beneath it.
				return xamlContext.IntermediateRoot;
			}
		}
	}
	#pragma warning restore 1591
}

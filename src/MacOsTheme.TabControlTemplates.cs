/*
 * Builds, in code, the control trees for two tab control templates and returns four theme resource
 * values used for light tab items. Each template method creates a root Border holding a DockPanel.
 * The DockPanel has a tab strip Border wrapping an ItemsPresenter, followed by a ContentPresenter
 * for the selected tab. Every element is opened with BeginInit, attached to its parent,
 * configured, and closed with EndInit, with inner elements closed before outer ones. Names are
 * registered in the INameScope taken from the provider when one is available, so the TabControl
 * can find its parts. The four small builders each resolve one static resource key through the
 * same provider.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Controls.Metadata;
using Avalonia.Controls.Notifications;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.LogicalTree;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Threading;
using Daldevel.AvaloniaControls.Converters;
using Avalonia.Styling;
using Avalonia.Markup.Xaml;

namespace Daldevel.AvaloniaTheme.MacOS.Internal;

    internal partial class MacOsTheme : Styles
    {
        private partial class XamlBuilders
        {
            /// <summary>
            /// Framed layout: the tab strip is a bordered, horizontally centred box drawn above the
            /// content, and the selected content carries the control's own border. The root is
            /// returned as object, and its name scope comes from the caller's provider.
            /// </summary>
            public static object BuildFramedTabControlTemplate(global::System.IServiceProvider provider)
            {
                // Null when the provider is null or offers no name scope; every Register call
                // below then does nothing, but each element's Name is still set.
                var nameScope = provider?.GetService(typeof(global::Avalonia.Controls.INameScope)) as global::Avalonia.Controls.INameScope;
                var result = new global::Avalonia.Controls.Border();
                // BeginInit defers initialization until EndInit at the end of the method, so
                // property and child setup here counts as one batch.
                result.BeginInit();
                {
                    // TemplateBinding is a one-way link from the templated TabControl, so later
                    // changes to its Background, HorizontalAlignment or VerticalAlignment reach
                    // this root without rebuilding.
                    result[!global::Avalonia.Controls.Border.BackgroundProperty] =
                        new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty);
                    // Clipping is turned off from the root down through the strip and presenter,
                    // so content drawn outside an element's bounds stays visible.
                    result.SetValue(global::Avalonia.Visual.ClipToBoundsProperty, false, global::Avalonia.Data.BindingPriority.Template);
                    result[!global::Avalonia.Layout.Layoutable.HorizontalAlignmentProperty] =
                        new global::Avalonia.Data.TemplateBinding(global::Avalonia.Layout.Layoutable.HorizontalAlignmentProperty);
                    result[!global::Avalonia.Layout.Layoutable.VerticalAlignmentProperty] =
                        new global::Avalonia.Data.TemplateBinding(global::Avalonia.Layout.Layoutable.VerticalAlignmentProperty);
                    var dockPanel = new global::Avalonia.Controls.DockPanel();
                    dockPanel.BeginInit();
                    // The DockPanel is attached before its children are added; the child order
                    // matters because the DockPanel docks children in sequence and lets the last
                    // one fill the remaining space.
                    result.Child = dockPanel;
                    {
                        dockPanel.SetValue(global::Avalonia.Visual.ClipToBoundsProperty, false, global::Avalonia.Data.BindingPriority.Template);
                        // The tab strip goes in first, so it claims its docked edge before the
                        // content host takes what is left.
                        var tabstripPanel = new global::Avalonia.Controls.Border();
                        tabstripPanel.BeginInit();
                        dockPanel.Children.Add(tabstripPanel);
                        tabstripPanel.Name = "TabstripPanel";
                        nameScope?.Register("TabstripPanel", tabstripPanel);
                        tabstripPanel.SetValue(global::Avalonia.Visual.ClipToBoundsProperty, false, global::Avalonia.Data.BindingPriority.Template);
                        // Layout rounding is off for the strip, so its fractional border widths
                        // and sizes are not snapped to whole device pixels.
                        tabstripPanel.SetValue(global::Avalonia.Layout.Layoutable.UseLayoutRoundingProperty, false, global::Avalonia.Data.BindingPriority.Template);
                        // Brushes and corner radius come from resource observables rather than
                        // fixed values, so they update when the named resources change, for
                        // example on a theme variant switch.
                        tabstripPanel.Bind(global::Avalonia.Controls.Border.BackgroundProperty,
                            tabstripPanel.GetResourceObservable("TabControlBackgroundBrush"), global::Avalonia.Data.BindingPriority.Template);
                        tabstripPanel.SetValue(global::Avalonia.Layout.Layoutable.HorizontalAlignmentProperty,
                            global::Avalonia.Layout.HorizontalAlignment.Center, global::Avalonia.Data.BindingPriority.Template);
                        tabstripPanel.Bind(global::Avalonia.Controls.Border.BorderBrushProperty,
                            tabstripPanel.GetResourceObservable("LayoutBorderMidBrush"), global::Avalonia.Data.BindingPriority.Template);
                        // Uneven widths are set on purpose: the bottom edge is slightly thicker
                        // than the other three.
                        tabstripPanel.SetValue(global::Avalonia.Controls.Border.BorderThicknessProperty, new global::Avalonia.Thickness(0.50, 0.50, 0.50, 0.60), global::Avalonia.Data.BindingPriority.Template);
                        tabstripPanel.Bind(global::Avalonia.Controls.Border.CornerRadiusProperty,
                            tabstripPanel.GetResourceObservable("ControlCornerRadius"), global::Avalonia.Data.BindingPriority.Template);
                        tabstripPanel.SetValue(global::Avalonia.Controls.Decorator.PaddingProperty,
                            new global::Avalonia.Thickness(2, 0, 0, 0), global::Avalonia.Data.BindingPriority.Template);
                        // Later DockPanel children draw on top of earlier ones; ZIndex 1 lifts the
                        // strip above the content host that follows it, where the two overlap.
                        tabstripPanel.SetValue(global::Avalonia.Visual.ZIndexProperty, 1, global::Avalonia.Data.BindingPriority.Template);
                        // The strip docks to whichever edge the TabControl's TabStripPlacement
                        // names, and follows changes to that property.
                        tabstripPanel[!global::Avalonia.Controls.DockPanel.DockProperty] =
                            new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.TabControl.TabStripPlacementProperty);
                        // The binding has a Source and no Path, so it binds to the resource value
                        // itself and passes it through the converter with the factors resource as
                        // parameter. Both resources are resolved once here through the provider,
                        // not tracked afterwards.
                        tabstripPanel[!global::Avalonia.Layout.Layoutable.MarginProperty] = new global::Avalonia.Data.Binding
                        {
                            Source = new global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension("InputControlsSpaceForFocusBorder").ProvideValue(provider),
                            Converter = global::Daldevel.AvaloniaControls.Converters.DevoConverters.ThicknessToSelectiveThicknessConverter,
                            ConverterParameter = new global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension("TabControlSpaceForFocusFactors").ProvideValue(provider)
                        };
                        // The ItemsPresenter shows the tab headers inside the strip, using
                        // whatever items panel the TabControl supplies through ItemsPanel.
                        var itemsPresenter = new global::Avalonia.Controls.Presenters.ItemsPresenter();
                        itemsPresenter.BeginInit();
                        tabstripPanel.Child = itemsPresenter;
                        // The PART_ prefixed names are the ones the templated control looks up, so
                        // renaming them would leave the TabControl without its header presenter or
                        // content host.
                        itemsPresenter.Name = "PART_ItemsPresenter";
                        nameScope?.Register("PART_ItemsPresenter", itemsPresenter);
                        itemsPresenter.SetValue(global::Avalonia.Visual.ClipToBoundsProperty, false, global::Avalonia.Data.BindingPriority.Template);
                        itemsPresenter[!global::Avalonia.Controls.Presenters.ItemsPresenter.ItemsPanelProperty] =
                            new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.ItemsControl.ItemsPanelProperty);
                        // The presenter is closed before the strip that contains it, keeping
                        // EndInit calls in inner-to-outer order.
                        itemsPresenter.EndInit();
                        tabstripPanel.EndInit();
                    }
                    {
                        // As the last DockPanel child, the content host fills the space the strip
                        // leaves free.
                        var contentHost = new global::Avalonia.Controls.Presenters.ContentPresenter();
                        contentHost.BeginInit();
                        dockPanel.Children.Add(contentHost);
                        contentHost.Name = "PART_SelectedContentHost";
                        nameScope?.Register("PART_SelectedContentHost", contentHost);
                        // In this framed variant the TabControl's border brush, thickness and
                        // corner radius are drawn around the selected content rather than around
                        // the whole control.
                        contentHost[!global::Avalonia.Controls.Presenters.ContentPresenter.BorderBrushProperty] =
                            new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.BorderBrushProperty);
                        contentHost[!global::Avalonia.Controls.Presenters.ContentPresenter.BorderThicknessProperty] =
                            new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.BorderThicknessProperty);
                        contentHost[!global::Avalonia.Controls.Presenters.ContentPresenter.CornerRadiusProperty] =
                            new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.CornerRadiusProperty);
                        // The TabControl's Padding is applied as the host's Margin, so it becomes
                        // space outside the content frame; with Padding 4, the frame sits 4 units
                        // in from the strip and the root edges.
                        contentHost[!global::Avalonia.Layout.Layoutable.MarginProperty] =
                            new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.PaddingProperty);
                        contentHost[!global::Avalonia.Controls.Presenters.ContentPresenter.HorizontalContentAlignmentProperty] =
                            new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.TabControl.HorizontalContentAlignmentProperty);
                        contentHost[!global::Avalonia.Controls.Presenters.ContentPresenter.VerticalContentAlignmentProperty] =
                            new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.TabControl.VerticalContentAlignmentProperty);
                        // Content and ContentTemplate follow SelectedContent and
                        // SelectedContentTemplate, so switching tabs swaps what this presenter
                        // shows.
                        contentHost[!global::Avalonia.Controls.Presenters.ContentPresenter.ContentProperty] = new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.TabControl.SelectedContentProperty);
                        contentHost[!global::Avalonia.Controls.Presenters.ContentPresenter.ContentTemplateProperty] =
                            new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.TabControl.SelectedContentTemplateProperty);
                        contentHost.EndInit();
                    }
                    // The DockPanel is closed only after both children are complete, and the root
                    // is closed last, just before it is returned.
                    dockPanel.EndInit();
                }
                result.EndInit();
                return result;
            }

            /// <summary>
            /// Vertical strip layout: the control's border wraps the whole template, and the strip
            /// is a plain padded panel with its own background. It has no z-order lift or centring.
            /// </summary>
            public static object BuildVerticalStripTabControlTemplate(global::System.IServiceProvider provider)
            {
                var nameScope = provider?.GetService(typeof(global::Avalonia.Controls.INameScope)) as global::Avalonia.Controls.INameScope;
                var result = new global::Avalonia.Controls.Border();
                result.BeginInit();
                {
                    // The root is named and registered as RootElement, which the framed variant
                    // does not do.
                    result.Name = "RootElement";
                    nameScope?.Register("RootElement", result);
                    result.SetValue(global::Avalonia.Visual.ClipToBoundsProperty, false, global::Avalonia.Data.BindingPriority.Template);
                    // Border brush, thickness and corner radius sit on the root here, so the frame
                    // encloses both the strip and the content together.
                    result[!global::Avalonia.Controls.Border.BorderBrushProperty] =
                        new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.BorderBrushProperty);
                    result[!global::Avalonia.Controls.Border.BorderThicknessProperty] =
                        new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.BorderThicknessProperty);
                    result[!global::Avalonia.Controls.Border.CornerRadiusProperty] =
                        new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.CornerRadiusProperty);
                    result[!global::Avalonia.Controls.Border.BackgroundProperty] =
                        new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.BackgroundProperty);
                    result[!global::Avalonia.Layout.Layoutable.HorizontalAlignmentProperty] =
                        new global::Avalonia.Data.TemplateBinding(global::Avalonia.Layout.Layoutable.HorizontalAlignmentProperty);
                    result[!global::Avalonia.Layout.Layoutable.VerticalAlignmentProperty] =
                        new global::Avalonia.Data.TemplateBinding(global::Avalonia.Layout.Layoutable.VerticalAlignmentProperty);
                    var dockPanel = new global::Avalonia.Controls.DockPanel();
                    dockPanel.BeginInit();
                    result.Child = dockPanel;
                    {
                        dockPanel.SetValue(global::Avalonia.Visual.ClipToBoundsProperty, false, global::Avalonia.Data.BindingPriority.Template);
                        var tabstripPanel = new global::Avalonia.Controls.Border();
                        tabstripPanel.BeginInit();
                        dockPanel.Children.Add(tabstripPanel);
                        tabstripPanel.Name = "TabstripPanel";
                        nameScope?.Register("TabstripPanel", tabstripPanel);
                        tabstripPanel.SetValue(global::Avalonia.Visual.ClipToBoundsProperty, false, global::Avalonia.Data.BindingPriority.Template);
                        // Docking follows TabStripPlacement as in the framed template, so this
                        // layout only looks vertical when that placement is Left or Right.
                        tabstripPanel[!global::Avalonia.Controls.DockPanel.DockProperty] =
                            new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.TabControl.TabStripPlacementProperty);
                        // The strip background tracks its own resource key and changes with the
                        // active resources, while the root still takes Background from the
                        // control.
                        tabstripPanel.Bind(global::Avalonia.Controls.Border.BackgroundProperty,
                            tabstripPanel.GetResourceObservable("TabStripVerticalBackgroundBrush"), global::Avalonia.Data.BindingPriority.Template);
                        // Fixed padding of 5 left and right and 10 top and bottom separates the
                        // headers from the strip's edges.
                        tabstripPanel.SetValue(global::Avalonia.Controls.Decorator.PaddingProperty, new global::Avalonia.Thickness(5, 10, 5, 10), global::Avalonia.Data.BindingPriority.Template);
                        var itemsPresenter = new global::Avalonia.Controls.Presenters.ItemsPresenter();
                        itemsPresenter.BeginInit();
                        tabstripPanel.Child = itemsPresenter;
                        itemsPresenter.Name = "PART_ItemsPresenter";
                        nameScope?.Register("PART_ItemsPresenter", itemsPresenter);
                        itemsPresenter.SetValue(global::Avalonia.Visual.ClipToBoundsProperty, false, global::Avalonia.Data.BindingPriority.Template);
                        itemsPresenter[!global::Avalonia.Controls.Presenters.ItemsPresenter.ItemsPanelProperty] =
                            new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.ItemsControl.ItemsPanelProperty);
                        itemsPresenter.EndInit();
                        tabstripPanel.EndInit();

                        // The content host is added after the strip, inside the same block, so it
                        // is the DockPanel's last child and fills the rest of the space.
                        var contentHost = new global::Avalonia.Controls.Presenters.ContentPresenter();
                        contentHost.BeginInit();
                        dockPanel.Children.Add(contentHost);
                        contentHost.Name = "PART_SelectedContentHost";
                        nameScope?.Register("PART_SelectedContentHost", contentHost);
                        // The content host has no border of its own here; it gets the control's
                        // Padding as its margin and follows the selected content and template the
                        // same way as in the framed variant.
                        contentHost[!global::Avalonia.Layout.Layoutable.MarginProperty] =
                            new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.Primitives.TemplatedControl.PaddingProperty);
                        contentHost[!global::Avalonia.Controls.Presenters.ContentPresenter.HorizontalContentAlignmentProperty] =
                            new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.TabControl.HorizontalContentAlignmentProperty);
                        contentHost[!global::Avalonia.Controls.Presenters.ContentPresenter.VerticalContentAlignmentProperty] =
                            new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.TabControl.VerticalContentAlignmentProperty);
                        contentHost[!global::Avalonia.Controls.Presenters.ContentPresenter.ContentProperty] = new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.TabControl.SelectedContentProperty);
                        contentHost[!global::Avalonia.Controls.Presenters.ContentPresenter.ContentTemplateProperty] =
                            new global::Avalonia.Data.TemplateBinding(global::Avalonia.Controls.TabControl.SelectedContentTemplateProperty);
                        contentHost.EndInit();
                    }
                    // EndInit order is the same as in the framed template: presenter, then strip,
                    // then content host, then DockPanel, then root.
                    dockPanel.EndInit();
                }
                result.EndInit();
                return result;
            }

            /// <summary>
            /// Resolves the ButtonBorderThickness resource once through the provider, so the outer
            /// border of a light tab item matches button borders. Later changes to that resource do
            /// not reach the returned value.
            /// </summary>
            public static object BuildLightTabItemOuterBorderThickness(global::System.IServiceProvider provider)
            {
                return new global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension("ButtonBorderThickness").ProvideValue(provider);
            }

            /// <summary>
            /// Resolves ControlBorderRaisedBrush once, at the time of the call, to serve as the
            /// outer border brush of a light tab item.
            /// </summary>
            public static object BuildLightTabItemOuterBorderBrush(global::System.IServiceProvider provider)
            {
                return new global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension("ControlBorderRaisedBrush").ProvideValue(provider);
            }

            /// <summary>
            /// Reads the inner border thickness from a resource of the same name, so it can be set
            /// in one place through that key.
            /// </summary>
            public static object BuildLightTabItemInnerBorderThickness(global::System.IServiceProvider provider)
            {
                return new global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension("LightTabItemInnerBorderThickness").ProvideValue(provider);
            }

            /// <summary>
            /// Resolves ControlBackgroundHighBrush once to serve as the inner border brush, in the
            /// same way as the other static lookups.
            /// </summary>
            public static object BuildLightTabItemInnerBorderBrush(global::System.IServiceProvider provider)
            {
                return new global::Avalonia.Markup.Xaml.MarkupExtensions.StaticResourceExtension("ControlBackgroundHighBrush").ProvideValue(provider);
            }
        }
    }

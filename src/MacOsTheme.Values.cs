using System;
using Avalonia.Controls;
using Avalonia.Styling;

namespace Daldevel.AvaloniaTheme.MacOS.Internal;

internal partial class MacOsTheme : Styles
{
    /// <summary>
    /// Registers the value factories under the keys their consumers read: the shared ones in the
    /// theme's resources, the per-variant ones in the Light and Dark dictionaries.
    /// </summary>
    private void RegisterValues()
    {
        // Shared values first: several factories below look them up statically, with no theme
        // variant, and a static lookup does not see the Light and Dark dictionaries.
        Register("TransparentBrush", DeferredResources.CreateTransparentBrush);
        Register("ForegroundHighBrush", DeferredResources.CreateStrongForegroundBrush);
        Register("ForegroundMidBrush", DeferredValues.BuildForegroundMidBrush);
        Register("ForegroundMidLowBrush", DeferredValues.BuildForegroundMidLowBrush);
        Register("ForegroundLowBrush", DeferredResources.CreateMutedForegroundBrush);
        Register("SimpleToggleSwitchContainerUnCheckedForeground", DeferredResources.CreateMutedForegroundBrush);
        Register("ToggleSwitchPillForeground", DeferredResources.CreateToggleSwitchPillForegroundBrush);
        Register("SystemControlErrorTextForegroundBrush", DeferredResources.CreateErrorTextBrush);
        Register("ControlBackgroundHighBrush", DeferredResources.CreateControlBackgroundHighBrush);
        Register("ControlBackgroundRecessedBrush", DeferredResources.CreateRecessedBackgroundBrush);
        Register("ControlBackgroundAccentRaisedBrush", DeferredResources.CreateAccentBrush);
        Register("ButtonBackgroundAccentRecessedBrush", DeferredResources.CreateAccentRecessedBackgroundBrush);
        Register("ControlForegroundAccentHighBrush", DeferredResources.CreateAccentForegroundBrush);
        Register("ControlForegroundAccentInactiveHighBrush", DeferredResources.CreateAccentInactiveForegroundBrush);
        Register("ControlBorderRaisedBrush", DeferredResources.CreateRaisedBorderBrush);
        Register("TextBoxBorderBrush", DeferredResources.CreateRecessedBorderBrush);
        Register("ButtonBorderAccentBrush", DeferredResources.CreateBorderAccentBrush);
        Register("LayoutBorderMidBrush", DeferredResources.CreateBorderMidBrush);
        Register("MenuFlyoutPresenterBorderBrush", DeferredResources.CreateBorderLowBrush);
        Register("FocusBorderBrush", DeferredResources.CreateHalfAccentBrush);
        Register("SimpleToggleSwitchContainerCheckedForeground", DeferredResources.CreateSoftAccentBrush);
        Register("SortIconForegroundBrush", DeferredResources.CreateDefaultIconBrush);

        Register("ControlBorderAccentBrush", ThemeBrushes.CreateControlBorderAccentBrush);
        Register("TabControlBackgroundBrush", ThemeBrushes.CreateTabControlBackgroundBrush);
        Register("PopupBackgroundBrush", ThemeBrushes.CreatePopupBackgroundBrush);
        Register("MenuFlyoutPresenterBackground", ThemeBrushes.CreateMenuFlyoutBackgroundBrush);
        Register("TextBoxBackgroundBrush", ThemeBrushes.CreateTextBoxBackgroundBrush);
        Register("TextBoxClearButtonBackgroundBrush", ThemeBrushes.CreateTextBoxClearButtonBackgroundBrush);
        Register("TextBoxSelectionHighlightBrush", ThemeBrushes.CreateFaintSystemAccentBrush);
        Register("LayoutBackgroundLowBrush", ThemeBrushes.CreateHalfBackgroundBrush);
        Register("LayoutBackgroundHighBrush", ThemeBrushes.CreateFaintForegroundBrush);
        Register("DataGridItemBackgroundSelected", ThemeBrushes.CreateAccentBrush);
        Register("DataGridForegroundSelectedBrush", ThemeBrushes.CreateAccentForegroundBrush);
        Register("ControlBackgroundAccentMidBrush", ThemeBrushes.CreateAccentMidBrush);
        Register("TreeViewItemForegroundSelected", ThemeBrushes.CreateTreeViewItemSelectedForegroundBrush);
        Register("ScrollBarTrackBrush", ThemeBrushes.CreateScrollBarTrackBrush);
        Register("ScrollBarTrackBorderBrush", ThemeBrushes.CreateScrollBarTrackBorderBrush);
        Register("ButtonSpinnerButtonPressedBrush", ThemeBrushes.CreateButtonSpinnerButtonPressedBrush);
        Register("CalendarIconBrush", ThemeBrushes.CreateCalendarIconBrush);
        Register("CalendarSelectedBackgroundBrush", ThemeBrushes.CreateCalendarSelectedBackgroundBrush);

        // Fixed colours: the precise accent buttons and the toggle switch track.
        Register("TempButtonAccentBackgroundPrecise", _ => ThemeBrushes.CreateAccentBrush());
        Register("TempButtonAccentPressedBackgroundPrecise", _ => ThemeBrushes.CreatePressedAccentBrush());
        Register("ToggleSwitchContainerCheckedDefaultBackground", _ => ThemeBrushes.CreateAccentBrush());
        Register("ToggleSwitchContainerCheckedPointeroverBackground", _ => ThemeBrushes.CreateAccentBrushAlternate());
        Register("ToggleSwitchContainerCheckedPressedBackground", _ => ThemeBrushes.CreatePressedAccentBrush());
        Register("ToggleSwitchContainerCheckedDisabledBackground", _ => ThemeBrushes.CreateTranslucentAccentBrush());
        Register("ToggleSwitchContainerUnCheckedDefaultBackground", _ => ThemeBrushes.CreateFaintDarkBrush());
        Register("ToggleSwitchContainerUnCheckedPointeroverBackground", _ => ThemeBrushes.CreateFaintDarkBrushAlternate());
        Register("ToggleSwitchContainerUnCheckedPressedBackground", _ => ThemeBrushes.CreateLightDarkBrush());
        Register("ToggleSwitchContainerUnCheckedDisabledBackground", _ => ThemeBrushes.CreateFaintestDarkBrush());
        Register("ToggleSwitchContainerUnCheckedDisabledBorderBrush", _ => ThemeBrushes.CreateMediumDarkBrush());

        // Geometries, the font and the gradients of MacOsTheme.ThemeResourceBuilders.cs.
        Register("ChevronPath", ThemeResourceBuilders.BuildChevronUpGeometry);
        Register("CheckMarkPath", ThemeResourceBuilders.BuildCheckMarkGeometry);
        Register("PasswordRevealPath", ThemeResourceBuilders.BuildEyeGeometry);
        Register("PasswordHidePath", ThemeResourceBuilders.BuildEyeOffGeometry);
        Register("XShapePath", ThemeResourceBuilders.BuildCloseGeometry);
        Register("DefaultCloseIcon", ThemeResourceBuilders.BuildCloseGeometry);
        Register("MacOsThemeFontFamily", ThemeResourceBuilders.BuildDefaultFontFamily);
        Register("ControlBorderBrush", ThemeResourceBuilders.BuildControlBorderBrush);
        Register("AccentButtonBackground", ThemeResourceBuilders.BuildAccentButtonBackgroundBrush);

        // ClosableTag: the close glyph is the DefaultCloseIcon above.
        Register("ClosableTagCloseIconGlyph", XamlBuilders.BuildClosableTagCloseIconGlyph);
        Register("ClosableTagBorder", XamlBuilders.BuildClosableTagBorderBrush);
        Register("ClosableTagBackground", XamlBuilders.BuildClosableTagBackgroundBrush);
        Register("ClosableTagForeground", XamlBuilders.BuildClosableTagForegroundBrush);

        // DataGrid values.
        Register("DataGridRowGroupHeaderIconClosedPath", XamlBuilders.BuildDataGridRowGroupHeaderIconClosedPath);
        Register("DataGridRowGroupHeaderIconOpenedPath", XamlBuilders.BuildDataGridRowGroupHeaderIconOpenedPath);
        Register("DataGridRowBackgroundBrush", XamlBuilders.BuildDataGridRowBackgroundBrush);
        Register("DataGridRowSelectedBackgroundOpacity", XamlBuilders.BuildDataGridRowSelectedBackgroundOpacity);
        Register("DataGridRowSelectedHoveredBackgroundOpacity", XamlBuilders.BuildDataGridRowSelectedHoveredBackgroundOpacity);
        Register("DataGridRowSelectedUnfocusedBackgroundOpacity", XamlBuilders.BuildDataGridRowSelectedUnfocusedBackgroundOpacity);
        Register("DataGridRowSelectedHoveredUnfocusedBackgroundOpacity", XamlBuilders.BuildDataGridRowSelectedHoveredUnfocusedBackgroundOpacity);
        Register("DataGridCellBackgroundBrush", XamlBuilders.BuildDataGridCellBackgroundBrush);
        Register("DataGridCurrencyVisualPrimaryBrush", XamlBuilders.BuildDataGridCurrencyVisualPrimaryBrush);
        Register("DataGridFillerColumnGridLinesBrush", XamlBuilders.BuildDataGridFillerColumnGridLinesBrush);
        Register("DataGridCellTextBlockTheme", XamlBuilders.BuildDataGridCellTextBlockTheme);

        Register("KeyGestureConverter", _ => CreatePlatformKeyGestureConverter());

        RegisterVariantValues();
    }

    /// <summary>
    /// The Light set (the XamlBuilders.BuildLight methods) and the Dark set
    /// (CreateSharedBrushFactories) go by position: Light entry i pairs with Dark entry i + 2. The
    /// dark set reads its static keys through this theme with no variant, so these come after the
    /// shared values. Keys whose values the two sets do not hold are in macOS/Color/Light.axaml and
    /// Dark.axaml.
    /// </summary>
    private void RegisterVariantValues()
    {
        var light = (IResourceDictionary)Resources.ThemeDictionaries[ThemeVariant.Light];
        var dark = (IResourceDictionary)Resources.ThemeDictionaries[ThemeVariant.Dark];
        var darkSet = CreateSharedBrushFactories();

        void Pair(string key, Func<IServiceProvider, object> lightBuild, int darkIndex)
        {
            Register(light, key, lightBuild);
            Register(dark, key, _ => darkSet[darkIndex]()!);
        }

        Pair("ButtonDefaultPointeroverBackground", XamlBuilders.BuildLightButtonDefaultPointeroverBackground, 2);
        Pair("TabStripVerticalBackgroundBrush", XamlBuilders.BuildLightTabStripVerticalBackgroundBrush, 3);
        Pair("CheckBoxPressedBackgroundBrush", XamlBuilders.BuildLightCheckBoxPressedBackgroundBrush, 4);
        Pair("ControlBackgroundActiveHighBrush", XamlBuilders.BuildLightControlBackgroundActiveHighBrush, 5);
        Pair("DataGridDisabledVisualElementBackground", XamlBuilders.BuildLightDataGridDisabledVisualElementBackground, 6);
        Pair("ControlBackgroundDisabledHighBrush", XamlBuilders.BuildLightControlBackgroundDisabledHighBrush, 7);
        Pair("ScrollBarThumbBrush", XamlBuilders.BuildLightScrollBarThumbBrush, 8);
        Pair("ControlBorderDisabledBrush", XamlBuilders.BuildLightControlBorderDisabledBrush, 9);
        Pair("CheckBoxBackgroundBrush", XamlBuilders.BuildLightCheckBoxBackgroundBrush, 10);
        Pair("ThemeForegroundBrush", XamlBuilders.BuildLightThemeForegroundBrush, 11);
        Pair("CalendarSelectedBackgroundColor", XamlBuilders.BuildLightCalendarSelectedBackgroundColor, 12);
        Pair("LayoutBackgroundMidBrush", XamlBuilders.BuildLightLayoutBackgroundMidBrush, 13);
        Pair("SelectionInInactiveWindow", XamlBuilders.BuildLightSelectionInInactiveWindow, 14);
        Pair("TextBoxBackgroundDisabledHighBrush", XamlBuilders.BuildLightTextBoxBackgroundDisabledHighBrush, 15);
        Pair("DataGridItemBackgroundAlternating", XamlBuilders.BuildLightDataGridItemBackgroundAlternating, 16);
        // BuildLightFaintForegroundBrush and dark entry 17 (4-5% foreground) have no key that reads
        // them, nor have dark entries 0, 1 and 35.
        Pair("ControlBorderRaisedTopColor", XamlBuilders.BuildLightControlBorderRaisedTopColor, 18);
        Pair("ControlBorderRaisedBottomColor", XamlBuilders.BuildLightControlBorderRaisedBottomColor, 19);
        Pair("ControlBorderRecessedTopColor", XamlBuilders.BuildLightControlBorderRecessedTopColor, 20);
        Pair("ControlBorderRecessedBottomColor", XamlBuilders.BuildLightControlBorderRecessedBottomColor, 21);
        Pair("AccentButtonTopColor", XamlBuilders.BuildLightAccentButtonTopColor, 22);
        Pair("AccentButtonBottomColor", XamlBuilders.BuildLightAccentButtonBottomColor, 23);
        Pair("TabItemSelectedPressedBrush", XamlBuilders.BuildLightTabItemSelectedPressedBrush, 24);
        Pair("ControlBackgroundAccentRecessedTopColor", XamlBuilders.BuildLightControlBackgroundAccentRecessedTopColor, 25);
        Pair("ControlBackgroundAccentRecessedBottomColor", XamlBuilders.BuildLightControlBackgroundAccentRecessedBottomColor, 26);
        Pair("ControlBorderAccentColor", XamlBuilders.BuildLightControlBorderAccentColor, 27);
        Pair("TextBoxBottomBorderBrush", XamlBuilders.BuildLightTextBoxBottomBorderBrush, 28);
        Pair("TextBoxInnerForeground", XamlBuilders.BuildLightTextBoxInnerForeground, 29);
        Pair("MenuItemForegroundBrush", XamlBuilders.BuildLightMenuItemForegroundBrush, 30);
        Pair("ControlBackgroundMidBrush", XamlBuilders.BuildLightControlBackgroundMidBrush, 31);
        Pair("ScrollBarDisabledThumbBrush", XamlBuilders.BuildLightScrollBarDisabledThumbBrush, 32);
        Pair("CheckBoxPressedCheckedBackgroundBrush", XamlBuilders.BuildLightCheckBoxPressedCheckedBackgroundBrush, 33);

        // TabItem borders: the light ones from XamlBuilders, the dark ones from DeferredValues.
        Register(light, "TabItemOuterBorderThickness", XamlBuilders.BuildLightTabItemOuterBorderThickness);
        Register(light, "TabItemOuterBorderBrush", XamlBuilders.BuildLightTabItemOuterBorderBrush);
        Register(light, "TabItemInnerBorderBrush", XamlBuilders.BuildLightTabItemInnerBorderBrush);
        Register(dark, "TabItemOuterBorderThickness", DeferredValues.BuildDarkTabItemOuterBorderThickness);
        Register(dark, "TabItemOuterBorderBrush", DeferredValues.BuildTransparentBrush);
        Register(dark, "TabItemInnerBorderBrush", DeferredValues.BuildControlBorderRaisedBrush);
        Register(dark, "BackgroundBrush", DeferredValues.BuildDarkBackgroundBrush);
        // Dark entry 34 (SystemBaseMediumColor): the outline of a selected cell over the accent row.
        Register(dark, "DataGridCellBorderSelectedBrush", _ => darkSet[34]()!);
    }
}

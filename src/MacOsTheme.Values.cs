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

        // Geometries, the font and the gradients of MacOSTheme.25.cs.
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
        Register("ClosableTagCloseIconGlyph", XamlBuilders.Build_56);
        Register("ClosableTagBorder", XamlBuilders.Build_57);
        Register("ClosableTagBackground", XamlBuilders.Build_58);
        Register("ClosableTagForeground", XamlBuilders.Build_59);

        // DataGrid values, in the order of Build_187-197.
        Register("DataGridRowGroupHeaderIconClosedPath", XamlBuilders.Build_187);
        Register("DataGridRowGroupHeaderIconOpenedPath", XamlBuilders.Build_188);
        Register("DataGridRowBackgroundBrush", XamlBuilders.Build_189);
        Register("DataGridRowSelectedBackgroundOpacity", XamlBuilders.Build_190);
        Register("DataGridRowSelectedHoveredBackgroundOpacity", XamlBuilders.Build_191);
        Register("DataGridRowSelectedUnfocusedBackgroundOpacity", XamlBuilders.Build_192);
        Register("DataGridRowSelectedHoveredUnfocusedBackgroundOpacity", XamlBuilders.Build_193);
        Register("DataGridCellBackgroundBrush", XamlBuilders.Build_194);
        Register("DataGridCurrencyVisualPrimaryBrush", XamlBuilders.Build_195);
        Register("DataGridFillerColumnGridLinesBrush", XamlBuilders.Build_196);
        Register("DataGridCellTextBlockTheme", XamlBuilders.Build_197);

        Register("KeyGestureConverter", _ => CreatePlatformKeyGestureConverter());

        RegisterVariantValues();
    }

    /// <summary>
    /// The Light set (Build_155-186) and the Dark set (CreateSharedBrushFactories) go by position:
    /// Light entry i pairs with Dark entry i + 2. The dark set reads its static keys through this
    /// theme with no variant, so these come after the shared values. Keys whose values the two
    /// sets do not hold are in macOS/Color/Light.axaml and Dark.axaml.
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

        Pair("ButtonDefaultPointeroverBackground", XamlBuilders.Build_155, 2);
        Pair("TabStripVerticalBackgroundBrush", XamlBuilders.Build_156, 3);
        Pair("CheckBoxPressedBackgroundBrush", XamlBuilders.Build_157, 4);
        Pair("ControlBackgroundActiveHighBrush", XamlBuilders.Build_158, 5);
        Pair("DataGridDisabledVisualElementBackground", XamlBuilders.Build_159, 6);
        Pair("ControlBackgroundDisabledHighBrush", XamlBuilders.Build_160, 7);
        Pair("ScrollBarThumbBrush", XamlBuilders.Build_161, 8);
        Pair("ControlBorderDisabledBrush", XamlBuilders.Build_162, 9);
        Pair("CheckBoxBackgroundBrush", XamlBuilders.Build_163, 10);
        Pair("ThemeForegroundBrush", XamlBuilders.Build_164, 11);
        Pair("CalendarSelectedBackgroundColor", XamlBuilders.Build_165, 12);
        Pair("LayoutBackgroundMidBrush", XamlBuilders.Build_166, 13);
        Pair("SelectionInInactiveWindow", XamlBuilders.Build_167, 14);
        Pair("TextBoxBackgroundDisabledHighBrush", XamlBuilders.Build_168, 15);
        Pair("DataGridItemBackgroundAlternating", XamlBuilders.Build_169, 16);
        // Build_170 and dark entry 17 (4-5% foreground) have no key that reads them, nor have dark
        // entries 0, 1 and 35.
        Pair("ControlBorderRaisedTopColor", XamlBuilders.Build_171, 18);
        Pair("ControlBorderRaisedBottomColor", XamlBuilders.Build_172, 19);
        Pair("ControlBorderRecessedTopColor", XamlBuilders.Build_173, 20);
        Pair("ControlBorderRecessedBottomColor", XamlBuilders.Build_174, 21);
        Pair("AccentButtonTopColor", XamlBuilders.Build_175, 22);
        Pair("AccentButtonBottomColor", XamlBuilders.Build_176, 23);
        Pair("TabItemSelectedPressedBrush", XamlBuilders.Build_177, 24);
        Pair("ControlBackgroundAccentRecessedTopColor", XamlBuilders.Build_178, 25);
        Pair("ControlBackgroundAccentRecessedBottomColor", XamlBuilders.Build_179, 26);
        Pair("ControlBorderAccentColor", XamlBuilders.Build_180, 27);
        Pair("TextBoxBottomBorderBrush", XamlBuilders.Build_181, 28);
        Pair("TextBoxInnerForeground", XamlBuilders.Build_182, 29);
        Pair("MenuItemForegroundBrush", XamlBuilders.Build_183, 30);
        Pair("ControlBackgroundMidBrush", XamlBuilders.Build_184, 31);
        Pair("ScrollBarDisabledThumbBrush", XamlBuilders.Build_185, 32);
        Pair("CheckBoxPressedCheckedBackgroundBrush", XamlBuilders.Build_186, 33);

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

/*
 * Checks that every resource key the theme is expected to provide resolves to a real value under
 * both the Light and the Dark theme variant. Keys is a fixed list of names. The theory runs once
 * per variant, collects each key whose lookup fails, returns null or returns
 * AvaloniaProperty.UnsetValue, and asserts that nothing is left over. Shared keys and keys defined
 * per variant are checked in the same pass, because the lookup takes the variant into account.
 */
using System.Linq;
using Avalonia;
using Avalonia.Headless.XUnit;
using Avalonia.Styling;
using Xunit;

namespace Daldevel.AvaloniaTheme.MacOS.Tests;

/// <summary>
/// Keys is maintained by hand. A resource added to the theme is not covered until it is listed, and
/// removing or renaming a listed one fails the check for every variant where it no longer resolves.
/// </summary>
public class ThemeValueTests
{
    /// <summary>The value keys the theme defines for its controls (shared and per variant).</summary>
    private static readonly string[] Keys =
    {
        "AccentButtonBackground", "AccentButtonBottomColor", "AccentButtonTopColor", "AccentForegroundColor",
        "BackgroundBrush", "BackgroundColor", "ButtonBackgroundAccentRecessedBrush",
        "ButtonBorderAccentBrush", "ButtonBorderThickness", "ButtonDefaultPointeroverBackground",
        "ButtonFontWeight", "ButtonSpinnerButtonPressedBrush", "ButtonSpinnerButtonPressedColor",
        "CalendarControlHeight", "CalendarIconBrush", "CalendarIconColor", "CalendarIconPath",
        "CalendarSelectedBackgroundBrush", "CalendarSelectedBackgroundColor", "CheckBoxBackgroundBrush",
        "CheckBoxCornerRadius", "CheckBoxPressedBackgroundBrush", "CheckBoxPressedCheckedBackgroundBrush",
        "CheckMarkPath", "ChevronPath", "ClosableTagBackground", "ClosableTagBackgroundColor",
        "ClosableTagBorder", "ClosableTagCloseIconGlyph", "ClosableTagForeground",
        "ComboBoxDisabledBoxShadow", "ComboBoxItemHeight", "ComboBoxItemMargin", "ComboBoxItemPadding",
        "ControlBackgroundAccentMidBrush", "ControlBackgroundAccentRaisedBrush",
        "ControlBackgroundAccentRecessedBottomColor", "ControlBackgroundAccentRecessedTopColor",
        "ControlBackgroundActiveHighBrush", "ControlBackgroundDisabledHighBrush",
        "ControlBackgroundHighBrush", "ControlBackgroundHighColor", "ControlBackgroundMidBrush",
        "ControlBackgroundRecessedBrush", "ControlBackgroundRecessedShadow", "ControlBorderAccentBrush",
        "ControlBorderAccentColor", "ControlBorderBoxShadow", "ControlBorderBrush",
        "ControlBorderDisabledBrush", "ControlBorderHighColor", "ControlBorderLowColor",
        "ControlBorderMidColor", "ControlBorderRaisedBottomColor", "ControlBorderRaisedBrush",
        "ControlBorderRaisedTopColor", "ControlBorderRecessedBottomColor", "ControlBorderRecessedTopColor",
        "ControlBorderThickness", "ControlFontSize", "ControlForegroundAccentHighBrush",
        "ControlForegroundAccentInactiveHighBrush", "DarkTabItemOuterBorderThickness",
        "DataGridCellBackgroundBrush", "DataGridCellBorderSelectedBrush", "DataGridCellTextBlockTheme",
        "DataGridCurrencyVisualPrimaryBrush", "DataGridDisabledVisualElementBackground",
        "DataGridDistributedColumnsRowMargin", "DataGridFillerColumnGridLinesBrush",
        "DataGridForegroundSelectedBrush", "DataGridItemBackgroundAlternating",
        "DataGridItemBackgroundSelected", "DataGridRowBackgroundBrush", "DataGridRowGridLinesVisibleMargin",
        "DataGridRowGroupHeaderIconClosedPath", "DataGridRowGroupHeaderIconOpenedPath", "DataGridRowMargin",
        "DataGridRowPadding", "DataGridRowSelectedBackgroundOpacity",
        "DataGridRowSelectedHoveredBackgroundOpacity", "DataGridRowSelectedHoveredUnfocusedBackgroundOpacity",
        "DataGridRowSelectedUnfocusedBackgroundOpacity", "DataGridSortChevronSize", "DefaultCloseIcon",
        "DefaultFontSize", "DefaultIconColor", "DefaultLineHeight", "DropdownButtonHeight",
        "DropdownButtonMargin", "DropdownButtonWidth", "ErrorTextColor", "ExpanderChevronWidth",
        "ExpanderContentDownMarginFactors", "ExpanderContentLeftMarginFactors",
        "ExpanderContentRightMarginFactors", "ExpanderContentUpMarginFactors", "FocusBorderBrush",
        "FocusBorderMargin", "FocusBorderThickness", "ForegroundColor", "ForegroundHighBrush",
        "ForegroundLowBrush", "ForegroundMidBrush", "ForegroundMidLowBrush", "InitialFirstItemDistance",
        "InputBorderColor", "InputControlsSpaceForFocus", "InputControlsSpaceForFocusBorder",
        "KeyGestureConverter", "LayoutBackgroundHighBrush", "LayoutBackgroundLowBrush",
        "LayoutBackgroundMidBrush", "LayoutBorderMidBrush", "LayoutCornerRadius", "MacOsThemeFontFamily",
        "MenuBarPadding", "MenuFlyoutPadding", "MenuFlyoutPresenterBackground",
        "MenuFlyoutPresenterBorderBrush", "MenuFlyoutPresenterBorderThickness",
        "MenuFlyoutSubItemPopupVerticalOffset", "MenuHeaderFontSizeSmall", "MenuItemActiveBackgroundMargin",
        "MenuItemForegroundBrush", "MenuItemIconPadding", "MenuItemPadding", "MenuPopupHorizontalOffset",
        "MenuPopupVerticalOffset", "MenuToolBarItemActiveBackgroundMargin", "MenuToolBarItemIconPadding",
        "MenuToolBarItemPadding", "MenuToolBarPopupVerticalOffset", "PasswordHiddenFontSize",
        "PasswordHidePath", "PasswordRevealPath", "PopupBackgroundBrush", "PopupBackgroundColor",
        "PopupMargin", "PopupPadding", "PopupShadow", "PopupSideMarginWidth", "PopupTrimHeight",
        "ScrollBarDisabledThumbBrush", "ScrollBarExpandedStaticThumbWidth", "ScrollBarExpandedThumbWidth",
        "ScrollBarMinLength", "ScrollBarSeparatorBorderFactors", "ScrollBarThumbBrush", "ScrollBarThumbWidth",
        "ScrollBarTrackBorderBrush", "ScrollBarTrackBorderColor", "ScrollBarTrackBorderThickness",
        "ScrollBarTrackBrush", "ScrollBarTrackColor", "ScrollBarTrackHorizontalBorderFactors",
        "ScrollBarTrackVerticalBorderFactors", "SelectionCornerRadius", "SelectionInInactiveWindow",
        "SimpleToggleSwitchContainerCheckedForeground", "SimpleToggleSwitchContainerUnCheckedForeground",
        "SimpleToggleSwitchFontSize", "SortIconForegroundBrush", "SystemAccentColor",
        "SystemAccentColorDark1", "SystemAccentColorLight1", "SystemControlErrorTextForegroundBrush",
        "TabControlBackgroundBrush", "TabControlBackgroundColor", "TabControlSpaceForFocusFactors",
        "TabItemDividerMargin", "TabItemInnerBorderBrush", "TabItemOuterBorderBrush",
        "TabItemOuterBorderThickness", "TabItemPadding", "TabItemSelectedPressedBrush",
        "TabStripVerticalBackgroundBrush", "TempButtonAccentBackgroundPrecise",
        "TempButtonAccentPressedBackgroundPrecise", "TextBoxBackgroundBrush", "TextBoxBackgroundColor",
        "TextBoxBackgroundDisabledHighBrush", "TextBoxBorderBrush", "TextBoxBorderShadows",
        "TextBoxBorderThickness", "TextBoxBottomBorderBrush", "TextBoxClearButtonBackgroundBrush",
        "TextBoxClearButtonBackgroundColor", "TextBoxCornerRadius", "TextBoxInnerForeground",
        "TextBoxMinDimensions", "TextBoxSelectionHighlightBrush", "TextForegroundColor",
        "ThemeForegroundBrush", "ToggleSwitchContainerCheckedDefaultBackground",
        "ToggleSwitchContainerCheckedDisabledBackground", "ToggleSwitchContainerCheckedPointeroverBackground",
        "ToggleSwitchContainerCheckedPressedBackground", "ToggleSwitchContainerUnCheckedDefaultBackground",
        "ToggleSwitchContainerUnCheckedDisabledBackground",
        "ToggleSwitchContainerUnCheckedDisabledBorderBrush",
        "ToggleSwitchContainerUnCheckedPointeroverBackground",
        "ToggleSwitchContainerUnCheckedPressedBackground", "ToggleSwitchDefaultBorderBrush",
        "ToggleSwitchDefaultHeight", "ToggleSwitchDefaultWidth", "ToggleSwitchHeaderMargin",
        "ToggleSwitchIndicatorBoxShadow", "ToggleSwitchIndicatorCornerRadius",
        "ToggleSwitchIndicatorDefaultMargin", "ToggleSwitchIndicatorDefaultWidth",
        "ToggleSwitchIndicatorLargeMargin", "ToggleSwitchIndicatorLargeWidth",
        "ToggleSwitchIndicatorSmallMargin", "ToggleSwitchIndicatorSmallWidth", "ToggleSwitchLargeHeight",
        "ToggleSwitchLargeWidth", "ToggleSwitchLoadingIndicatorLargeStrokeThickness",
        "ToggleSwitchLoadingIndicatorSmallStrokeThickness", "ToggleSwitchOnContentMargin",
        "ToggleSwitchPillForeground", "ToggleSwitchSmallHeight", "ToggleSwitchSmallWidth", "TransparentBrush",
        "TreeViewItemChevronMargin", "TreeViewItemChevronSize", "TreeViewItemForegroundSelected",
        "XShapePath", "ZeroCornerRadius",
    };

    /// <summary>
    /// The variant arrives as a string because attribute arguments must be compile-time constants,
    /// and ThemeVariant instances are not.
    /// </summary>
    [AvaloniaTheory]
    [InlineData("Light")]
    [InlineData("Dark")]
    public void Every_value_key_resolves(string variant)
    {
        // Any string other than "Dark" maps to Light, so a mistyped row would quietly test Light
        // again.
        var theme = variant == "Dark" ? ThemeVariant.Dark : ThemeVariant.Light;
        // A key counts as missing in three ways: the lookup finds nothing, it finds a null value,
        // or it finds UnsetValue, which marks no value at all. Checking only the return flag would
        // let the last two through.
        var missing = Keys.Where(key => !Application.Current!.TryGetResource(key, theme, out var value)
            || value is null || value == AvaloniaProperty.UnsetValue);
        // Where is lazy, so the lookups run when Assert.Empty enumerates the sequence. On failure
        // xUnit lists the collection, so the message names the keys that did not resolve.
        Assert.Empty(missing);
    }
}

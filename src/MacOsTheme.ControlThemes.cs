using System;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Embedding;
using Avalonia.Controls.Templates;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Styling;
using Daldevel.AvaloniaControls.Controls;
using Ursa.Controls;

namespace Daldevel.AvaloniaTheme.MacOS.Internal;

internal partial class MacOsTheme : Styles
{
    /// <summary>
    /// Registers every control theme root under the key its consumers read. A theme that reads
    /// another one (BasedOn, a nested Theme) comes after it.
    /// </summary>
    private void RegisterControlThemes()
    {
        // Buttons and toggles
        Register(typeof(Button), XamlBuilders.Build_3);
        Register(typeof(RepeatButton), XamlBuilders.Build_43);
        Register("PopUpToggleButton", XamlBuilders.Build_63);
        Register(typeof(RadioButton), _ => Resources["RadioButtonDefaultTheme"]!);
        Register(typeof(CheckBox), XamlBuilders.Build_11);
        Register(typeof(ToggleSwitch), _ => BuildToggleSwitchTheme());

        // Text input
        Register("FluentTextBoxToggleButton", _ => BuildTextBoxToggleButtonTheme());
        Register(typeof(TextBox), BuildTextBoxTheme);
        Register(typeof(AutoCompleteBox), _ => CreateAutoCompleteBoxTheme());
        Register(typeof(ButtonSpinner), XamlBuilders.Build_45);
        Register(typeof(NumericUpDown), _ => NumericUpDownThemeBuilder.Build());

        // Combo boxes
        Register(typeof(ComboBox), XamlBuilders.Build_65);
        Register(typeof(ComboBoxItem), _ => BuildComboBoxItemTheme());
        Register(typeof(EditableComboBox), _ => EditableComboBox.CreateBaseTheme());
        Register(typeof(EditableComboBox), _ => CreateEditableComboBoxTheme());
        Register(typeof(EditableComboBox.InnerComboBox), XamlBuilders.Build_218);
        Register(typeof(EditableComboBoxItem), _ => BuildEditableComboBoxItemTheme());
        Register(typeof(ClosableTag), XamlBuilders.Build_60);
        Register(typeof(MultiComboBox), XamlBuilders.Build_26);
        Register(typeof(MultiComboBoxItem), XamlBuilders.Build_250);
        Register(typeof(MultiComboBoxSelectAllItem), BuildMultiComboBoxSelectAllItemTheme);

        // Lists, trees, scrolling
        Register(typeof(ListBox), sp => new ControlTheme(typeof(ListBox))
        {
            Setters = { new Setter(TemplatedControl.TemplateProperty, new ControlTemplate { Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(XamlBuilders.Build_23, sp) }) },
        });
        Register(typeof(ListBoxItem), XamlBuilders.Build_24);
        ((ControlTheme)Resources[typeof(ScrollViewer)]!).Add(new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<ScrollViewer>(BuildScrollViewerTemplate)));
        Register("TreeViewItemLeftMarginConverter", XamlBuilders.Build_292);
        Register("FluentTreeViewExpandCollapseChevron", XamlBuilders.Build_293);
        Register(typeof(TreeViewItem), XamlBuilders.Build_295);
        Register("ScrollBarThumbTheme", XamlBuilders.Build_254);
        Register("ScrollBarPageButtonTheme", XamlBuilders.Build_256);
        Register(typeof(ScrollBar), _ => CreateScrollBarTheme());

        // Calendar and dates
        Register("FluentCalendarButton", _ => BuildCalendarNavigationButtonTheme());
        Register(typeof(CalendarDayButton), XamlBuilders.Build_9);
        Register(typeof(CalendarItem), _ => BuildCalendarItemTheme());
        Register(typeof(Calendar), _ => BuildCalendarTheme());
        Register(typeof(CalendarDatePicker), BuildCalendarDatePickerTheme);

        // DataGrid
        Register("DataGridCellTextBoxTheme", BuildDataGridCellTextBoxTheme);
        Register(typeof(DataGridCell), BuildDataGridCellTheme);
        Register(typeof(DataGridRow), BuildDataGridRowTheme);
        Register(typeof(DataGridColumnHeader), _ => CreateColumnHeaderTheme());
        Register(typeof(DataGrid), _ => new ControlTheme(typeof(DataGrid))
        {
            BasedOn = (ControlTheme?)FindStaticResource(typeof(DataGrid)),
            Setters = { new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<DataGrid>(BuildDataGridTemplate)) },
        });

        // Menus
        Register("DaldevelMacOsMenuItemIconTheme", _ => CreateScaledContentControlTheme());
        Register("DaldevelMacOsTopLevelMenuItemIconTheme", _ => CreateSmallIconTheme());
        Register("DaldevelMacOsTopLevelMenuItem", _ => BuildMenuItemTheme());
        Register(typeof(MenuItem), XamlBuilders.Build_245);
        Register(typeof(Menu), XamlBuilders.Build_236);
        Register(typeof(MenuFlyoutPresenter), XamlBuilders.Build_238);
        Register("HorizontalMenuFlyoutPresenter", _ => CreateHorizontalMenuFlyoutPresenterTheme());
        Register(typeof(ContextMenu), XamlBuilders.Build_15);

        // Tabs, expander, window root
        Register(typeof(TabItem), BuildTabItemTheme);
        Register(typeof(TabControl), XamlBuilders.BuildTabControlTheme);
        Register("ExpanderToggleButtonTheme", _ => CreateExpanderToggleButtonTheme());
        Register("ExpanderToggleButtonUpTheme", _ => CreateExpanderUpToggleButtonTheme());
        Register("ExpanderToggleButtonDownTheme", _ => CreateExpanderDownToggleButtonTheme());
        Register("ExpanderToggleButtonLeftTheme", _ => CreateExpanderLeftToggleButtonTheme());
        Resources.MergedDictionaries.Add(new ResourceInclude(CreateThemeContext())
        {
            Source = new Uri("avares://Daldevel.AvaloniaTheme.MacOS/resources/dark/ControlThemes/ToggleButton.axaml"),
        });
        Register(typeof(Expander), XamlBuilders.BuildExpanderTheme);
        Register(typeof(EmbeddableControlRoot), XamlBuilders.Build_17);
    }
}

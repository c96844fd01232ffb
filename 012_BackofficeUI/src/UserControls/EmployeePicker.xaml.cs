/*
 * Lets the user pick an employee from a modal search window or clear the pick. The result is
 * exposed as a bindable SelectedEmployee. The toolkit attributes generate change notification and
 * the IconClickCommand and ClearClickCommand used for binding.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Data.Entities;
using System.Windows;
using System.Windows.Controls;

namespace Backoffice.UI.UserControls;

[ObservableObject]
public partial class EmployeePicker : UserControl
{
    /// <summary>
    /// Two-way by default, so a plain binding in the host writes the picked employee back to its
    /// source without Mode=TwoWay.
    /// </summary>
    public static readonly DependencyProperty SelectedEmployeeProperty =
        DependencyProperty.Register(nameof(SelectedEmployee), typeof(Employee), typeof(EmployeePicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    public Employee? SelectedEmployee { get => (Employee)GetValue(SelectedEmployeeProperty); set => SetValue(SelectedEmployeeProperty, value); }

    public EmployeePicker()
    {
        InitializeComponent();
    }

    [RelayCommand]
    private async Task IconClick()
    {
        var window = new Views.EmployeeSearchWindow();
        var result = window.ShowDialog();
        // A cancelled dialog or a null result leaves the current selection untouched.
        if (result != true || window.Result == null)
            return;

        SelectedEmployee = window.Result;
        await Task.CompletedTask;
    }

    [RelayCommand]
    private async Task ClearClick()
    {
        SelectedEmployee = null;
        await Task.CompletedTask;
    }
}

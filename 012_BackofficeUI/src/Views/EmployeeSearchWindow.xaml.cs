/*
 * Dialog for choosing an employee: its view model's RequestClose says whether one was chosen,
 * which sets Result and DialogResult for the caller.
 */
using Shared.Client.Wpf.Common;

using Backoffice.UI.ViewModels;
using Shared.Data.Entities;
using System.Windows;
using Shared.DI.Infrastructure;

namespace Backoffice.UI.Views;

/// <summary>
/// Interaction logic for EmployeeSearchWindow.xaml
/// </summary>
public partial class EmployeeSearchWindow : BackofficeWindow
{
	public EmployeeSearchWindow()
	{
		var vm = ServiceLocator.GetRequiredService<EmployeeSearchVM>();
		DataContext = vm;

		vm.RequestClose += ViewModel_RequestClose;

		InitializeComponent();
	}
	public Employee? Result;
	void  ViewModel_RequestClose(bool hasResult, Employee? result)
	{
		Result = result;
		// Assigning DialogResult closes a window opened with ShowDialog and becomes its return
		// value.
		DialogResult = hasResult;
	}
}

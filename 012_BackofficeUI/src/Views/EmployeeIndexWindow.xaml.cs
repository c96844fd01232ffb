/*
 * Employee list window whose code-behind loads the XAML and binds an EmployeeIndexVM taken from
 * the service locator.
 */
using Shared.Client.Wpf.Common;
using Backoffice.UI.ViewModels;
using Shared.DI.Infrastructure;

namespace Backoffice.UI.Views;

/// <summary>
/// Interaction logic for EmployeeIndexWindow.xaml
/// </summary>
public partial class EmployeeIndexWindow : BackofficeWindow
{
	public EmployeeIndexWindow()
	{
		InitializeComponent();

		var vm = ServiceLocator.GetRequiredService<EmployeeIndexVM>();
		base.DataContext = vm;

	}
}

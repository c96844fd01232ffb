/*
 * Window whose data context is a CustomerIndexVM resolved from the service locator after the XAML
 * is loaded.
 */
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.DI.Infrastructure;

namespace Backoffice.UI.Views;

public partial class CustomerIndexWindow : BackofficeWindow
{
	public CustomerIndexWindow()
	{
		InitializeComponent();

		var viewModel = ServiceLocator.GetRequiredService<CustomerIndexVM>();
		this.DataContext = viewModel;
	}
}

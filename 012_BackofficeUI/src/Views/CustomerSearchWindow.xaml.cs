/*
 * Search dialog that resolves CustomerSearchVM from the service locator. It returns the chosen
 * Customer through Result, with DialogResult set from the view model's close request.
 */
using System;
using System.Windows.Controls;
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;

namespace Backoffice.UI.Views;

public partial class CustomerSearchWindow : BackofficeWindow
{
    public Customer? Result;

	/// <summary>
	/// The data context and event hookup are set before InitializeComponent, so elements created
	/// from XAML see the view model from the start.
	/// </summary>
	public CustomerSearchWindow()
	{
		var viewModel = ServiceLocator.GetRequiredService<CustomerSearchVM>();
		this.DataContext = viewModel;
        viewModel.RequestClose += ViewModel_RequestClose;

		InitializeComponent();
	}

    private void ViewModel_RequestClose(Boolean hasResult, Customer result)
    {
        this.Result = result;
        this.DialogResult = hasResult;
    }
}

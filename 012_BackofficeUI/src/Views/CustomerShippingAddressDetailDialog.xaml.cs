/*
 * Dialog for creating or editing a customer shipping address. The optional address seeds the view
 * model, whose RequestClose event supplies Result and the dialog outcome.
 */
using System;
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.Data.Entities;

namespace Backoffice.UI.Views;

public partial class CustomerShippingAddressDetailDialog : BackofficeWindow
{
	public CustomerShippingAddress? Result;
	private CustomerShippingAddressDetailVM _viewModel;

	public CustomerShippingAddressDetailDialog(CustomerShippingAddress? customerShippingAddress = null)
	{
		InitializeComponent();
		_viewModel = new CustomerShippingAddressDetailVM(customerShippingAddress);
		this.DataContext = _viewModel;
		_viewModel.RequestClose += ViewModel_RequestClose;
	}

	/// <summary>
	/// ShowDialog returns hasResult. Check it before reading Result, which is assigned either way.
	/// </summary>
	private void ViewModel_RequestClose(Boolean hasResult, CustomerShippingAddress result)
	{
		this.Result = result;
		this.DialogResult = hasResult;
	}
}

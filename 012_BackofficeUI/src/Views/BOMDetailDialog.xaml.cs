/*
 * Dialog that wraps a BOMDetailVM built from an optional BOM. The view model's RequestClose event
 * hands back the outcome.
 */
using System;
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.Data.Entities;

namespace Backoffice.UI.Views;

public partial class BOMDetailDialog : BackofficeWindow
{
	public BOM? Result;
	private BOMDetailVM _viewModel;

	public BOMDetailDialog(BOM? bom = null)
	{
		InitializeComponent();
		_viewModel = new BOMDetailVM(bom);
		this.DataContext = _viewModel;
		_viewModel.RequestClose += ViewModel_RequestClose;
	}

	/// <summary>
	/// Setting DialogResult closes a window opened with ShowDialog. Result is stored even when
	/// hasResult is false.
	/// </summary>
	private void ViewModel_RequestClose(Boolean hasResult, BOM result)
	{
		this.Result = result;
		this.DialogResult = hasResult;
	}
}

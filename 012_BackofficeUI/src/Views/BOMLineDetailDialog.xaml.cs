/*
 * Dialog for a BOM line. It passes the excluded product ids and the optional existing line to its
 * view model, and returns the outcome through Result and DialogResult.
 */
using System;
using System.Collections.Generic;
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;
using Shared.Data.Entities;

namespace Backoffice.UI.Views;

public partial class BOMLineDetailDialog : BackofficeWindow
{
	public BOMLine? Result;
	private BOMLineDetailVM _viewModel;

	public BOMLineDetailDialog(List<Guid> excludedProductIds, BOMLine? bomLine = null)
	{
		InitializeComponent();
		_viewModel = new BOMLineDetailVM(excludedProductIds, bomLine);
		this.DataContext = _viewModel;
		_viewModel.RequestClose += ViewModel_RequestClose;
	}

	/// <summary>
	/// ShowDialog returns hasResult. Result holds the view model's line either way, so check the
	/// return value before using it.
	/// </summary>
	private void ViewModel_RequestClose(Boolean hasResult, BOMLine result)
	{
		this.Result = result;
		this.DialogResult = hasResult;
	}
}

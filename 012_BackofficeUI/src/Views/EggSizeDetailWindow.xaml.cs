/*
 * Shows one egg size: the window binds to a view model built from the given id and closes when
 * Cancel is clicked or the view model asks.
 */
using System.Windows;

using Shared.Client.Wpf.Common;

using Backoffice.UI.ViewModels;
using System;
using System.Windows.Automation;

namespace Backoffice.UI.Views;

/// <summary>
/// Interaction logic for EggSizeDetailWindow.xaml
/// </summary>
public partial class EggSizeDetailWindow :BackofficeWindow
{
	private readonly EggSizeDetailVM _viewModel;
	public EggSizeDetailWindow(Guid eggSizeId)
	{
		InitializeComponent();
		_viewModel = new EggSizeDetailVM(eggSizeId);
		DataContext = _viewModel;
		// Lets the view model close the window.
		_viewModel.RequestClose += _viewModel_RequestClose;

	}
	private void _viewModel_RequestClose()
	{
		Close();
	}
	void CancelClick(object sender, RoutedEventArgs e)
	{
		Close();
	}
}

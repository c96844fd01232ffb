using System.Windows;
using Backoffice.UI.ViewModels;
using Shared.Client.Wpf.Common;

namespace Backoffice.UI.Views;

/// <summary>
/// The product detail screen, opened by ProductIndexVM for a new (null) or a stored product.
/// </summary>
public partial class ProductDetailWindow : BackofficeWindow
{
    private readonly ProductDetailVM _viewModel;

    public ProductDetailWindow(Guid? productId = null)
    {
        InitializeComponent();
        _viewModel = new ProductDetailVM(productId);
        DataContext = _viewModel;
    }

    /// <summary>
    /// Closes without any save step, so unsaved edits are dropped.
    /// </summary>
    private void CancelClick(object sender, RoutedEventArgs e)
    {
        Close();
    }
}

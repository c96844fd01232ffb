/*
 * Shows a dialog where the user picks one product template from a list supplied by the caller.
 * Choosing an item enables confirm. Confirming or double-clicking stores the selection in Result
 * and closes with a true dialog result, while cancel closes with false.
 */
using System.Collections.Generic;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Telvorix.Models;
using Shared.Client.Wpf.Common;

namespace Shared.Client.Wpf.Windows;

[ObservableObject]
public partial class ProductTemplateList : BackofficeWindow
{
    public ProductTemplate? Result;

    /// <summary>
    /// Each selection change re-evaluates CanConfirm, so the confirm button enables as soon as an
    /// item is picked.
    /// </summary>
    [ObservableProperty] [NotifyCanExecuteChangedFor(nameof(ConfirmCommand))]
    private ProductTemplate? selectedProductTemplate;

    [ObservableProperty]
    private List<ProductTemplate> productTemplates;

    public ProductTemplateList(List<ProductTemplate> productTemplates)
    {
        InitializeComponent();
        // Binding to itself lets the XAML reach these properties and commands directly.
        DataContext = this;
        ProductTemplates = productTemplates;
    }

    [RelayCommand(CanExecute = nameof(CanConfirm))]
    private void Confirm()
    {
        if (SelectedProductTemplate is null)
            return;

        Result = SelectedProductTemplate;
        DialogResult = true;
    }

    private bool CanConfirm() => SelectedProductTemplate is not null;

    [RelayCommand]
    private void DoubleClick(ProductTemplate productTemplate)
    {
        Confirm();
    }

    [RelayCommand]
    private void Cancel()
    {
        DialogResult = false;
    }
}

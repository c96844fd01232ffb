using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;
using Shared.Interfaces;

namespace Backoffice.UI.ViewModels;

/// <summary>
/// A shipping (EX): stock leaving a location for a customer, entered as the internal movement
/// screen enters its lines, with the customer in the header.
/// </summary>
public partial class DocumentEXDetailVM : DocumentMSDetailVM
{
    public Window? Window { get; set; }

    [ObservableProperty] private List<Customer> customers = [];

    [ObservableProperty] private Customer? customer;

    public DocumentEXDetailVM(Guid? documentId = null) : base(documentId, "EX")
    {
        // The customer shown follows the document loaded or started.
        PropertyChanged += (_, e) =>
        {
            if (e.PropertyName == nameof(DocumentModel))
                Customer = Customers.FirstOrDefault(c => c.Id == DocumentModel.GetDocument().CustomerId);
        };
        _ = LoadCustomersAsync();
    }

    private async Task LoadCustomersAsync()
    {
        Customers = await ServiceLocator.GetRequiredService<ICustomerService>().GetAllAsync();
        Customer = Customers.FirstOrDefault(c => c.Id == DocumentModel.GetDocument().CustomerId);
    }

    partial void OnCustomerChanged(Customer? value)
    {
        // Only the foreign key travels with the save.
        DocumentModel.GetDocument().CustomerId = value?.Id;
    }
}

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Data.Entities;
using System.Collections.ObjectModel;

namespace Shared.Client.ViewModels
{
    /// <summary>
    /// Shows a customer order (EC) with its lines so the quantities served can be set; Confirm hands
    /// the order back with those quantities, Cancel hands back nothing.
    /// </summary>
    public partial class DocumentECFulfillmentViewModel : ObservableObject
    {
        public event Action<bool, Document?>? RequestClose;

        public Document Document { get; }

        public ObservableCollection<DocumentLine> Lines { get; }

        public DocumentECFulfillmentViewModel(Document document)
        {
            Document = document;
            Lines = new ObservableCollection<DocumentLine>(document.DocumentLines ?? []);
        }

        [RelayCommand]
        public void Confirm()
        {
            RequestClose?.Invoke(true, Document);
        }

        [RelayCommand]
        public void Cancel()
        {
            RequestClose?.Invoke(false, null);
        }
    }
}

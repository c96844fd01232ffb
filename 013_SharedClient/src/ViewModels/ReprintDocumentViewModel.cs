/*
 * Lists documents of one fixed type for a chosen warehouse and date, and prints the selected
 * document using a fixed printer and report file. The constructor stores these settings, assigns
 * the warehouse list and default, and starts a first load without awaiting. Changing the warehouse
 * or the date reloads Documents. Print is enabled only while a document is selected, and Close
 * raises RequestClose with false.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;
using Shared.Interfaces;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using Shared.Client.Services;

namespace Shared.Client.ViewModels
{
    public partial class ReprintDocumentViewModel : ObservableObject
    {
        private readonly IDocumentService _documentService;
        private readonly ApiDocumentPrintingService _documentPrintingService;
        private readonly DocumentType _documentType;
        private readonly string _printer;
        private readonly string _reportFile;

        [ObservableProperty]
        public partial List<Location> Warehouses { get; set; }

        [ObservableProperty]
        public partial Location SelectedWarehouse { get; set; }

        [ObservableProperty]
        public partial DateTime SelectedDate { get; set; } = DateTime.Today;

        [ObservableProperty]
        public partial ObservableCollection<Document> Documents { get; set; } = [];

        /// <summary>
        /// PrintCommand re-queries CanPrint on each selection change, so the bound print control
        /// enables or disables itself.
        /// </summary>
        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(PrintCommand))]
        public partial Document SelectedDocument { get; set; }

        public ReprintDocumentViewModel(
            DocumentType documentType,
            string printer,
            string reportFile,
            List<Location> warehouses,
            Location defaultWarehouse)
        {
            _documentService = ServiceLocator.GetRequiredService<IDocumentService>();
            _documentPrintingService = ServiceLocator.GetRequiredService<ApiDocumentPrintingService>();

            _documentType = documentType;
            _printer = printer;
            _reportFile = reportFile;

            Warehouses = warehouses;
            // A non-null default fires OnSelectedWarehouseChanged, so documents can load both from
            // here and from InitializeAsync.
            SelectedWarehouse = defaultWarehouse;

            _ = InitializeAsync();
        }

        private async Task InitializeAsync()
        {
            await Task.WhenAll(
                RefreshDocuments());
        }

        public async Task RefreshDocuments()
        {
            // A selected warehouse with an Id is required: a null warehouse or a null Id throws
            // before any query runs.
            var documents = await _documentService.GetAllOfTypeDateAndDestinationLocation(_documentType.Id.Value, SelectedDate, SelectedWarehouse.Id.Value);

            Documents.Clear();
            foreach (var d in documents)
            {
                Documents.Add(d);
            }
        }

        /// <summary>
        /// As an async void handler, this returns to the property setter at the first await, so the
        /// setter does not wait for the reload.
        /// </summary>
        async partial void OnSelectedWarehouseChanged(Location oldValue, Location newValue)
        {
            await RefreshDocuments();
        }

        async partial void OnSelectedDateChanged(DateTime oldValue, DateTime newValue)
        {
            await RefreshDocuments();
        }

        public event Action<bool> RequestClose;

        [RelayCommand]
        private void Close()
        {
            RequestClose?.Invoke(false);
        }

        [RelayCommand(CanExecute = nameof(CanPrint))]
        private async Task Print()
        {
            // This repeats CanPrint in case the command is run without that check being consulted.
            if (SelectedDocument == null)
            {
                return;
            }

            await _documentPrintingService.PrintDocument(SelectedDocument.Id.Value, _printer, _reportFile);
        }

        private bool CanPrint()
        {
            return SelectedDocument != null;
        }
    }
}

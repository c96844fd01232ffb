/*
 * Loads the customers and series, then lists the documents of the type coded "EC" for the chosen
 * series and customer, and lets the user pick lines from one of them. Choosing a series reloads
 * the documents. Choosing a document rebuilds the line models, and any change to a line's
 * IsSelected re-checks whether Confirm may run. Lines listed in the preselection map are hidden,
 * so a document drops out once all its lines are listed there. Confirm trims the chosen document
 * to its selected lines and raises RequestClose with true; Cancel raises it with false and null.
 */
using BCrypt.Net;
using Backoffice.Factories;
using Backoffice.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Models;
using Shared.Data.Configurations;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Windows;

namespace Backoffice.UI.ViewModels
{
    public partial class DocumentECSearchVM : ObservableObject
    {
        private readonly ICustomerService _customerService;
        private readonly IEntityEventStore _entityEventStore;
        private readonly IDocumentService _documentService;
        private readonly IDocumentLineService _documentLineService;
        private readonly IDocumentTypeService _documentTypeService;
        private readonly IMessageDialogManager _messageDialogManager;
        private readonly ISeriesService _seriesService;
        private readonly IWindowFactory _windowFactory;

        private readonly Guid _seriesId;
        private readonly Guid _customerId;
        /// <summary>
        /// Set once in LoadDataAsync before any document query. RefreshDocuments reads its Id, so
        /// documents cannot be fetched until this is assigned.
        /// </summary>
        private DocumentType _ecDocumentType = null;
        /// <summary>
        /// Holds the most recent document reload started by a series change, so LoadDataAsync can
        /// wait for the reload that its own SelectedSeries assignment started.
        /// </summary>
        private Task _documentsLoad = Task.CompletedTask;

        public ObservableCollection<Document> Documents { get; } = new();
        public ObservableCollection<Customer> Customers { get; } = new();
        public ObservableCollection<Series> Series { get; } = new();
        public ObservableCollection<DocumentLineModel> DocumentLines { get; } = new();

        [ObservableProperty] private string searchQuery = string.Empty;

        [ObservableProperty]
        private Customer? selectedCustomer;
        [ObservableProperty]
        private Series? selectedSeries;
        [ObservableProperty]
        private Document? selectedDocument;
        [ObservableProperty]
        private DocumentLineModel? selectedDocumentLine;

        /// <summary>
        /// Maps a document id to the ids of its lines that are already taken; those lines are
        /// hidden here, and a document with none left is not listed.
        /// </summary>
        private readonly Dictionary<Guid, List<Guid>> _preSelectedIds;

        /// <summary>
        /// Raised with true and the trimmed document on Confirm, or false and null on Cancel.
        /// </summary>
        public event Action<bool, Document?>? RequestClose;

        public DocumentECSearchVM(
            ICustomerService customerService,
            IDocumentService documentService,
            IDocumentLineService documentLineService,
            IDocumentTypeService documentTypeService,
            IEntityEventStore entityEventStore,
            IMessageDialogManager messageDialogManager,
            ISeriesService seriesService,
            IWindowFactory windowFactory,
            Guid seriesId,
            Guid customerId,
            Dictionary<Guid, List<Guid>> preSelectedIds)
        {
            _customerService = customerService;
            _documentService = documentService;
            _documentLineService = documentLineService;
            _documentTypeService = documentTypeService;
            _entityEventStore = entityEventStore;
            _messageDialogManager = messageDialogManager;
            _seriesService = seriesService;
            _windowFactory = windowFactory;

            // Hooks every line added to or removed from DocumentLines, so that toggling a line
            // updates whether Confirm is enabled.
            DocumentLines.CollectionChanged += OnDocumentLinesChanged;

            // A null map is treated as "nothing preselected".
            _preSelectedIds = preSelectedIds ?? new();

            _seriesId = seriesId;
            _customerId = customerId;

            // The constructor does not return until customers, series, the initial selection and
            // the first document list are loaded. A failure there, for example no "EC" type,
            // surfaces here wrapped in an AggregateException.
            Task.Run(async () => await LoadDataAsync()).Wait();
        }

        private void OnDocumentLinesChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems is not null)
            {
                foreach (DocumentLineModel item in e.OldItems)
                    item.PropertyChanged -= OnDocumentLinePropertyChanged;
            }

            if (e.NewItems is not null)
            {
                foreach (DocumentLineModel item in e.NewItems)
                    item.PropertyChanged += OnDocumentLinePropertyChanged;
            }

            // Adding or removing lines can change whether any line is selected, and clearing the
            // lines when a new document is chosen also passes through here, so CanConfirm is asked
            // again.
            ConfirmCommand.NotifyCanExecuteChanged();
        }

        private void OnDocumentLinePropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (sender is null)
                return;

            if (e.PropertyName == nameof(DocumentLineModel.IsSelected))
                ConfirmCommand.NotifyCanExecuteChanged();
        }

        private async Task LoadDataAsync()
        {
            List<DocumentType> documentTypes = await _documentTypeService.GetAllAsync();
            // First throws if no document type has the code "EC".
            _ecDocumentType = documentTypes.First(t => t.Code == "EC");

            await RefreshDataAsync();

            // The customer is set first because only a series change reloads documents. Setting
            // the series afterwards starts RefreshDocuments with both values in place.
            SelectedCustomer = Customers.FirstOrDefault(s => s.Id == _customerId);
            SelectedSeries = Series.FirstOrDefault(s => s.Id == _seriesId);
            // Waits for the reload started by the SelectedSeries assignment above, so Documents is
            // filled before construction ends.
            await _documentsLoad;
        }

        private async Task RefreshDataAsync()
        {
            await RefreshCustomers();
            await RefreshSeries();
            await RefreshDocuments();
        }

        private async Task RefreshCustomers()
        {
            List<Customer> customers = await _customerService.GetAllAsync();
            Guid? selectedCustomerId = SelectedCustomer?.Id;

            // The selection is cleared before the list is emptied so that it never points at an
            // item that is no longer in Customers. It is restored by id afterwards.
            SelectedCustomer = null;
            Customers.Clear();

            foreach (Customer customer in customers)
            {
                Customers.Add(customer);
            }

            // Restore selection
            if (selectedCustomerId.HasValue)
            {
                SelectedCustomer = Customers.FirstOrDefault(s => s.Id == selectedCustomerId);
            }
        }
        private async Task RefreshSeries()
        {
            List<Series> series = await _seriesService.GetAllAsync();
            Guid? selectedSeriesId = SelectedSeries?.Id;

            // Clearing the series fires OnSelectedSeriesChanged, which empties Documents.
            // Restoring it below triggers a fresh document load.
            SelectedSeries = null;
            Series.Clear();

            foreach (Series serie in series)
            {
                Series.Add(serie);
            }

            // Restore selection
            if (selectedSeriesId.HasValue)
            {
                SelectedSeries = Series.FirstOrDefault(s => s.Id == selectedSeriesId);
            }
        }

        private async Task RefreshDocuments()
        {
            // With no series or customer there is nothing to query, so the list is just emptied.
            if (SelectedSeries is null || SelectedCustomer is null)
            {
                Documents.Clear();
                return;
            }

            // Loads each document's lines and each line's product along with the document, so
            // lines can be shown without further queries.
            string[] includes = {
                nameof(Document.DocumentLines),
                $"{nameof(Document.DocumentLines)}.{nameof(DocumentLine.Product)}"
            };

            List<Document> documents = await _documentService.GetAllOfTypeSeriesAndCustomer(
                _ecDocumentType.Id!.Value,
                SelectedSeries.Id,
                SelectedCustomer.Id,
                includes
            );

            Documents.Clear();

            foreach (Document document in documents)
            {
                if (document.DocumentLines is null || !document.DocumentLines.Any())
                    continue;

                if (document.DocumentLines.Count > 0)
                {
                    // A document stays only if it has no preselection entry or has fewer
                    // preselected lines than lines. For example, with 3 lines and 2 preselected it
                    // is listed; with 3 preselected it is hidden.
                    if (!_preSelectedIds.TryGetValue(document.Id!.Value, out List<Guid>? preSelectedDocumentLinesIds) || preSelectedDocumentLinesIds.Count < document.DocumentLines.Count)
                        Documents.Add(document);
                }
            }
        }

        private async Task RefreshDocumentLines()
        {
            DocumentLines.Clear();

            if (SelectedDocument is null)
                return;

            if (SelectedDocument.DocumentLines is null)
                return;

            // A document with no entry in the map has none of its lines hidden.
            List<Guid> preSelectedDocumentLinesIds = _preSelectedIds.GetValueOrDefault(SelectedDocument.Id!.Value) ?? new();

            foreach (DocumentLine documentLine in SelectedDocument.DocumentLines)
            {
                if (preSelectedDocumentLinesIds.Contains(documentLine.Id!.Value))
                    continue;

                // Every remaining line starts out selected, so Confirm is enabled as soon as a
                // document with free lines is chosen.
                DocumentLineModel model = new(documentLine)
                {
                    IsSelected = true
                };

                DocumentLines.Add(model);
            }

            await Task.CompletedTask;
        }

        [RelayCommand]
        public async Task ToggleSelectAll()
        {
            // If every line is selected, all are cleared; otherwise all are selected. For example,
            // 2 of 3 selected gives 3 selected. With no lines, All is true and nothing changes.
            bool shouldSelectAll = !DocumentLines.All(dl => dl.IsSelected);

            foreach (var line in DocumentLines)
            {
                line.IsSelected = shouldSelectAll;
            }

            await Task.CompletedTask;
        }

        [RelayCommand]
        public async Task Cancel()
        {
            RequestClose?.Invoke(false, null);
            await Task.CompletedTask;
        }

        [RelayCommand(CanExecute = nameof(CanConfirm))]
        public async Task Confirm()
        {
            if (SelectedDocument is null)
                return;

            // Repeats the CanConfirm checks, because the command can be run without the framework
            // first asking CanExecute.
            if (!DocumentLines.Any(dl => dl.IsSelected))
                return;

            List<Guid?> selectedLineIds = DocumentLines
                .Where(dlm => dlm.IsSelected)
                .Select(dlm => dlm.Id)
                .ToList();

            // Replaces the lines on the loaded document object itself, keeping only the selected
            // ones, before that object is handed to RequestClose.
            SelectedDocument.DocumentLines = SelectedDocument.DocumentLines
                .Where(dl => selectedLineIds.Contains(dl.Id))
                .ToList();

            RequestClose?.Invoke(true, SelectedDocument);

            await Task.CompletedTask;
        }

        private bool CanConfirm()
        {
            if (SelectedDocument is null)
                return false;

            if (!DocumentLines.Any(dl => dl.IsSelected))
                return false;

            return true;
        }

        async partial void OnSelectedSeriesChanged(Series? oldValue, Series? newValue)
        {
            // Skips the reload when the same series is assigned again.
            if (oldValue == newValue)
                return;

            try
            {
                // Stored before it is awaited so that LoadDataAsync can await the same reload.
                // Errors are shown in a dialog because this handler returns void.
                _documentsLoad = RefreshDocuments();
                await _documentsLoad;
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show(ex.Message, "");
            }
        }

        async partial void OnSelectedDocumentChanged(Document? value)
        {
            try
            {
                // Runs each time the selected document changes, including when it becomes null,
                // which leaves the line list empty.
                await RefreshDocumentLines();
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show(ex.Message, "");
            }
        }
    }
}

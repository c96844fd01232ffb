/*
 * Drives a detail window for a single document of the type whose code is "RM", from loading
 * reference data through editing lines to saving and navigating. Construction resolves services,
 * registers a product-update handler and starts InitializeAsync without awaiting it.
 * InitializeAsync runs RefreshData (document type, status mappings, pallet type, selectable
 * statuses, terminal series, locations, series, UOMs) and then either prepares a new document or
 * loads one by id. Everything edits the shared DocumentModel, which is replaced as a whole by
 * PrepareNewDocument, DuplicateDocument and LoadDocumentAsync. Each replacement reattaches
 * DocumentModel_PropertyChanged, which sets HasChanges. Commands attach lines from another
 * document, group allocations onto a new pallet, save, finish, cancel and move between documents
 * of the same type and series.
 */
using Backoffice.UI.Views;
using CloneExtensions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using GongSolutions.Wpf.DragDrop;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Client.Managers;
using Shared.Client.Models;
using Shared.Common.Validators;
using Shared.Data.Common;
using Shared.Data.Entities;
using Shared.Data.Enums;
using Shared.Data.Filters;
using Shared.DI.Infrastructure;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using Shared.Services;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;

namespace Backoffice.UI.ViewModels
{
	public partial class DocumentRMDetailVM : ObservableObject
	{
		/// <summary>
		/// Every service is resolved once in the constructor through ServiceLocator, so the view
		/// model can be created with only an optional document id.
		/// </summary>
		private readonly IEntityEventStore _entityEventStore;
		private readonly SessionManager _sessionManager;
		private readonly IDocumentService _documentService;
		private readonly IDocumentStatusService _documentStatusService;
		private readonly IDocumentTypeService _documentTypeService;
		private readonly IDocumentTypeDocumentStatusMappingService _documentTypeDocumentStatusMappingService;
		private readonly IHandlingUnitService _handlingUnitService;
		private readonly IHandlingUnitTypeService _handlingUnitTypeService;
		private readonly ILocationService _locationService;
		private readonly ILogger<DocumentRMDetailVM> _logger;
		private readonly IMessageDialogManager _messageDialogManager;
		private readonly IProductService _productService;
		private readonly ISeriesService _seriesService;
		private readonly ITerminalService _terminalService;
		private readonly IUIThreadHelper _uiThreadHelper;
		private readonly IUOMService _uomService;

		/// <summary>
		/// Used only as the Owner of the return dialog. The other dialogs here are shown without an
		/// owner.
		/// </summary>
		public Window? Window { get; set; }

		/// <summary>
		/// Set by RefreshData to the document type with code "RM". It is null until then, which is
		/// why DocumentTitle reads it through ?.
		/// </summary>
		private DocumentType _rmDocumentType = null!;
		/// <summary>
		/// The handling unit type that PackLines gives to every pallet it creates.
		/// </summary>
		private HandlingUnitType _palletHandlingUnitType = null!;

		/// <summary>
		/// Used by Validate on the entity produced from DocumentModel just before saving.
		/// </summary>
		private readonly DocumentValidator _documentValidator = new DocumentValidator();

		/// <summary>
		/// Replacing the model re-evaluates the Duplicate and Delete commands and raises change
		/// notifications for IsEditMode and DocumentTitle. Changes inside the model do not.
		/// </summary>
		[ObservableProperty]
		[NotifyCanExecuteChangedFor(nameof(DuplicateCommand))]
		[NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
		[NotifyPropertyChangedFor(nameof(IsEditMode))]
		[NotifyPropertyChangedFor(nameof(DocumentTitle))]
		private DocumentModel documentModel = new DocumentModel();

		/// <summary>A stored document is being edited (as CanDuplicate and CanDelete read it).</summary>
		public bool IsEditMode => DocumentModel.Id != null;
		/// <summary>
		/// Same test as IsEditMode. It is re-evaluated through the NotifyCanExecuteChangedFor on
		/// documentModel.
		/// </summary>
		private bool CanDuplicate() => DocumentModel.Id != null;

		/// <summary>
		/// Holds the destination handling units of the loaded allocations plus any pallets created
		/// by PackLines, which have a null Id until saved. LoadDocumentAsync replaces the whole
		/// contents.
		/// </summary>
		[ObservableProperty]
		private ObservableCollection<HandlingUnit> handlingUnits = new ObservableCollection<HandlingUnit>();
		/// <summary>
		/// Statuses the user may pick for this type. LoadDocumentAsync appends the document's
		/// current status when it is not among them, so the selector can still show it.
		/// </summary>
		[ObservableProperty]
		private ObservableCollection<DocumentStatus> documentStatuses = new ObservableCollection<DocumentStatus>();
		/// <summary>
		/// Mappings for all document types. They are filtered by the RM type Id to find the initial
		/// status and whether a status is final.
		/// </summary>
		private List<DocumentTypeDocumentStatusMapping> _documentTypeDocumentStatusMappings = new List<DocumentTypeDocumentStatusMapping>();

		/// <summary>
		/// RefreshLocations fills this list and then assigns a copy, because adding to a List
		/// raises no notification; only the new reference makes the setter notify.
		/// </summary>
		[ObservableProperty]
		public List<Location> locations = new List<Location>();

		[ObservableProperty]
		public List<UOM> uoms = new List<UOM>();

		[ObservableProperty]
		public List<Series> series = new List<Series>();

		/// <summary>
		/// Changing the selection re-evaluates RemoveLine and PackLines. PackLines does not depend
		/// on the selection, so this is where its state gets refreshed.
		/// </summary>
		[ObservableProperty]
		[NotifyCanExecuteChangedFor(nameof(RemoveLineCommand))]
		[NotifyCanExecuteChangedFor(nameof(PackLinesCommand))]
		public DocumentLineModel? selectedLine;

		/// <summary>
		/// Barcodes of SourceDocuments joined with ", ". SourceDocuments_CollectionChanged keeps it
		/// in step on every add, remove or clear.
		/// </summary>
		[ObservableProperty]
		private string sourceDocumentString = string.Empty;
		/// <summary>
		/// Documents whose lines were brought in by AttachDocument or found on load. RemoveLine
		/// drops one when its block of lines goes away.
		/// </summary>
		ObservableCollection<Document> SourceDocuments = new ObservableCollection<Document>();

		[ObservableProperty]
		private string confirmButtonColor = string.Empty;

		/// <summary>
		/// True when the loaded status maps as final for the RM type. It is passed to the line
		/// detail dialog, and Return does nothing unless it is set.
		/// </summary>
		[ObservableProperty]
		private bool isClosed;

		/// <summary>
		/// Set to true by any property change of the current DocumentModel. Setting it re-evaluates
		/// SaveCommand.
		/// </summary>
		[ObservableProperty]
		[NotifyCanExecuteChangedFor(nameof(SaveCommand))]
		private bool hasChanges;

		/// <summary>
		/// Loaded by RefreshTerminal from the session's terminal. Its series becomes the default
		/// series of a new document.
		/// </summary>
		private Terminal _terminal = null!;
		private Series _terminalSeries = null!;

		/// <summary>
		/// Raised by Cancel and when initialization fails. It also sets the closed flag captured in
		/// the constructor, which stops the product-update refresh.
		/// </summary>
		public event Action? RequestClose;

		/// <summary>
		/// Work that must finish before the window is usable runs in InitializeAsync, which the
		/// constructor starts but does not await. The constructor therefore returns before any data
		/// is loaded.
		/// </summary>
		public DocumentRMDetailVM(Guid? documentId = null)
		{
			_entityEventStore = ServiceLocator.GetRequiredService<IEntityEventStore>();
			_sessionManager = ServiceLocator.GetRequiredService<SessionManager>();
			_documentService = ServiceLocator.GetRequiredService<IDocumentService>();
			_documentStatusService = ServiceLocator.GetRequiredService<IDocumentStatusService>();
			_documentTypeService = ServiceLocator.GetRequiredService<IDocumentTypeService>();
			_documentTypeDocumentStatusMappingService = ServiceLocator.GetRequiredService<IDocumentTypeDocumentStatusMappingService>();
			_handlingUnitService = ServiceLocator.GetRequiredService<IHandlingUnitService>();
			_handlingUnitTypeService = ServiceLocator.GetRequiredService<IHandlingUnitTypeService>();
			_locationService = ServiceLocator.GetRequiredService<ILocationService>();
			_logger = ServiceLocator.GetRequiredService<ILogger<DocumentRMDetailVM>>();
			_messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
			_productService = ServiceLocator.GetRequiredService<IProductService>();
			_seriesService = ServiceLocator.GetRequiredService<ISeriesService>();
			_terminalService = ServiceLocator.GetRequiredService<ITerminalService>();
			_uomService = ServiceLocator.GetRequiredService<IUOMService>();
			_uiThreadHelper = ServiceLocator.GetRequiredService<IUIThreadHelper>();

			// Subscribed before any load so the barcode string stays in step with the first fill
			// in LoadDocumentAsync.
			SourceDocuments.CollectionChanged += SourceDocuments_CollectionChanged;
			
			// Any product update triggers a refresh of this document's line products. The handler
			// holds the view model only weakly and does nothing once it has asked to close.
			var weakSelf = new WeakReference<DocumentRMDetailVM>(this);
			var closed = false;
			RequestClose += () => closed = true;
			_entityEventStore.RegisterHandler<EntityUpdatedEvent<Product>>(_ =>
			{
				if (!closed && weakSelf.TryGetTarget(out var self))
				{
					// The returned Task is discarded, so the handler returns as soon as the
					// refresh has started.
					self.RefreshLines();
				}
			});

			// Fire and forget. Failures are caught, logged and shown inside InitializeAsync
			// itself, which then raises RequestClose.
			_ = InitializeAsync(documentId);
		}

		private void SourceDocuments_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
		{
			// For source documents with barcodes "A1" and "B2" this gives "A1, B2". An empty
			// collection gives an empty string.
			SourceDocumentString = string.Join(", ", SourceDocuments.Select(d => d.Barcode));
		}

		private async Task InitializeAsync(Guid? documentId)
		{
			try
			{
				// Must run first: PrepareNewDocument and LoadDocumentAsync read _rmDocumentType,
				// the mappings, DocumentStatuses, Series and Locations that it fills.
				await RefreshData();

				if (!documentId.HasValue)
				{
					PrepareNewDocument();
					return;
				}

				await LoadDocumentAsync(documentId.Value);
			}
			catch (Exception ex)
			{
				// Any failure lands here, including a missing RM type or pallet type (First
				// throws), a null terminal id, or a document that is not found or has no lines.
				_logger.LogError(ex, "DocumentRMDetailVM.InitializeAsync");
				_messageDialogManager.Show(ex.Message, "Erro interno", MessageDialogButton.OK, MessageDialogIcon.None);

				RequestClose?.Invoke();
			}
		}

		protected async Task RefreshData()
		{
			// These steps run in order because RefreshDocumentStatuses needs _rmDocumentType's Id.
			// First throws InvalidOperationException when no type has code "RM".
			var documentTypes = await _documentTypeService.GetAllAsync();
			_rmDocumentType = documentTypes.First(t => t.Code == "RM");

			_documentTypeDocumentStatusMappings = await _documentTypeDocumentStatusMappingService.GetAllAsync();

			var handlingUnitTypes = await _handlingUnitTypeService.GetAllAsync();
			_palletHandlingUnitType = handlingUnitTypes.First(hut => hut.Code == HandlingUnitType.Pallet);

			await RefreshDocumentStatuses();
			await RefreshTerminal();
			
			// These three loads do not depend on each other, so they run concurrently. Each one
			// marshals its own work onto the UI thread.
			await Task.WhenAll(
				RefreshLocations(),
				RefreshSeries(),
				RefreshUOMs()
			);
		}

		protected async Task RefreshDocumentStatuses()
		{
			await _uiThreadHelper.RunOnUIThreadAsync(async () =>
			{
				// Loads this type's mappings with DocumentStatus included. It orders them by
				// SortOrder and keeps only those whose status was loaded and is marked
				// CanBeSelected.
				var documentStatuses = await _documentTypeDocumentStatusMappingService.GetByDocumentTypeIdAsync(_rmDocumentType!.Id!.Value, new string[] { nameof(DocumentStatus) });
				var documentStatusesList = documentStatuses
					.OrderBy(dsm => dsm.SortOrder)
					.Where(dsm => dsm.DocumentStatus != null && dsm.CanBeSelected)
					.Select(dsm => dsm.DocumentStatus!)
					.ToList();

				// The same ObservableCollection instance is cleared and refilled so existing
				// bindings see the change.
				DocumentStatuses.Clear();
				foreach (var documentStatus in documentStatusesList)
				{
					DocumentStatuses.Add(documentStatus);
				}
			});
		}

		protected async Task RefreshTerminal()
		{
			await _uiThreadHelper.RunOnUIThreadAsync(async () =>
			{
				// TerminalId and the terminal's SeriesId are read with .Value, which throws
				// InvalidOperationException when either is null.
				var terminal = await _terminalService.FindByIdAsync(_sessionManager.TerminalId!.Value);
				_terminal = terminal;
				var terminalSeries = await _seriesService.FindByIdAsync(_terminal.SeriesId!.Value);
				_terminalSeries = terminalSeries;
			});
		}

		protected async Task RefreshLines()
		{

			await _uiThreadHelper.RunOnUIThreadAsync(async () =>
			{
				// Called from the product-update handler. Each line with a product awaits its own
				// lookup, one after another.
				foreach (var line in DocumentModel.DocumentLines)
				{
					if(line.Product != null)
					{
						// Every line that has a product gets a freshly loaded copy of it, with the
						// includes LoadProduct uses, whenever any product is updated.
						line.Product = await _productService.FindByIdAsync(line.Product.Id!.Value, new[] { nameof(Product.EggProductionSystem), nameof(Product.ProductType), nameof(Product.ProductPackagings), nameof(Product.StockTrackingType), nameof(Product.UOM) });
					}
				}
			});
		}

		protected async Task RefreshSeries()
		{
			await _uiThreadHelper.RunOnUIThreadAsync(async () =>
			{
				var seriesResult = await _seriesService.GetAllAsync();

				// The selected series is remembered by Id and cleared before reloading. Afterwards
				// DocumentModel.Series is an instance from the new list, or null when that Id no
				// longer exists.
				var selectedSeriesId = DocumentModel.Series?.Id;
				DocumentModel.Series = null;

				Series.Clear();
				foreach (var item in seriesResult)
				{
					Series.Add(item);
				}
				// The copy gives the property a new reference so its setter raises
				// PropertyChanged. Filling the existing List raises nothing.
				Series = new List<Series>(Series);

				if (selectedSeriesId != null)
				{
					DocumentModel.Series = Series.FirstOrDefault(s => s.Id == selectedSeriesId);
				}
			});
		}

		protected async Task RefreshUOMs()
		{
			await _uiThreadHelper.RunOnUIThreadAsync(async () =>
			{
				var uoms = await _uomService.GetAllAsync();

				// Unlike Series and Locations, this list is filled in place and not reassigned, so
				// the Uoms property raises no change notification here.
				Uoms.Clear();
				foreach (var uom in uoms)
				{
					Uoms.Add(uom);
				}
			});
		}

		protected async Task RefreshLocations()
		{
			await _uiThreadHelper.RunOnUIThreadAsync(async () =>
			{
				// Same reselect-by-Id pattern as RefreshSeries. Only locations matching the
				// HasStock filter are offered.
				var selectedLocationId = DocumentModel.DestinationLocation?.Id;
				DocumentModel.DestinationLocation = null;

				var locations = await _locationService.GetAllAsync(new LocationFilter
				{
					HasStock = true
				});

				Locations.Clear();
				foreach (var location in locations)
				{
					Locations.Add(location);
				}
				Locations = new List<Location>(Locations);

				if (selectedLocationId != null)
				{
					DocumentModel.DestinationLocation = Locations.FirstOrDefault(l => l.Id == selectedLocationId);
				}
			});
		}

		/// <summary>
		/// A stored document shows the type description followed by its barcode. A new one shows
		/// "Criar" followed by the description. Both are blank-safe before the type loads.
		/// </summary>
		public string DocumentTitle => DocumentModel.Id.HasValue ?
			$"{_rmDocumentType?.Description} {DocumentModel.Barcode}" : $"Criar {_rmDocumentType?.Description}";

		/// <summary>
		/// False only for status codes closed, canceled and confirmed. With no status at all it is
		/// true.
		/// </summary>
		public bool ShowConfirmButton =>
			DocumentModel.DocumentStatus?.Code != "closed" &&
			DocumentModel.DocumentStatus?.Code != "canceled" &&
			DocumentModel.DocumentStatus?.Code != "confirmed";

		///////////////////////////////////
		/////////    GETTERS     //////////
		///////////////////////////////////

		private DocumentStatus GetInitialDocumentStatus()
		{
			// First throws when the RM type has no mapping flagged IsInitial, or when that status
			// is not among the selectable DocumentStatuses.
			var initialDocumentStatusMapping = _documentTypeDocumentStatusMappings.First(m => m.DocumentTypeId == _rmDocumentType?.Id && m.IsInitial);
			return DocumentStatuses.First(ds => ds.Id == initialDocumentStatusMapping.DocumentStatusId);
		}

		//////////////////////////////////
		/////////    EVENTS     //////////
		//////////////////////////////////

		private void RefreshVisibilities()
		{
			// The finish button is hidden for closed, canceled, quality_control and finished. The
			// return button shows only for finished. With a null status, finish shows and return
			// hides.
			IsFinishButtonVisible = DocumentModel.DocumentStatus?.Code != "closed"
				&& DocumentModel.DocumentStatus?.Code != "canceled"
				&& DocumentModel.DocumentStatus?.Code != "quality_control"
				&& DocumentModel.DocumentStatus?.Code != "finished";
			IsReturnButtonVisible = DocumentModel.DocumentStatus?.Code == "finished";
		}

		private void RefreshProductPackaginColumnVisibility()
		{
			// True when any line's product type code is "packagedegg". It is rerun after loading,
			// duplicating and LoadProduct.
			IsProductPackaginColumnVisible = DocumentModel.DocumentLines.Any(dl => dl.Product?.ProductType?.Code == "packagedegg");
		}

		[ObservableProperty]
		private bool isFinishButtonVisible;
		[ObservableProperty]
		private bool isReturnButtonVisible;

		[ObservableProperty]
		public string confirmButtonBackground;

		[ObservableProperty]
		public bool isProductPackaginColumnVisible;


		private void PrepareNewDocument()
		{
			// The properties are set in the initializer, before the handler is attached below, so
			// none of them sets HasChanges. The series is null when the terminal series is not in
			// Series.
			DocumentModel = new DocumentModel
			{
				Date = DateTime.Today,
				DocumentType = _rmDocumentType,
				DocumentStatus = GetInitialDocumentStatus(),
				Series = Series.FirstOrDefault(s => s.Id == _terminalSeries.Id),
			};
			IsClosed = false;

			DocumentModel.PropertyChanged += DocumentModel_PropertyChanged;

			RefreshVisibilities();
		}

		private void DuplicateDocument()
		{
			// Snapshot of the model as entities. Clearing the document and line Ids and emptying
			// the allocations makes the next save create new records.
			var document = DocumentModel.GetDocument()!;

			document.Id = null;

			foreach (var documentLine in document.DocumentLines ?? new List<DocumentLine>())
			{
				documentLine.Id = null;
				documentLine.DocumentLineAllocations = new List<DocumentLineAllocation>();
			}

			// Series, supplier, locations, line products and quantities carry over. Only the date
			// and status are reset, before the handler is attached so they do not set HasChanges.
			DocumentModel = new DocumentModel(document);
			DocumentModel.Date = DateTime.Today;
			DocumentModel.DocumentStatus = GetInitialDocumentStatus();
			IsClosed = false;

			DocumentModel.PropertyChanged += DocumentModel_PropertyChanged;

			RefreshProductPackaginColumnVisibility();
			RefreshVisibilities();
		}

		public async Task LoadDocumentAsync(Guid documentId)
		{
			// The include paths decide which navigation properties arrive filled. Lines, their
			// products and every allocation reference used by the grid and dialogs are loaded in
			// one call.
			var includes = new string[] {
				nameof(DocumentModel.DocumentType),
				nameof(DocumentModel.DocumentStatus),

				nameof(DocumentModel.DestinationLocation),
				nameof(DocumentModel.OriginLocation),

				nameof(DocumentModel.Supplier),

				nameof(DocumentModel.DocumentLines),
				nameof(DocumentModel.DocumentLines) + "." + nameof(DocumentLine.Product),
				nameof(DocumentModel.DocumentLines) + "." + nameof(DocumentLine.Product) + "." + nameof(Product.ProductPackagings),
				nameof(DocumentModel.DocumentLines) + "." + nameof(DocumentLine.Product) + "." + nameof(Product.ProductType),
				nameof(DocumentModel.DocumentLines) + "." + nameof(DocumentLine.Product) + "." + nameof(Product.StockTrackingType),
				nameof(DocumentModel.DocumentLines) + "." + nameof(DocumentLine.ProductPackaging),
				nameof(DocumentModel.DocumentLines) + "." + nameof(DocumentLine.UOM),
				nameof(DocumentModel.DocumentLines) + "." + nameof(DocumentLine.DocumentLineAllocations),
				nameof(DocumentModel.DocumentLines) + "." + nameof(DocumentLine.DocumentLineAllocations) + "." + nameof(DocumentLineAllocation.DestinationHandlingUnit),
				nameof(DocumentModel.DocumentLines) + "." + nameof(DocumentLine.DocumentLineAllocations) + "." + nameof(DocumentLineAllocation.Lot),
				nameof(DocumentModel.DocumentLines) + "." + nameof(DocumentLine.DocumentLineAllocations) + "." + nameof(DocumentLineAllocation.OriginHandlingUnit),
				nameof(DocumentModel.DocumentLines) + "." + nameof(DocumentLine.DocumentLineAllocations) + "." + nameof(DocumentLineAllocation.OriginLocation),
				nameof(DocumentModel.DocumentLines) + "." + nameof(DocumentLine.DocumentLineAllocations) + "." + nameof(DocumentLineAllocation.Product),
				nameof(DocumentModel.DocumentLines) + "." + nameof(DocumentLine.DocumentLineAllocations) + "." + nameof(DocumentLineAllocation.Product) + "." + nameof(Product.ProductType),
				nameof(DocumentModel.DocumentLines) + "." + nameof(DocumentLine.DocumentLineAllocations) + "." + nameof(DocumentLineAllocation.Product) + "." + nameof(Product.StockTrackingType),
				nameof(DocumentModel.DocumentLines) + "." + nameof(DocumentLine.DocumentLineAllocations) + "." + nameof(DocumentLineAllocation.UOM),
			};

			var document = await _documentService.FindByIdAsync(documentId, includes);
			if (document is null)
			{
				throw new Exception("Documento não encontrado");
			}
			if (document.DocumentLines is null)
			{
				throw new Exception("Documento sem linhas");
			}

			// Replacing the model raises the notifications declared on documentModel. Until the
			// handler is reattached at the end, edits below do not set HasChanges.
			DocumentModel = new DocumentModel(document);

			// Rebinds to the instances in the lookup lists by Id so selectors find them. The
			// result is null when the Id is not in the list.
			DocumentModel.Series = Series.FirstOrDefault(s => s.Id == DocumentModel.SeriesId);
			DocumentModel.DestinationLocation = Locations.FirstOrDefault(l => l.Id == DocumentModel.DestinationLocationId);
			// A status that exists but is not selectable is appended to DocumentStatuses instead
			// of being replaced, so the current value still shows.
			if (DocumentModel.DocumentStatus != null)
			{
				var documentStatus = DocumentStatuses.FirstOrDefault(ds => ds.Id == DocumentModel.DocumentStatusId);
				if (documentStatus == null)
				{
					DocumentStatuses.Add(DocumentModel.DocumentStatus);
				}
				else
				{
					DocumentModel.DocumentStatus = documentStatus;
				}
			}

			// Collects every destination handling unit Id across all allocations. An Id repeats
			// when several allocations share a pallet, and the list goes to GetByIdsAsync as is.
			var handlingUnitIds = document.DocumentLines
				.SelectMany(dl => dl.DocumentLineAllocations ?? new List<DocumentLineAllocation>())
				.Where(dla => dla.DestinationHandlingUnitId != null)
				.Select(dla => dla.DestinationHandlingUnitId!.Value)
				.ToList();

			var handlingUnits = await _handlingUnitService.GetByIdsAsync(handlingUnitIds);

			// Replaces the contents, so pallets created by PackLines and not yet saved are dropped
			// on every load.
			HandlingUnits.Clear();
			foreach (var handlingUnit in handlingUnits)
			{
				HandlingUnits.Add(handlingUnit);
			}

			// Each distinct origin document is fetched once. Refilling SourceDocuments rebuilds
			// SourceDocumentString through the collection handler.
			var sourceDocumentIds = document.DocumentLines
				.Where(dl => dl.OriginDocumentId != null)
				.Select(dl => dl.OriginDocumentId!.Value)
				.Distinct()
				.ToList();

			var sourceDocuments = await _documentService.GetByIdsAsync(sourceDocumentIds);
			SourceDocuments.Clear();
			foreach (var sourceDocument in sourceDocuments)
			{
				SourceDocuments.Add(sourceDocument);
			}

			// First throws when the loaded status has no mapping for the RM type. IsFinal of that
			// mapping decides IsClosed.
			var documentTypeDocumentStatusMapping = _documentTypeDocumentStatusMappings.First(m => m.DocumentTypeId == _rmDocumentType?.Id && m.DocumentStatusId == DocumentModel.DocumentStatusId);
			IsClosed = documentTypeDocumentStatusMapping.IsFinal;

			// Attached last so the rebinding steps above do not mark the document as changed.
			DocumentModel.PropertyChanged += DocumentModel_PropertyChanged;

			RefreshProductPackaginColumnVisibility();
			RefreshVisibilities();
		}

		private void DocumentModel_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Any property change of the model, including Series and DestinationLocation resets
			// during the refresh methods, sets this flag.
			HasChanges = true;

			if (e.PropertyName == nameof(DocumentModel.Supplier))
			{
				// CanAttachDocument depends on Supplier, so only this property needs to
				// re-evaluate that command.
				AttachDocumentCommand.NotifyCanExecuteChanged();
			}
		}

		public async Task<bool> OnReferenceLostFocus()
		{
			// Returns false when no product was resolved or nothing is selected, and true when the
			// line keeps or gets a product.
			if (SelectedLine is null)
			{
				return false;
			}

			if (string.IsNullOrWhiteSpace(SelectedLine.ProductReference))
			{
				// A blank reference opens the product search. Closing it, cancelling it or picking
				// nothing returns false and leaves the line as it was.
				var window = new ProductSearchWindow();
				var result = window.ShowDialog();
				if (result == null || result == false || window.Result == null)
				{
					return false;
				}
				await LoadProduct(SelectedLine, window.Result.Id!.Value);
				return true;
			}

			// Leave has been pressed after modifying the reference field
			// ProductReference was not null
			// Product can be null or not null
			if (SelectedLine.ProductReference == SelectedLine.Product?.Reference)
			{
				// If new reference is the same as the product reference, do nothing.
				return true;
			}

			// When no product has the typed reference, the method returns false and the line keeps
			// its old Product.
			var product = await _productService.FindByReferenceAsync(SelectedLine.ProductReference);
			if (product is null)
			{
				return false;
			}

			await LoadProduct(SelectedLine, product.Id!.Value);
			return true;
		}

		protected async Task LoadProduct(DocumentLineModel documentLine, Guid productId, double quantity = 0, string vendorLot = "")
		{
			var includes = new string[]
			{
				nameof(Product.EggProductionSystem),
				nameof(Product.ProductType),
				nameof(Product.ProductPackagings),
				nameof(Product.StockTrackingType),
				nameof(Product.UOM),
			};
			// Uses the same includes as RefreshLines. Quantity is reset to the argument, which is
			// 0 unless a caller passes one.
			var product = await _productService.FindByIdAsync(productId, includes);
			documentLine.Product = product;
			documentLine.Quantity = quantity;
			RefreshProductPackaginColumnVisibility();
		}

		public async Task<bool> OnEndOfLine()
		{
			// Always appends an empty line and selects it, so it always reports true.
			await AddLine();
			return true;
		}

		///////////////////////////////////
		/////////    COMMANDS    //////////
		///////////////////////////////////

		[RelayCommand(CanExecute = nameof(CanAttachDocument))]
		public async Task AttachDocument()
		{
			// Maps each origin document Id to the origin line Ids already on this document and
			// hands the map to the search window. Two lines from document A give {A: [a1, a2]}.
			var filterOriginDocumentLines = new Dictionary<Guid, List<Guid>>();
			foreach(var documentLine in DocumentModel.DocumentLines)
			{
				if(documentLine.OriginDocumentId != null && documentLine.OriginDocumentLineId != null)
				{
					if(!filterOriginDocumentLines.ContainsKey(documentLine.OriginDocumentId.Value))
					{
						filterOriginDocumentLines.Add(documentLine.OriginDocumentId.Value, new List<Guid>());
					}
					filterOriginDocumentLines[documentLine.OriginDocumentId.Value].Add(documentLine.OriginDocumentLineId.Value);
				}
			}

			// Uses the current Series and Supplier Ids. CanAttachDocument ensures Supplier is set.
			var window = new DocumentRFSearchWindow(DocumentModel.Series!.Id!.Value, DocumentModel.Supplier!.Id!.Value, filterOriginDocumentLines);
			var result = window.ShowDialog();
			if (result != true || window.Result == null)
			{
				return;
			}
			var detachedDocument = window.Result;
			if (detachedDocument == null || detachedDocument.DocumentLines == null)
			{
				return;
			}

			// Only the Ids of the lines picked in the dialog are kept. The full document is
			// reloaded with includes and then filtered to those lines.
			var documentLineIds = detachedDocument.DocumentLines.Select(dl => dl.Id).ToList();

			var includes = new string[]
			{
				nameof(Document.DocumentLines) + "." + nameof(DocumentLine.Product),
				nameof(Document.DocumentLines) + "." + nameof(DocumentLine.Product) + "." + nameof(Product.ProductType),
				nameof(Document.DocumentLines) + "." + nameof(DocumentLine.Product) + "." + nameof(Product.StockTrackingType),
				nameof(Document.DocumentLines) + "." + nameof(DocumentLine.UOM),
				nameof(Document.DocumentLines) + "." + nameof(DocumentLine.DocumentLineAllocations),
				nameof(Document.DocumentLines) + "." + nameof(DocumentLine.DocumentLineAllocations) + "." + nameof(DocumentLineAllocation.Lot),
				nameof(Document.DocumentLines) + "." + nameof(DocumentLine.DocumentLineAllocations) + "." + nameof(DocumentLineAllocation.DestinationHandlingUnit),
				nameof(Document.DocumentLines) + "." + nameof(DocumentLine.DocumentLineAllocations) + "." + nameof(DocumentLineAllocation.UOM),
			};
			var document = await _documentService.FindByIdAsync(detachedDocument.Id!.Value, includes);
			if (document == null || document.DocumentLines == null)
			{
				return;
			}

			var lines = document.DocumentLines.Where(dl => documentLineIds.Contains(dl.Id));
			
			// An Information line heads each source document's block. Without one, a heading is
			// appended and lines go after it at the end. Otherwise they go after the last line
			// from that document. For [H_A, a1, a2, X], new lines from A start at index 3.
			var documentReferenceLine = DocumentModel.DocumentLines.FirstOrDefault(l => l.OriginDocumentId == document.Id && l.DocumentLineType == DocumentLineType.Information);
			var index = DocumentModel.DocumentLines.Count;

			if (documentReferenceLine == null)
			{
				DocumentModel.DocumentLines.Add(new DocumentLineModel
				{
					DocumentLineType = DocumentLineType.Information,
					Description = "Referente ao documento " + document.Barcode,
					OriginDocumentId = document.Id
				});
				index = DocumentModel.DocumentLines.Count;
			}
			else
			{
				var lastDocumentreferenceLine = DocumentModel.DocumentLines.LastOrDefault(l => l.OriginDocumentId == document.Id);
				if(lastDocumentreferenceLine != null)
				{
					index = DocumentModel.DocumentLines.IndexOf(lastDocumentreferenceLine) + 1;
				}	
			}

			foreach (var documentLine in lines)
			{
				// Lines whose origin line is already present are skipped, so attaching the same
				// source twice adds nothing.
				if(DocumentModel.DocumentLines.FirstOrDefault(l => l.OriginDocumentLineId == documentLine.Id) == null)
				{
					// Turns the source line into a new line here. The source quantity becomes
					// OrderedQuantity, Quantity starts at 0, the origin Ids and line number are
					// recorded, and a null Id makes it save as a new record.
					documentLine.OrderedQuantity = documentLine.Quantity;
					documentLine.Quantity = 0;
					documentLine.OriginDocumentId = document.Id;
					documentLine.OriginDocumentLineNumber = documentLine.LineNumber;
					documentLine.LineNumber = 0;
					documentLine.OriginDocumentLineId = documentLine.Id;
					documentLine.Id = null;

					DocumentModel.DocumentLines.Insert(index, new DocumentLineModel(documentLine));
					index++;
				}
			}

			// Selects the last line of the whole list, which is not one of the inserted lines when
			// the block sits before other lines.
			SelectedLine = DocumentModel.DocumentLines.LastOrDefault();

			if (SourceDocuments.FirstOrDefault(d => d.Id == document.Id) == null)
			{
				SourceDocuments.Add(document);
			}

			await Task.CompletedTask;
		}

		protected bool CanAttachDocument() => DocumentModel.Supplier != null;

		[RelayCommand]
		public void LineDetails(DocumentLineModel? selectedLineModel)
		{
			if (selectedLineModel == null)
			{
				return;
			}

			// The dialog edits a clone, so the model's line stays untouched unless the user
			// confirms. HandlingUnits is passed as a copy the dialog can extend.
			var selectedLine = selectedLineModel.GetDocumentLine()!.GetClone();
			var availableHandlingUnits = HandlingUnits.ToList();

			var window = new DocumentLineDetailDialog(
				_rmDocumentType.OperationType, IsClosed, DocumentModel.Series, selectedLine, availableHandlingUnits
			);

			var result = window.ShowDialog();
			if (result == null || result == false || window.Result == null)
			{
				return;
			}

			// Looked up after the dialog closes. If the line is gone by then, the result is
			// discarded.
			var index = DocumentModel.DocumentLines.IndexOf(selectedLineModel);
			if (index < 0)
			{
				return;
			}

			// Units the dialog added to its copy are merged back. Contains uses the HandlingUnit
			// type's equality.
			foreach (var handlingUnit in availableHandlingUnits)
			{
				if (!HandlingUnits.Contains(handlingUnit))
				{
					HandlingUnits.Add(handlingUnit);
				}
			}

			var newLine = new DocumentLineModel(window.Result);
			// The line quantity becomes the sum of its allocations: 10 and 5.5 give 15.5. The new
			// model replaces the old one at the same index.
			newLine.Quantity = newLine.DocumentLineAllocations.Sum(dla => dla.Quantity);

			DocumentModel.DocumentLines.RemoveAt(index);
			DocumentModel.DocumentLines.Insert(index, newLine);
		}

		[RelayCommand]
		public async Task AddLine()
		{
			var line = new DocumentLineModel();
			// The new line is empty. Save later drops it unless its type is Information or Normal
			// or it has a product.
			DocumentModel.DocumentLines.Add(line);
			SelectedLine = line;
			
			await Task.CompletedTask;
		}

		[RelayCommand]
		public void PackLines()
		{
			// Collects, across all lines, every allocation with no destination handling unit. With
			// none, an error is shown and nothing is created.
			var notPalletizedLines = DocumentModel.DocumentLines
				.SelectMany(dl => dl.DocumentLineAllocations)
				.Where(dla => dla.DestinationHandlingUnit == null)
				.ToList();

			if(notPalletizedLines.Count() == 0)
			{
				_messageDialogManager.Show("Não existem items para paletizar", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
				return;
			}

			// Only unsaved units (null Id) count. With unsaved pallets 1 and 2, counter is 3 and
			// the label "PAL0003". With none, the Max of an empty sequence is null, so it becomes
			// 0 and then 1.
			var counter = HandlingUnits
				.Where(hu => hu.Id == null)
				.Select(hu => (int?)hu.Counter)
				.Max() ?? 0;
			counter++;

			var pallet = new HandlingUnit
			{
				HandlingUnitTypeId = _palletHandlingUnitType.Id,
				Counter = counter,
				LabelCode = "PAL" + counter.ToString("D4")
			};

			// One pallet receives every unpalletized allocation, from all lines at once.
			HandlingUnits.Add(pallet);

			foreach (var line in notPalletizedLines)
			{
				line.DestinationHandlingUnit = pallet;
			}
		}
		private bool CanPackLines()
		{
			// True when any allocation lacks a destination unit, the same test PackLines uses
			// before creating a pallet.
			if (!DocumentModel.DocumentLines.SelectMany(dl => dl.DocumentLineAllocations).Any(dla => dla.DestinationHandlingUnit == null))
			{
				return false;
			}

			return true;
		}

		[RelayCommand(CanExecute = nameof(CanRemoveLine))]
		public void RemoveLine()
		{
			if (SelectedLine is null)
			{
				return;
			}

			// Index, type and origin are read before removal because SelectedLine is reassigned or
			// left pointing at a removed line afterwards.
			var index = DocumentModel.DocumentLines.IndexOf(SelectedLine);
			var documentLineType = SelectedLine.DocumentLineType;
			var originDocumentId = SelectedLine.OriginDocumentId;

			DocumentModel.DocumentLines.Remove(SelectedLine);

			// An empty list leaves SelectedLine on the removed line and skips the source-document
			// cleanup.
			if (DocumentModel.DocumentLines.Count == 0)
			{
				return;
			}

			if (originDocumentId != null)
			{
				// Removing a heading removes the whole block from that document and forgets the
				// source document. Removing the last content line under a remaining heading does
				// the same for the heading.
				if (documentLineType == DocumentLineType.Information)
				{
					foreach (var line in DocumentModel.DocumentLines.Where(l => l.OriginDocumentId == originDocumentId).ToList())
					{
						DocumentModel.DocumentLines.Remove(line);
					}

					var sourceDocument = SourceDocuments.FirstOrDefault(d => d.Id == originDocumentId);
					if (sourceDocument != null)
					{
						SourceDocuments.Remove(sourceDocument);
					}
				}
				else if (DocumentModel.DocumentLines.FirstOrDefault(l => l.OriginDocumentId == originDocumentId && l.DocumentLineType == DocumentLineType.Information) != null
					&& DocumentModel.DocumentLines.Any(l => l.OriginDocumentId == originDocumentId && l.DocumentLineType != DocumentLineType.Information) == false)
				{
					foreach (var line in DocumentModel.DocumentLines.Where(l => l.OriginDocumentId == originDocumentId).ToList())
					{
						DocumentModel.DocumentLines.Remove(line);
					}

					var sourceDocument = SourceDocuments.FirstOrDefault(d => d.Id == originDocumentId);
					if (sourceDocument != null)
					{
						SourceDocuments.Remove(sourceDocument);
					}
				}
			}

			if (DocumentModel.DocumentLines.Count == 0)
			{
				return;
			}

			// Keeps the selection near the removed row, clamped to the end. With 5 lines, removing
			// index 4 leaves 4 and selects index 3. The index was taken before any block removal.
			var newIndex = Math.Min(index, DocumentModel.DocumentLines.Count - 1);
			SelectedLine = DocumentModel.DocumentLines[newIndex];
		}

		private bool CanRemoveLine()
		{
			return SelectedLine is not null;
		}

		[RelayCommand]
		public async Task GridDoubleClick(DocumentLine? selectedLine)
		{
			await Task.CompletedTask;
		}

		[RelayCommand]
		public void Cancel()
		{
			// Also sets the closed flag captured in the constructor, so product updates no longer
			// refresh this view model.
			RequestClose?.Invoke();
		}

		///////////////////////////////////
		////////    VALIDATIONS    ////////
		///////////////////////////////////

		protected bool Validate(Document document)
		{
			// Shows the validator's Reason and returns false on failure. Nothing is saved then.
			var validationResult = _documentValidator.Validate(document);
			if (!validationResult.IsValid)
			{
				_messageDialogManager.Show(validationResult.Reason, "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
				return false;
			}

			return true;
		}

		//////////////////////////////////
		////////    PRIMARY    ///////////
		//////////////////////////////////

		[RelayCommand(CanExecute = nameof(CanSave))]
		public async Task<bool> Save()
		{
			// CanSave returns true, so this guard never stops a save.
			if (!CanSave())
			{
				return false;
			}

			// DestinationLocation
			foreach (var documentLine in DocumentModel.DocumentLines)
			{
				// Every allocation takes the header's DestinationLocation, overwriting whatever
				// each allocation held, before the model is turned into entities.
				foreach (var documentLineAllocation in documentLine.DocumentLineAllocations)
				{
					documentLineAllocation.DestinationLocation = DocumentModel.DestinationLocation;
				}
			}

			var document = DocumentModel.GetDocument()!;
			// Keeps Information and Normal lines and any line with a product. Lines of other types
			// without a product are dropped from what is saved, though they stay in the model.
			document.DocumentLines = document.DocumentLines!
				.Where(dl => dl.DocumentLineType == DocumentLineType.Information || dl.DocumentLineType == DocumentLineType.Normal || dl.Product != null)
				.ToList();

			if (!Validate(document))
			{
				return false;
			}

			// For finished, a line is unsatisfied when OrderedQuantity exceeds the sum of its
			// allocations. Ordered 10 with allocations 4 and 5 gives 9, which triggers the
			// confirmation. Missing allocations count as 0.
			if (document.DocumentStatus.Code == "finished")
			{
				var unsatisfiedDocumentLines = document.DocumentLines.Any(dl => dl.OrderedQuantity > (dl.DocumentLineAllocations ?? new List<DocumentLineAllocation>()).Sum(dla => dla.Quantity));
				if (unsatisfiedDocumentLines)
				{
					var result = _messageDialogManager.Show(
						"Existem linha não satisfeitas\n Tem a certeza que quer fechar o documento?",
						"Confirmação", MessageDialogButton.YesNo, MessageDialogIcon.Question);
					// Only an explicit Yes continues with the save. Any other dialog result aborts.
					if (result != MessageDialogResult.Yes)
					{
						return false;
					}
				}
			}

			// Chosen before saving, because the saved document always comes back with an Id.
			string message = document.Id == null ? "Registo Criado!" : "Registo Atualizado!";

			try
			{
				document = await _documentService.SaveDocumentAsync(document);

				// Reloading by Id replaces the model with the stored values and reattaches the
				// change handler.
				await LoadDocumentAsync(document.Id!.Value);

				_messageDialogManager.Show(message, "Successo", MessageDialogButton.OK, MessageDialogIcon.Information);
				return true;
			}
			catch (Exception ex)
			{
				// Joins the messages of the exception and all its inner exceptions, one per line.
				StringBuilder stringBuilder = new StringBuilder();
				while (ex is not null)
				{
					stringBuilder.AppendLine(ex.Message);
					ex = ex.InnerException;
				}

				_messageDialogManager.Show("Erro: " + stringBuilder, "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
				return false;
			}
		}
		protected bool CanSave()
		{
			return true;
		}

		[RelayCommand]
		public async Task SaveAndQualityControl()
		{
			await Task.CompletedTask;
		}

		[RelayCommand]
		public async Task SaveAndFinish()
		{
			// First throws when no selectable status has code "finished". If Save returns false,
			// the previous status is put back. Save catches its own service errors.
			var documentStatus = DocumentStatuses.First(ds => ds.Code == "finished");
			var oldStatus = DocumentModel.DocumentStatus;
			DocumentModel.DocumentStatus = documentStatus;
			if(!await Save())
			{
				DocumentModel.DocumentStatus = oldStatus;
			}
		}

		//////////////////////////////////
		////////    SECONDARY    /////////
		//////////////////////////////////

		[RelayCommand]
		private void New()
		{
			// Replaces the model with a fresh one. SourceDocuments and HandlingUnits are left as
			// they are.
			PrepareNewDocument();
		}

		[RelayCommand(CanExecute = nameof(CanDuplicate))]
		private void Duplicate()
		{
			// Only reachable for a stored document, since CanDuplicate requires an Id.
			DuplicateDocument();
		}

		[RelayCommand(CanExecute = nameof(CanDelete))]
		private async Task Delete()
		{
			if (DocumentModel.Id == null)
			{
				return;
			}

			// Delete cancels the document through its status, not by removing it. Only an explicit
			// Yes proceeds; No and Cancel both return.
			var result = _messageDialogManager.Show("Tem a certeza que quer cancelar este documento?", "Confirmação", MessageDialogButton.YesNoCancel, MessageDialogIcon.Question);
			if (result != MessageDialogResult.Yes)
			{
				return;
			}

			try
			{
				await _documentService.SetDocumentStatusAsync(DocumentModel.Id.Value, "canceled");

				// Reloading shows the canceled status, and replacing the model re-evaluates
				// CanDelete, which then returns false.
				await LoadDocumentAsync(DocumentModel.Id.Value);
			}
			catch (Exception e)
			{
				_messageDialogManager.Show("Erro ao cancelar documento: " + e.Message, "Cancelar Documento", MessageDialogButton.OK, MessageDialogIcon.Error);
				return;
			}
		}

		protected bool CanDelete()
		{
			// A new document or one already canceled cannot be canceled again.
			if (DocumentModel.Id == null)
			{
				return false;
			}

			if (DocumentModel.DocumentStatus?.Code == "canceled")
			{
				return false;
			}

			return true;
		}

		//////////////////////////////////
		//////////    SYSTEM    //////////
		//////////////////////////////////

		[RelayCommand]
		private async Task First()
		{
			// Navigation stays within the RM type and the current series. Loading replaces
			// DocumentModel directly, so edits not saved are dropped.
			if (_rmDocumentType == null || DocumentModel.Series == null)
			{
				return;
			}

			var document = await _documentService.GetFirstAsync(_rmDocumentType!.Id!.Value, DocumentModel.Series.Id!.Value);
			if (document == null || document.Id == DocumentModel.Id)
			{
				return;
			}

			await LoadDocumentAsync(document.Id!.Value);
		}

		[RelayCommand]
		private async Task Next()
		{
			// Next and Previous need a stored document to move from. First and Last do not.
			if (DocumentModel.Id == null)
			{
				return;
			}

			if (_rmDocumentType == null || DocumentModel.Series == null)
			{
				return;
			}

			// Nothing happens when the service returns no document or the one already shown, for
			// example at the end of the series.
			var document = await _documentService.GetNextAsync(_rmDocumentType!.Id!.Value, DocumentModel!.Series.Id!.Value, DocumentModel.Id.Value);
			if (document == null || document.Id == DocumentModel.Id)
			{
				return;
			}

			await LoadDocumentAsync(document.Id!.Value);
		}

		[RelayCommand]
		private async Task Previous()
		{
			if (DocumentModel.Id == null)
			{
				return;
			}

			if (_rmDocumentType == null || DocumentModel.Series == null)
			{
				return;
			}

			// Mirrors Next, stepping backwards within the same type and series.
			var document = await _documentService.GetPreviousAsync(_rmDocumentType!.Id!.Value, DocumentModel!.Series.Id!.Value, DocumentModel.Id.Value);
			if (document == null || document.Id == DocumentModel.Id)
			{
				return;
			}

			await LoadDocumentAsync(document.Id!.Value);
		}

		[RelayCommand]
		private async Task Last()
		{
			if (_rmDocumentType == null || DocumentModel.Series == null)
			{
				return;
			}

			// Mirrors First, taking the last document of the type and series.
			var document = await _documentService.GetLastAsync(_rmDocumentType!.Id!.Value, DocumentModel.Series.Id!.Value);
			if (document == null || document.Id == DocumentModel.Id)
			{
				return;
			}

			await LoadDocumentAsync(document.Id!.Value);
		}

		[RelayCommand]
		private async Task Return()
		{
			if (_rmDocumentType == null || DocumentModel.Series == null)
			{
				return;
			}

			// Only closed documents, those whose status maps as final, can open the return dialog.
			if (!IsClosed)
			{
				return;
			}

			// The dialog gets an entity snapshot of the current model and is owned by Window. Its
			// result is not read here.
			var window = new DocumentRMReturnDialog(DocumentModel.GetDocument()!)
			{
				Owner = Window
			};
			window.ShowDialog();
			await Task.CompletedTask;
		}
	}
}

/*
 * Wraps a DocumentLine entity in an observable view model so UI bindings edit that entity
 * directly. Each property reads from the wrapped entity and writes through SetProperty, which
 * updates the entity and raises change notifications. Allocations are mirrored: the constructor
 * builds one allocation model per entity allocation, then listens to the observable collection so
 * later adds, removes and resets are copied into the entity's list. Setting Product or UOM
 * cascades into the related ids, names and packaging, and GetDocumentLine hands back the same
 * entity instance being edited.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;
using Shared.Data.Enums;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace Shared.Client.Models;

public partial class DocumentLineModel : ObservableValidator
{
	[ObservableProperty]
	private bool isSelected;


	/// <summary>
	/// Chains to the main constructor with a fresh empty entity, so the field initializer below is
	/// always replaced.
	/// </summary>
	public DocumentLineModel() : this(new DocumentLine()) { }
	private DocumentLine _documentLine = new DocumentLine();
	public ObservableCollection<DocumentLineAllocationModel> DocumentLineAllocations { get; } = [];
	public DocumentLineModel(DocumentLine documentLine)
	{
		_documentLine = documentLine;
		DocumentLineAllocations.Clear();
		// A null entity list yields no models, and the entity list stays null until the first
		// collection change creates it.
		foreach (var item in _documentLine.DocumentLineAllocations ?? [])
		{
			DocumentLineAllocations.Add(new DocumentLineAllocationModel(item));
		}
		// Subscribing only after the initial fill keeps those Adds from being copied back into the
		// entity list, which would duplicate every allocation.
		DocumentLineAllocations.CollectionChanged += DocumentLineAllocations_CollectionChanged;
	}
	public DocumentLine GetDocumentLine() => _documentLine;

	private void DocumentLineAllocations_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
	{
		if (_documentLine.DocumentLineAllocations == null)
		{
			_documentLine.DocumentLineAllocations = [];
		}
		// Clear raises Reset with no OldItems, so the entity list has to be emptied here rather
		// than item by item.
		if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
		{
			_documentLine.DocumentLineAllocations.Clear();
		}
		// A Replace carries both NewItems and OldItems, so the new allocation is added before the
		// old one is removed.
		if (e.NewItems != null)
		{
			foreach (DocumentLineAllocationModel item in e.NewItems)
			{
				_documentLine.DocumentLineAllocations.Add(item.GetDocumentLineAllocation());
			}
		}
		if (e.OldItems != null)
		{
			foreach (var item in e.OldItems)
			{
				var allocation = ((DocumentLineAllocationModel)item).GetDocumentLineAllocation();
				// Removal matches the entity instance held by each old model.
				_documentLine.DocumentLineAllocations.Remove(allocation);
			}
		}
	}
	public Guid? Id => _documentLine.Id;
	public Guid? DocumentId { get => _documentLine.DocumentId; set => SetProperty(_documentLine.DocumentId, value, _documentLine, (u, n) => u.DocumentId = n); }
	public DocumentLineType DocumentLineType { get => _documentLine.DocumentLineType; set => SetProperty(_documentLine.DocumentLineType, value, _documentLine, (u, n) => u.DocumentLineType = n); }
	public int LineNumber { get => _documentLine.LineNumber; set => SetProperty(_documentLine.LineNumber, value, _documentLine, (u, n) => u.LineNumber = n); }
	public Guid? OriginDocumentId { get => _documentLine.OriginDocumentId; set => SetProperty(_documentLine.OriginDocumentId, value, _documentLine, (u, n) => u.OriginDocumentId = n); }
	public int OriginDocumentLineNumber { get => _documentLine.OriginDocumentLineNumber; set => SetProperty(_documentLine.OriginDocumentLineNumber, value, _documentLine, (u, n) => u.OriginDocumentLineNumber = n); }
	public Guid? OriginDocumentLineId { get => _documentLine.OriginDocumentLineId; set => SetProperty(_documentLine.OriginDocumentLineId, value, _documentLine, (u, n) => u.OriginDocumentLineId = n); }
	public Guid? ProductId { get => _documentLine.ProductId; set => SetProperty(_documentLine.ProductId, value, _documentLine, (u, n) => u.ProductId = n); }
	public Guid? ProductPackagingId { get => _documentLine.ProductPackagingId; set => SetProperty(_documentLine.ProductPackagingId, value, _documentLine, (u, n) => u.ProductPackagingId = n); }
	/// <summary>
	/// EggInput lines always display "Ovos" whatever is stored, while the setter still writes the
	/// stored Description.
	/// </summary>
	public string? Description { get => this.DocumentLineType == DocumentLineType.EggInput ? "Ovos" : _documentLine.Description; set => SetProperty(_documentLine.Description, value, _documentLine, (u, n) => u.Description = n); }
	public string? ProductReference { get => _documentLine.ProductReference; set => SetProperty(_documentLine.ProductReference, value, _documentLine, (u, n) => u.ProductReference = n); }
	public double OrderedQuantity { get => _documentLine.OrderedQuantity; set => SetProperty(_documentLine.OrderedQuantity, value, _documentLine, (u, n) => u.OrderedQuantity = n); }
	public double Quantity { get => _documentLine.Quantity; set => SetProperty(_documentLine.Quantity, value, _documentLine, (u, n) => u.Quantity = n); }
	public Guid? UOMId { get => _documentLine.UOMId; set => SetProperty(_documentLine.UOMId, value, _documentLine, (u, n) => u.UOMId = n); }
	public string? UOMName { get => _documentLine.UOMName; set => SetProperty(_documentLine.UOMName, value, _documentLine, (u, n) => u.UOMName = n); }
	public string? UOMAbbreviation { get => _documentLine.UOMAbbreviation; set => SetProperty(_documentLine.UOMAbbreviation, value, _documentLine, (u, n) => u.UOMAbbreviation = n); }
	public string? SSCC { get => _documentLine.SSCC; set => SetProperty(_documentLine.SSCC, value, _documentLine, (u, n) => u.SSCC = n); }
	public string? GTIN { get => _documentLine.GTIN; set => SetProperty(_documentLine.GTIN, value, _documentLine, (u, n) => u.GTIN = n); }

	public Document? Document { get => _documentLine.Document; set => SetProperty(_documentLine.Document, value, _documentLine, (u, n) => u.Document = n); }
	public DocumentLine? OriginDocumentLine { get => _documentLine.OriginDocumentLine; set => SetProperty(_documentLine.OriginDocumentLine, value, _documentLine, (u, n) => u.OriginDocumentLine = n); }
	public Product? Product
	{
		get => _documentLine.Product;
		set
		{
			SetProperty(_documentLine.Product, value, _documentLine, (u, n) => u.Product = n);
			// Each assignment goes through its own property setter, so the UOM setter also fills
			// UOMId, UOMName and UOMAbbreviation; UOMId is then set again from the product itself
			// and wins if it differs from the unit's Id.
			ProductId = value?.Id;
			Description = value?.Name ?? "";
			ProductReference = value?.Reference ?? "";
			UOM = value?.UOM;
			UOMId = value?.UOMId;
			if (value?.ProductPackagings == null || value.ProductPackagings.Count == 0)
			{
				ProductPackaging = null;
			}
			else
			{
				// Keeps the current packaging when the new product has one with the same Id,
				// taking the new product's instance; otherwise the first. With current packaging
				// X, packagings [A, X] give X and [A, B] give A.
				ProductPackaging = ProductPackaging != null
					? value.ProductPackagings.FirstOrDefault(p => p.Id == ProductPackaging?.Id) ?? value.ProductPackagings.FirstOrDefault()
					: value.ProductPackagings.FirstOrDefault();
			}
			// HasPackagings is computed, so it raises no notification of its own and is announced
			// here after a product change.
			OnPropertyChanged(nameof(HasPackagings));
		}

	}
	public ProductPackaging? ProductPackaging
	{
		get => _documentLine.ProductPackaging;
		set
		{
			SetProperty(_documentLine.ProductPackaging, value, _documentLine, (u, n) => u.ProductPackaging = n);
			// The id follows the object, so a null packaging also clears ProductPackagingId.
			SetProperty(_documentLine.ProductPackagingId, value?.Id, _documentLine, (u, n) => u.ProductPackagingId = n);
		}
	}
	public UOM? UOM
	{
		get => _documentLine.UOM;
		set
		{
			SetProperty(_documentLine.UOM, value, _documentLine, (u, n) => u.UOM = n);
			// The unit name and abbreviation fall back to "" while the Id falls back to null.
			UOMId = value?.Id;
			UOMName = value?.Name ?? "";
			UOMAbbreviation = value?.Abbreviation ?? "";
		}
	}

	/// <summary>
	/// A null product or packaging list makes the comparison false rather than throwing.
	/// </summary>
	public bool HasPackagings => Product?.ProductPackagings?.Count > 0;
	public bool IsEggInputComponent => DocumentLineType == DocumentLineType.EggInput;

	/// <summary>
	/// Regenerates lot codes for all allocations that have a lot.
	/// </summary>
	public void RegenerateLotCodes()
	{
		// Without a product nothing is regenerated, and allocations without a lot are skipped.
		if (Product == null) return;

		foreach (var alloc in DocumentLineAllocations)
		{
			if (alloc.Lot != null)
			{
				alloc.RegenerateLotCode();
			}
		}
	}
}

/*
 * Backs a paged, searchable supplier grid. LoadDataAsync asks the supplier service for one page,
 * with Country included, using CurrentPage, PageSize and SearchQuery. On the UI thread it then
 * refills Items and takes on the page numbers the result reports. The navigation commands only
 * change CurrentPage and reload. Add and Edit open a modal detail window, and Delete asks for
 * confirmation, deletes and reloads. Supplier change events raised through the event store also
 * cause a reload.
 */
using Backoffice.UI.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.ImportExport.Services;
using Shared.Interfaces;
using Shared.Wpf.Common;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;

namespace Backoffice.UI.ViewModels
{
	public partial class SupplierIndexVM : BaseEntityIndexVM<Supplier>, IEntityIndexVM<Supplier>
	{
		private readonly ISupplierService _supplierService;
		private readonly IEntityEventStore _entityEventStore;
		private readonly IMessageDialogManager _messageDialogManager;
		private readonly IUIThreadHelper _uiThreadHelper;

		/// <summary>
		/// Changing the selection re-evaluates CanEdit and CanDelete, so Edit and Delete are
		/// enabled only while a supplier is selected.
		/// </summary>
		[ObservableProperty]
		[NotifyCanExecuteChangedFor(nameof(EditCommand))]
		[NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
		private Supplier selectedItem;

		[ObservableProperty]
		private int currentPage = 1;

		[ObservableProperty]
		private int totalPages = 1;

		[ObservableProperty]
		private int pageSize = 1000;

		[ObservableProperty]
		private string searchQuery = string.Empty;

		/// <summary>
		/// The instance never changes; each load clears and refills it so bindings to it stay
		/// attached.
		/// </summary>
		public ObservableCollection<Supplier> Items { get; } = new();
		/// <summary>
		/// Each Binding is a property path on Supplier; "Country.Name" only shows data because
		/// LoadDataAsync asks for Country to be included.
		/// </summary>
		public ObservableCollection<DataGridColumnModel> ColumnDefinitions { get; }

		public SupplierIndexVM(
			IEntityEventStore entityEventStore,
			ExportService exportService,
			ImportService importService,
			ISupplierService supplierService,
			IMessageDialogManager messageDialogManager,
			IUIThreadHelper uiThreadHelper)
			: base(entityEventStore, exportService, importService, messageDialogManager)
		{
			_supplierService = supplierService;
			_entityEventStore = entityEventStore;
			_messageDialogManager = messageDialogManager;
			_uiThreadHelper = uiThreadHelper;

			ColumnDefinitions = new()
			{
				new TextDataGridColumnModel()
				{
					Header = "Código",
					Width = "75",
					Binding = "Code",
				},
				new TextDataGridColumnModel()
				{
					Header = "NIF",
					Width = "100",
					Binding = "VatNumber",
				},
				new TextDataGridColumnModel()
				{
					Header = "Nome",
					Width = "*",
					Binding = "Name",
				},
				new TextDataGridColumnModel()
				{
					Header = "Telefone",
					Width = "100",
					Binding = "Phone",
				},
				new TextDataGridColumnModel()
				{
					Header = "Email",
					Width = "175",
					Binding = "Email",
				},
				new TextDataGridColumnModel()
				{
					Header = "País",
					Width = "100",
					Binding = "Country.Name",
				},
				new BoolSymbolDataGridColumnModel()
				{
					Header = "Ativo",
					Width = "50",
					Binding = "Active",
				}
			};

			// Any supplier change reloads the current page with the current search. The returned
			// task is discarded, so load errors are not observed here. The handler holds the view
			// model only weakly, so a closed one can be freed.
			var weakSelf = new WeakReference<SupplierIndexVM>(this);
			_entityEventStore.RegisterHandler<EntitiesChangedEvent<Supplier>>(evt =>
			{
				if (weakSelf.TryGetTarget(out var self))
				{
					self.LoadDataAsync();
				}
			});
			LoadDataAsync();
		}

		private async Task LoadDataAsync()
		{
			await _uiThreadHelper.RunOnUIThreadAsync(async () =>
			{
				// The request uses the current values of the three paging and search properties at
				// the moment it runs, so commands must set them before calling this.
				var result = await _supplierService.GetPaginatedAsync(CurrentPage, PageSize, SearchQuery, includes:
				[
					nameof(Supplier.Country)
				]);

				Items.Clear();
				// CurrentPage is overwritten with the page the result reports, so a requested 0 or
				// -1 ends up as whatever number the service returns.
				CurrentPage = result.CurrentPage;
				TotalPages = result.TotalPages;

				foreach (var item in result.Items)
					Items.Add(item);
			});
		}

		#region commands

		[RelayCommand(CanExecute = nameof(CanAdd))]
		public async Task Add()
		{
			var detailWindow = new SupplierDetailWindow();
			detailWindow.ShowDialog();
			// Only keeps the async signature; ShowDialog already blocks until the window closes,
			// and no reload follows here.
			await Task.CompletedTask;
		}
		protected bool CanAdd() => true;

		[RelayCommand(CanExecute = nameof(CanEdit))]
		public async Task Edit()
		{
			if (SelectedItem == null)
				return;

			var detailWindow = new SupplierDetailWindow(SelectedItem.Id);
			detailWindow.ShowDialog();
			await Task.CompletedTask;
		}
		protected bool CanEdit() => SelectedItem != null;

		[RelayCommand(CanExecute = nameof(CanDelete))]
		public async Task Delete()
		{
			if (SelectedItem == null)
				return;

			var result = _messageDialogManager.Show("Tem a certeza que quer apagar este fornecedor?",
				"Confirmação", MessageDialogButton.YesNo, MessageDialogIcon.Question);
			if (result != MessageDialogResult.Yes)
				return;

			try
			{
				// If deletion throws, the error text is shown and the method returns without
				// reloading, leaving the grid unchanged.
				await _supplierService.DeleteAsync(SelectedItem);
			}
			catch (Exception ex)
			{
				_messageDialogManager.Show("Não foi possível apagar o fornecedor: " + ex.Message, "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
				return;
			}
			await LoadDataAsync();
		}
		protected bool CanDelete() => SelectedItem != null;

		[RelayCommand]
		public async Task GoFirst()
		{
			CurrentPage = 1;
			await LoadDataAsync();
		}

		[RelayCommand]
		public async Task GoLast()
		{
			// -1 is handed to the service unchanged, and the page finally shown is the one the
			// result reports.
			CurrentPage = -1;
			await LoadDataAsync();
		}


		[RelayCommand]
		public async Task GoPrevious()
		{
			// There is no lower bound here: from page 1 this requests page 0, and the result
			// decides the page actually shown.
			CurrentPage--;
			await LoadDataAsync();
		}

		[RelayCommand]
		public async Task GoNext()
		{
			// There is no upper bound here either; going past TotalPages is left to the service
			// and the reported result.
			CurrentPage++;
			await LoadDataAsync();
		}

		[RelayCommand]
		public async Task GoPage(object page)
		{
			// The parameter must be a boxed int; a string or any other type throws
			// InvalidCastException at this cast.
			CurrentPage = (int)page;
			await LoadDataAsync();
		}

		[RelayCommand]
		public async Task Refresh()
		{
			await LoadDataAsync();
		}

		[RelayCommand]
		public async Task GridDoubleClick(Supplier selectedSupplier)
		{
			await Edit();
		}

		[RelayCommand]
		public async Task Search()
		{
			await LoadDataAsync();
		}

		#endregion // commands
	}
}

/*
 * Holds the rows of a lot traceability view. RefreshLots fills Items; it runs once from the
 * constructor and again whenever SelectedProduct or LotCode changes. Each call appends one fixed
 * row and does not clear Items first, so every change adds another row.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Interfaces;
using System.Collections.ObjectModel;
using Shared.Data.Entities;
using Microsoft.Extensions.Logging;
using System.Data.SqlTypes;

namespace Backoffice.UI.ViewModels
{
    public partial class TraceabilityVM : ObservableObject
    {
        private readonly ILotService _lotService;

        [ObservableProperty]
        private Product selectedProduct;

        public ObservableCollection<TraceabilityLot> Items { get; } = [];

        [ObservableProperty] string lotCode = string.Empty;

        public TraceabilityVM(
            ILotService lotService
            )
        {
            _lotService = lotService;

            // The returned task is not awaited, so the constructor finishes before the first load
            // completes.
            InitializeAsync();
        }

        async Task InitializeAsync()
        {
            await RefreshLots();
        }

        async Task RefreshLots()
        {
            Items.Add(new TraceabilityLot()
            {
                DocumentCode = "OP.CEN000001",
                ProductName = "Product Name",
                Date = DateTime.Now,
                LotCode = "Lot Code",
                OriginLocationName = "Produção",
                DestinationLocationName = "C1 - Armazem Produto Acabado"
            });
        }



        [RelayCommand]
        async Task Close()
        {

        }

        /// <summary>
        /// The ObservableProperty generator calls this partial hook after SelectedProduct changes.
        /// Because it is async void, its exceptions are not returned to the setter.
        /// </summary>
        async partial void OnSelectedProductChanged(Product? oldValue, Product? newValue)
        {
            await RefreshLots();
        }

        async partial void OnLotCodeChanged(string? oldValue, string newValue)
        {
            await RefreshLots();
        }
    }

    /// <summary>
    /// Its required members mean every object initializer must set all six strings and the date.
    /// Children holds nested lots and starts empty.
    /// </summary>
    public class TraceabilityLot
    {
        public required string DocumentCode { get; set; }
        public required string ProductName { get; set; }
        public required DateTime Date { get; set; }
        public required string LotCode { get; set; }
        public required string OriginLocationName { get; set; }
        public required string DestinationLocationName { get; set; }

        public List<TraceabilityLot> Children { get; set; } = [];
        public TraceabilityLot() { }
    }
}

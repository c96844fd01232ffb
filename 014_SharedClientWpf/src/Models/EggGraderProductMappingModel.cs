/*
 * Pairs a fixed product with a selectable product template; the generated ProductTemplate property
 * raises change notifications for bound views.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Telvorix.Models;
using Shared.Data.Entities;
using Product = Shared.Data.Entities.Product;

namespace Shared.Client.Wpf.Models
{
    public partial class EggGraderProductMappingModel : ObservableObject
    {
        public required Product Product { get; init; }

        [ObservableProperty]
        private ProductTemplate productTemplate;
    }
}

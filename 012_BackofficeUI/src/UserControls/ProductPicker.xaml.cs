/*
 * Lets a user pick a product through a modal search dialog, exposing the choice, the search filter
 * and the includes as dependency properties that bind two-way by default. The icon command and an
 * Enter or Tab key in the edit box both open the same dialog, passing the current ProductFilter
 * and Includes. Only a confirmed, non-null result is written to SelectedProduct, and the clear
 * command sets it back to null.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Backoffice.UI.Views;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Data.Entities;
using Shared.Data.Filters;

namespace Backoffice.UI.UserControls
{
    [ObservableObject]
    public partial class ProductPicker
    {
        public Product? SelectedProduct
        {
            get => (Product?)GetValue(SelectedProductProperty);
            set => SetValue(SelectedProductProperty, value);
        }

        public ProductFilter? ProductFilter
        {
            get => (ProductFilter?)GetValue(ProductFilterProperty);
            set => SetValue(ProductFilterProperty, value);
        }

        public string[]? Includes
        {
            get => (string[]?)GetValue(IncludesProperty);
            set => SetValue(IncludesProperty, value);
        }

        /// <summary>
        /// Because of BindsTwoWayByDefault, a binding on this property pushes picks back to its
        /// source without an explicit Mode=TwoWay.
        /// </summary>
        public static readonly DependencyProperty SelectedProductProperty =
            DependencyProperty.Register(nameof(SelectedProduct), typeof(Product),
                typeof(ProductPicker), new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty ProductFilterProperty =
            DependencyProperty.Register(nameof(ProductFilter), typeof(ProductFilter),
                typeof(ProductPicker), new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty IncludesProperty =
            DependencyProperty.Register(nameof(Includes), typeof(string[]),
                typeof(ProductPicker), new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public ProductPicker()
        {
            InitializeComponent();
        }

        [RelayCommand]
        private async Task IconClick()
        {
            await ShowSelectionWindow();
        }

        private async Task ShowSelectionWindow()
        {
            var prodSearch = new ProductSearchWindow(ProductFilter, Includes);
            var showDialog = prodSearch.ShowDialog();
            // ShowDialog returns bool?, so both null and false count as a cancel and leave
            // SelectedProduct unchanged.
            if (showDialog == null || !showDialog.Value) return;
            if (prodSearch.Result == null) return;

            SelectedProduct = prodSearch.Result;

            await Task.CompletedTask;
        }

        [RelayCommand]
        private async Task ClearClick()
        {
            SelectedProduct = null;

            await Task.CompletedTask;
        }

        private async void IconEditBox_PreviewKeyDown(
            object sender,
            KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            // Only Enter or Tab start a search, and only while nothing is selected, so a user
            // tabbing past a filled picker moves on normally.
            if (e.Key != Key.Enter && e.Key != Key.Tab) return;
            if (SelectedProduct != null) return;
            await ShowSelectionWindow();
            // When the dialog yields no product, marking the key handled keeps focus on the
            // still-empty box instead of letting Tab or Enter move on.
            if (SelectedProduct == null)
                e.Handled = true;
        }
    }
}

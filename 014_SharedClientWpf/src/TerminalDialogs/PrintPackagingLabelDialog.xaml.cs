/*
 * Lets an operator pick a packaging-label report, a printer and a copy count, then hands that
 * choice back to the caller through Result without printing anything itself. Construction resolves
 * the services, binds the view to the dialog itself and starts loading report files and printer
 * names in parallel, each reload running on the UI thread. Once loading finishes, the first
 * printer and first report become the defaults. Confirm validates the three selections and closes
 * the dialog with a result, while Cancel or a load failure closes it with none.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Reporting.Interfaces;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Common.Models;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;
using Shared.Interfaces;
using Shared.Services;
using Shared.Wpf.Components;
using System.Collections.ObjectModel;

namespace Shared.Client.Wpf.TerminalDialogs
{
    [ObservableObject]
    public partial class PrintPackagingLabelDialog : TerminalDialog
    {
        private readonly IMessageDialogManager _messageDialogManager;
        private readonly Reporting.Interfaces.IPrintingService _printingService;
        private readonly Reporting.Interfaces.IReportFileService _reportFileService;
        private readonly IUIThreadHelper _uiThreadHelper;
        private readonly ProductionRunProductModel _productionRunProductModel;

        [ObservableProperty]
        protected ObservableCollection<ReportFile> reports = [];

        [ObservableProperty]
        protected ObservableCollection<string> printers = [];

        [ObservableProperty]
        protected ReportFile? selectedReport;

        [ObservableProperty]
        protected string? selectedPrinter;

        [ObservableProperty]
        protected int numCopies = 1;
        /// <summary>
        /// Stays null unless Confirm passes validation, so callers should check it after the dialog
        /// closes.
        /// </summary>
        public (string SelectedPrinterName, ReportFile SelectedReportFile, int SelectedCopies)? Result { get; private set; }

        public PrintPackagingLabelDialog(ProductionRunProductModel productionRunProductModel)
        {
            _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
            _printingService = ServiceLocator.GetRequiredService<Reporting.Interfaces.IPrintingService>();
            _reportFileService = ServiceLocator.GetRequiredService<Reporting.Interfaces.IReportFileService>();
            _uiThreadHelper = ServiceLocator.GetRequiredService<IUIThreadHelper>();
            this._productionRunProductModel = productionRunProductModel;
            InitializeComponent();
            // The view binds directly to the dialog's own observable properties and the commands
            // generated for Cancel and Confirm.
            DataContext = this;

            // The constructor does not wait for this task, so the lists fill in after the dialog
            // has been created.
            InitializeAsync();
        }

        private async Task InitializeAsync()
        {
            try
            {
                // On the first load nothing is selected yet, so the refresh leaves the selection
                // null and the defaults below fill it.
                await RefreshData();
                SelectedPrinter = Printers.FirstOrDefault();
                SelectedReport = Reports.FirstOrDefault();
            }
            catch (Exception ex)
            {
                _messageDialogManager.Show(ex.Message, "", MessageDialogButton.OK, MessageDialogIcon.None);
                // Closing with false here leaves Result null, the same as a cancel.
                DialogResult = false;
            }
        }

        protected async Task RefreshData()
        {
            // Both loads run at once, and if either fails the combined task fails, which ends in
            // InitializeAsync's catch.
            await Task.WhenAll(
                RefreshReports(),
                RefreshPrinters());
        }

        protected async Task RefreshReports()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var dtos = await _reportFileService.GetByTypeIdAsync("packagingLabels", false);
                var selectedReportId = SelectedReport?.Id;
                Reports.Clear();
                foreach (var dto in dtos)
                {
                    Reports.Add(dto);
                }

                // Keeps the user's report across a reload by matching on Id: if report 5 was
                // selected and is still returned, it is reselected, otherwise the selection
                // becomes null.
                SelectedReport = selectedReportId != null ?
                    Reports.FirstOrDefault(r => r.Id == selectedReportId) :
                    null;
            });
        }

        protected async Task RefreshPrinters()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(() =>
            {
                var dtos = _printingService.GetPrinters();
                var selectedReportId = SelectedReport?.Id;
                Printers.Clear();
                foreach (var dto in dtos)
                {
                    Printers.Add(dto);
                }

                SelectedReport = selectedReportId != null ?
                    Reports.FirstOrDefault(r => r.Id == selectedReportId) :
                    null;
            });
        }

        /// <summary>
        /// Checks printer, then report, then copies and shows only the first failure, so a zero
        /// copy count is reported only once both selections are set.
        /// </summary>
        private bool Validate()
        {
            if (SelectedPrinter == null)
            {
                _messageDialogManager.Show("Impressora inválida ou vazia", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            if (SelectedReport == null)
            {
                _messageDialogManager.Show("Relatório inválido ou vazio", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            if (NumCopies < 1)
            {
                _messageDialogManager.Show("Nº Cópias inválido ou vazio", "Erro Validação", MessageDialogButton.OK, MessageDialogIcon.Error);
                return false;
            }

            return true;
        }

        [RelayCommand]
        private void Cancel()
        {
            DialogResult = false;
        }

        [RelayCommand]
        private void Confirm()
        {
            if (!Validate()) return;

            // Result must be set before DialogResult, because setting DialogResult closes the
            // dialog and the caller reads Result afterwards.
            Result = ValueTuple.Create(SelectedPrinter!, SelectedReport!, NumCopies);
            DialogResult = true;
        }
    }
}

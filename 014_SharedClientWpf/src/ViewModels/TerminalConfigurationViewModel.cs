/*
 * A WPF view model for editing one terminal's configuration. The constructor resolves its services
 * from the service locator and starts an initialization it does not await. That initialization
 * fills the combo-box lists (egg graders, component and finished-product locations, printers,
 * label and document report formats) concurrently, then loads the terminal with its template
 * screens and rebinds the terminal's selections to instances from those lists. Save checks that a
 * label printer is set, persists through the terminal service, reloads the saved result and, when
 * the API client reports a connection, sends the terminal to the hub. Errors from loading and
 * saving are shown in message dialogs and are not rethrown.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Shared.DI.Infrastructure;
using Reporting.Interfaces;
using System.Linq;
using Shared.Data.Filters;

namespace Shared.Client.Wpf.ViewModels
{

    public partial class TerminalConfigurationViewModel : ObservableObject
    {
        #region VARIAVEIS

        /// <summary>
        /// Services are resolved once in the constructor and used by the load, validate and save
        /// paths below.
        /// </summary>
        private readonly IApiClient _apiClient;
        private readonly IEggGraderService _eggGraderService;
        private readonly ILocationService _locationService;
        private readonly IMessageDialogManager _messageDialogManager;
        private readonly IPrintingService _printingService;
        private readonly IReportFileService _reportFileService;
        private readonly ITerminalService _terminalService;
        private readonly IUIThreadHelper _uiThreadHelper;

        [ObservableProperty]
        private ObservableCollection<EggGrader> eggGraders = new();

        [ObservableProperty]
        private ObservableCollection<Location> componentLocations = new();

        [ObservableProperty]
        private ObservableCollection<Location> finishedProductLocations = new();

        /// <summary>
        /// Because of NotifyPropertyChangedFor, the generated setter also raises a change for
        /// IsProductionTerminal, but only when TerminalModel itself is reassigned.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsProductionTerminal))]
        private Shared.Client.Models.TerminalModel terminalModel = new();

        /// <summary>
        /// Lista de Impressoras no Sistema 
        /// </summary>
        [ObservableProperty]
        public ObservableCollection<string> printers = new ObservableCollection<string>();

        /// <summary>
        /// Lista Formatos para Documentos
        /// </summary>
        [ObservableProperty]
        public ObservableCollection<ReportFile> documentReports = new();

        /// <summary>
        /// Lista Formatos Etiquetas
        /// </summary>
        [ObservableProperty]
        public ObservableCollection<ReportFile> labelReports = new();

        /// <summary>
        /// True only when the template has a screen whose Code is "production". A null template,
        /// screen list or screen anywhere along the chain gives false.
        /// </summary>
        public bool IsProductionTerminal => TerminalModel.TerminalTemplate?.TerminalTemplateScreens?.Any((TerminalTemplateScreen tts) => tts.TerminalScreen?.Code == "production") ?? false;

        public TerminalConfigurationViewModel(Guid terminalId)
        {
            _apiClient = ServiceLocator.GetRequiredService<IApiClient>();
            _eggGraderService = ServiceLocator.GetRequiredService<IEggGraderService>();
            _locationService = ServiceLocator.GetRequiredService<ILocationService>();
            _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
            _printingService = ServiceLocator.GetRequiredService<IPrintingService>();
            _reportFileService = ServiceLocator.GetRequiredService<IReportFileService>();
            _terminalService = ServiceLocator.GetRequiredService<ITerminalService>();
            _uiThreadHelper = ServiceLocator.GetRequiredService<IUIThreadHelper>();
            // Not awaited, so the constructor returns with empty lists and a blank model.
            // Exceptions are caught inside InitializeAsync and never reach the caller.
            InitializeAsync(terminalId);
        }

        private async Task InitializeAsync(Guid terminalId)
        {
            try
            {
                // The lists are filled before the terminal is loaded so that LoadTerminal can find
                // the matching items by id.
                await RefreshData();
                // These include paths load the template screens and their screen entities, which
                // IsProductionTerminal needs in order to read each screen code.
                string[] includes = ["TerminalTemplate", "TerminalTemplate.TerminalTemplateScreens", "TerminalTemplate.TerminalTemplateScreens.TerminalScreen"];
                Terminal? terminal = await _terminalService.FindByIdAsync(terminalId, includes);

                if (terminal == null)
                {
                    // Caught just below and shown to the user like any other load failure.
                    throw new Exception("Terminal não encontrado");
                }

                LoadTerminal(terminal);
            }
            catch (Exception ex)
            {
                // Nothing is rethrown, so after a failure the view keeps the blank model created
                // at field initialization.
                _messageDialogManager.Show(ex.Message, "Erro interno ao iniciar: " + ex.Message, MessageDialogButton.OK);
            }
        }

        protected void LoadTerminal(Terminal terminal)
        {
            // Assigning a new model raises change notifications for TerminalModel and
            // IsProductionTerminal.
            TerminalModel = new(terminal);

            //Garantir que as listas do terminal estão a ser apresentas as listas dos comboboxes
            if (TerminalModel.EggGraderId != null)
            {
                // Replaces the model's reference with the instance held in the bound list so the
                // combo box can match it. If the id is missing from the list, the reference
                // becomes null: for example, an EggGraderId of 5 with no grader 5 loaded leaves
                // EggGrader null.
                TerminalModel.EggGrader = EggGraders.FirstOrDefault(l => l.Id == TerminalModel.EggGraderId);
            }
            if (TerminalModel.ComponentLocationId != null)
            {
                TerminalModel.ComponentLocation = ComponentLocations.FirstOrDefault(l => l.Id == TerminalModel.ComponentLocationId);
            }
            if (TerminalModel.FinishedProductLocationId != null)
            {
                TerminalModel.FinishedProductLocation = FinishedProductLocations.FirstOrDefault(l => l.Id == TerminalModel.FinishedProductLocationId);
            }
        }

        #endregion VARIAVEIS

        #region Load Data methods


        protected async Task RefreshData()
        {

            // The six loads run concurrently, and each marshals its list update onto the UI
            // thread. If any of them fails, the awaited task throws, and InitializeAsync shows the
            // error.
            await Task.WhenAll(
                RefreshComponentLocations(),
                RefreshDocumentReports(),
                RefreshEggGraders(),
                RefreshFinishedProductLocations(),
                RefreshLabelReports(),
                RefreshPrinters());
        }



        protected async Task RefreshComponentLocations()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                // The list is cleared before the fetch, so it stays empty while the request is
                // awaited. The current selection is then re-resolved by Id in the refilled list.
                // It survives a refresh only if that location is still returned, and otherwise it
                // becomes null.
                ComponentLocations.Clear();
                List<Location> locations = await _locationService.GetAllAsync();
                var selectedComponentLocationId = TerminalModel.ComponentLocation?.Id;
                foreach (Location location in locations)
                {
                    ComponentLocations.Add(location);
                }
                TerminalModel.ComponentLocation = selectedComponentLocationId == null ? null : ComponentLocations.FirstOrDefault(u => u.Id == selectedComponentLocationId);
            });
        }

        protected async Task RefreshFinishedProductLocations()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                // Follows the same clear, fetch and re-select-by-Id steps as the component
                // location list, applied to the finished-product selection.
                FinishedProductLocations.Clear();
                List<Location> locations = await _locationService.GetAllAsync();
                var selectedFinishedLocationId = TerminalModel.FinishedProductLocation?.Id;
                foreach (Location location in locations)
                {
                    FinishedProductLocations.Add(location);
                }
                TerminalModel.FinishedProductLocation = selectedFinishedLocationId == null ? null : FinishedProductLocations.FirstOrDefault(u => u.Id == selectedFinishedLocationId);
            });
        }

        protected async Task RefreshEggGraders()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                // Unlike the location lists, this list is fetched before it is cleared, so it
                // keeps its old items during the await.
                List<EggGrader> eggGraders = await _eggGraderService.GetAllAsync();
                var selectedEggGraderId = TerminalModel.EggGrader?.Id;
                
                EggGraders.Clear();
                foreach (var eggGrader in eggGraders)
                {
                    EggGraders.Add(eggGrader);
                }
                TerminalModel.EggGrader = selectedEggGraderId == null ? null : EggGraders.FirstOrDefault(eg => eg.Id == selectedEggGraderId);
            });
        }


        protected async Task RefreshPrinters()
        {
            // This lambda is synchronous, and no selection is restored because the printer entries
            // are plain strings.
            await _uiThreadHelper.RunOnUIThreadAsync(() =>
            {
                //Carregar Lista Impressoras
                List<string> printList = _printingService.GetPrinters();
                Printers.Clear();
                foreach (var p in printList)
                {
                    Printers.Add(p);
                }
            });
        }

        protected async Task RefreshLabelReports()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                //Carregar Lista Tipos Impressão
                List<ReportFile> listLabelReports = await _reportFileService.GetByTypeIdAsync("palletLabels");
                LabelReports.Clear();
                foreach (ReportFile rt in listLabelReports)
                {
                    LabelReports.Add(rt);
                }
            });
        }


        protected async Task RefreshDocumentReports()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                //Carregar Lista Tipos Impressão
                List<ReportFile> listDocumentReports = await _reportFileService.GetByTypeIdAsync("documents");
                DocumentReports.Clear();
                foreach (ReportFile rt in listDocumentReports)
                {
                    DocumentReports.Add(rt);
                }
            });
        }


        /// <summary>
        /// Validar Registo
        /// </summary>
        protected async Task<bool> Validate()
        {
            //verificar impressora
            if (TerminalModel.LabelPrinter == null)
            {
                // The only rule checked is that a label printer is set. Returning false makes Save
                // stop before anything is persisted.
                _messageDialogManager.Show("Impressora vazia ou inválida", "Erro validação", MessageDialogButton.OK);
                return false;
            }
            // Task.FromResult wraps the success value for the async signature.
            return await Task.FromResult(true);

        }

        /// <summary>
        /// Gravar
        /// </summary>
        [RelayCommand]
        public async Task Save()
        {
            if (!await Validate())
            {
                return;
            }

            // Builds the entity from the model's current values.
            Terminal terminal = TerminalModel.GetTerminal();
            // The message is chosen before saving: a null Id means the record is new.
            string msgText = terminal.Id == null ? "Registo Criado!" : "Registo Atualizado!";
            try
            {
                // The returned entity replaces the local one, and LoadTerminal then rebinds the
                // view to the saved data, including any assigned Id.
                terminal = await _terminalService.SaveAsync(terminal);
                LoadTerminal(terminal);
                _messageDialogManager.Show(msgText, "Successo", MessageDialogButton.OK, MessageDialogIcon.Information);
                if (_apiClient.IsConnected)
                {
                    // Hub failures are swallowed, so the save is still reported as successful when
                    // the hub update fails.
                    try { await _apiClient.Hub.Terminal_UpdateAsync(terminal); } catch { }
                }
            }
            catch (Exception ex)
            {
                // Walks the inner-exception chain and writes one line per message. For example, an
                // outer "update failed" that wraps an inner "constraint violated" shows both lines
                // in the dialog.
                System.Text.StringBuilder sb = new();
                Exception? currentEx = ex;
                while (currentEx != null)
                {
                    sb.AppendLine(currentEx.Message);
                    currentEx = currentEx.InnerException;
                }
                _messageDialogManager.Show("Erro: " + sb.ToString(), "Erro", MessageDialogButton.OK, MessageDialogIcon.Error);
            }

        }

        #endregion Actions
    }
}

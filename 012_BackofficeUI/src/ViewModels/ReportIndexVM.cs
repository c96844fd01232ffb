/*
 * Backs a report management screen: it loads report types and the stored report files of the
 * selected type into two bound collections, and lets the user add, design, delete and reload those
 * files. Services come from the service locator in the constructor, which then starts a first
 * load. Both refresh methods clear and refill their collection inside the UI-thread helper. Files
 * are filtered by SelectedReportType, so a type must be selected before files appear or Add does
 * anything. Close only raises RequestClose, which also stops the change handler from reloading.
 */
using Backoffice.Factories;
using Backoffice.UI.Views.Dialogs;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Reporting.Interfaces;
using Reporting.Services;
using Shared.Client.Interfaces;
using Shared.Client.Models;
using Shared.Common.Dtos;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;
using Shared.Events;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using System.Collections.ObjectModel;

namespace Backoffice.UI.ViewModels
{
    public partial class ReportIndexVM : ObservableObject
    {
        private readonly IEntityEventStore _entityEventStore;
        private readonly IMessageDialogManager _messageDialogManager;
        private readonly IReportFileService _reportFileService;
        private readonly ReportTypeService _reportTypeService;
        private readonly IReportManager _reportManager;
        private readonly IUIThreadHelper _uiThreadHelper;
        private readonly IWindowFactory _windowFactory;
        /// <summary>
        /// Both lists are get-only, so they are cleared and refilled in place and bindings keep the
        /// same instances.
        /// </summary>
        public ObservableCollection<ReportType> ReportTypes { get; } = [];
        public ObservableCollection<ReportFile> ReportFiles { get; } = [];

        /// <summary>
        /// The toolkit generates SelectedReportType from this field; its value decides which files
        /// RefreshReportFiles keeps.
        /// </summary>
        [ObservableProperty]
        private ReportType? selectedReportType;

        [ObservableProperty]
        private ReportFile? selectedReportFile;

        public ReportIndexVM()
        {
            _entityEventStore = ServiceLocator.GetRequiredService<IEntityEventStore>();
            _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
            _reportFileService = ServiceLocator.GetRequiredService<IReportFileService>();
            _reportTypeService = ServiceLocator.GetRequiredService<ReportTypeService>();
            _reportManager = ServiceLocator.GetRequiredService<IReportManager>();
            _uiThreadHelper = ServiceLocator.GetRequiredService<IUIThreadHelper>();
            _windowFactory = ServiceLocator.GetRequiredService<IWindowFactory>();

            // Any add, update or delete of a ReportFile raised through the event store reloads the
            // file list, which is why Add does not refresh it itself. The handler holds the view
            // model only weakly and does nothing once it has asked to close.
            var weakSelf = new WeakReference<ReportIndexVM>(this);
            var closed = false;
            RequestClose += () => closed = true;
            _entityEventStore.RegisterHandler<EntityChangedEvent<ReportFile>>(evt =>
            {
                if (!closed && weakSelf.TryGetTarget(out var self))
                {
                    self.RefreshReportFiles();
                }
            });

            // Started without awaiting, so the constructor returns while both collections are
            // still empty.
            _ = InititalizeAsync();
        }

        private async Task InititalizeAsync()
        {
            await RefreshDataAsync();
        }

        private async Task RefreshDataAsync()
        {
            // Types and files load at the same time; the file load reads SelectedReportType as it
            // is then, which starts as null, so the first file list is empty.
            await Task.WhenAll(RefreshReportTypes(), RefreshReportFiles());
        }

        public async Task RefreshReportTypes()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                var reportTypes = await _reportTypeService.GetAllAsync();
                ReportTypes.Clear();
                foreach (var reportType in reportTypes)
                {
                    ReportTypes.Add(reportType);
                }
            });
        }

        public async Task RefreshReportFiles()
        {
            await _uiThreadHelper.RunOnUIThreadAsync(async () =>
            {
                // Cleared before the null check, so with no type selected the list ends empty
                // rather than showing files of an earlier type.
                ReportFiles.Clear();
                if (SelectedReportType == null) return;
                
                // Every file is fetched and then filtered here by type id; for files with type ids
                // a, b and a and a selected type a, two entries remain.
                var reportFiles = (await _reportFileService.GetAllAsync(false)).Where(r => r.ReportTypeId == SelectedReportType.Id).ToList();
                foreach (var file in reportFiles)
                {
                    ReportFiles.Add(file);
                }
            });
        }



        [RelayCommand]
        public async Task ReportTypeSelected()
        {
            // With no selection nothing is reloaded, so the file list keeps whatever it last
            // showed.
            if (SelectedReportType == null)
            {
                await Task.CompletedTask;
                return;
            }

            await RefreshReportFiles();
        }



        [RelayCommand]
        public async Task Add()
        {
            if (SelectedReportType == null)
                return;

            // A new dialog is resolved on each Add; only a true dialog result goes on, so a cancel
            // or close stops here.
            var reportNameDialog = ServiceLocator.GetRequiredService<ReportNameDialog>();
            if (reportNameDialog.ShowDialog() != true)
            {
                return;
            }
            var reportName = reportNameDialog.ReportName;
            // The new file takes the selected type's id, so it belongs in the list currently
            // shown.
            var newFile = new ReportFile
            {
                Name = reportName,
                ReportTypeId = SelectedReportType.Id
            };
            newFile = await _reportFileService.AddAsync(newFile);
        }

        [RelayCommand]
        public async Task Edit()
        {
            if (SelectedReportFile == null)
                return;

            // The file is read again by id rather than taken from the grid item, and a missing
            // file ends the edit without a message.
            var file = await _reportFileService.FindByIdAsync(SelectedReportFile.Id, true);
            if (file == null)
                return;

            // The type id picks one sample row and the key the designer sees: documents and
            // palletLabels both get one empty DocumentModel under Document, packagingLabels gets
            // PackagingLabelDto.Empty under PackagingLabel, and any other id shows a message and
            // returns before the designer opens.
            var sampleDataSource = new Dictionary<string, System.Collections.IEnumerable>();
            if (file.ReportTypeId == "documents")
            {
                sampleDataSource.Add("Document", new DocumentModel[]
                {
                    new DocumentModel()
                });
            }
            else if (file.ReportTypeId == "palletLabels")
            {
                sampleDataSource.Add("Document", new DocumentModel[]
                {
                    new DocumentModel()
                });
            }
            else if(file.ReportTypeId == "packagingLabels")
            {
                sampleDataSource.Add("PackagingLabel", new PackagingLabelDto[]
                {
                    PackagingLabelDto.Empty()
                });
            }
            else
            {
                _messageDialogManager.Show("Tipo de relatório desconhecido.");
                return;
            }
            // The callback saves the edited file and shows either a success message or the
            // exception text, catching its own errors so they do not leave the callback.
            await _reportManager.Design(file, sampleDataSource, async (reportFile) =>
            {
                try
                {
                    await _reportFileService.UpdateAsync(reportFile);
                    _messageDialogManager.Show("Relatório guardado");
                }
                catch (Exception ex)
                {
                    _messageDialogManager.Show("Erro ao guardar Relatório: " + ex.Message);
                }
            });
            await Task.CompletedTask;
        }

        [RelayCommand]
        public async Task Delete()
        {
            if (SelectedReportFile == null)
                return;

            // Only an explicit Yes goes on; any other result returns without deleting.
            var result = _messageDialogManager.Show("Tem a certeza que quer apagar este relatório?", "Confirmação", Shared.Client.Enums.MessageDialogButton.YesNo, Shared.Client.Enums.MessageDialogIcon.Question);
            if (result != Shared.Client.Enums.MessageDialogResult.Yes)
            {
                return;
            }

            try
            {
                await _reportFileService.DeleteAsync(SelectedReportFile);
            }
            catch (Exception ex)
            {
                // After a failed delete the method returns early and skips the reload below.
                _messageDialogManager.Show("Não foi possível apagar o relatório: " + ex.Message, "Erro", Shared.Client.Enums.MessageDialogButton.OK, Shared.Client.Enums.MessageDialogIcon.Error);
                return;
            }
            // A successful delete reloads the types as well as the files.
            await InititalizeAsync();
        }



        [RelayCommand]
        public async Task Refresh()
        {
            await InititalizeAsync();
        }

        [RelayCommand]
        public async Task GridDoubleClick(ReportFile selectedReportFile)
        {
            await Edit();
            await Task.CompletedTask;
        }



        [RelayCommand]
        public void Close()
        {
            // The constructor always subscribes here, so there is at least one handler, and it
            // sets the flag that stops later reloads.
            RequestClose?.Invoke();
        }

        public event Action? RequestClose;
    }
}

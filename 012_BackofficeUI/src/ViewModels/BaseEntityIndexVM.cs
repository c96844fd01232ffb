/*
 * Base view model that gives an entity list screen Excel export and import for one entity type.
 * The toolkit attributes turn the protected methods into bindable commands and the export flag
 * into a notifying property. Export asks the export service for the file bytes before showing a
 * save dialog, so a null result ends the command early. Import reads the chosen file, passes it to
 * the import service and reports the counts or any error through the message dialog manager.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Win32;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.Events.Interfaces;
using Shared.ImportExport.Services;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;

namespace Backoffice.UI.ViewModels
{
    public abstract partial class BaseEntityIndexVM<TEntity>(
        IEntityEventStore entityEventStore,
        ExportService exportService,
        ImportService importService,
        IMessageDialogManager messageDialogManager
        ) : ObservableObject
        where TEntity : BaseEntity, new()
    {
        private readonly IEntityEventStore _entityEventStore = entityEventStore;
        private readonly ExportService _exportService = exportService;
        private readonly ImportService _importService = importService;
        private readonly IMessageDialogManager _messageDialogManager = messageDialogManager;

        /// <summary>
        /// Evaluated once at construction from the export service; later assignments through the
        /// generated IsExportable property raise change notifications.
        /// </summary>
        [ObservableProperty]
        private bool isExportable = exportService.CanExport<TEntity>();

        [RelayCommand]
        protected async Task ExportAll()
        {
            byte[]? fileBytes = await _exportService.ExportAllToXlsxAsync<TEntity>();

            // Null bytes end the command silently, with no save dialog or message.
            if (fileBytes == null) return;

            SaveFileDialog saveFileDialog = new()
            {
                Filter = "Ficheiros Excel|*.xlsx",
                FileName = _exportService.GetDefaultExportFilename<TEntity>(),
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)
            };

            // ShowDialog returns a nullable bool, so only an explicit cancel (false) stops here.
            if (saveFileDialog.ShowDialog() == false)
                return;

            File.WriteAllBytes(saveFileDialog.FileName, fileBytes);

            _messageDialogManager.Show("Ficheiro exportado!");
        }

        [RelayCommand]
        protected async Task ExportTemplate()
        {
            byte[]? fileBytes = await _exportService.ExportTemplateToXlsxAsync<TEntity>();

            if (fileBytes == null) return;

            SaveFileDialog saveFileDialog = new()
            {
                Filter = "Ficheiros Excel|*.xlsx",
                FileName = _exportService.GetDefaultTemplateFilename<TEntity>(),
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)
            };

            // The negation lifts over the nullable result, so false becomes true and matches; only
            // a cancelled dialog returns here, and true or null fall through.
            if (!saveFileDialog.ShowDialog() == true)
                return;

            File.WriteAllBytes(saveFileDialog.FileName, fileBytes);

            _messageDialogManager.Show("Ficheiro exportado!");
        }

        [RelayCommand]
        protected async Task Import()
        {
            OpenFileDialog openFileDialog = new()
            {
                Filter = "Ficheiros Excel|*.xlsx",
                Multiselect = false,
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)
            };

            if (openFileDialog.ShowDialog() == false)
                return;

            string filePath = openFileDialog.FileName;

            if (string.IsNullOrWhiteSpace(filePath))
                return;

            try
            {
                using FileStream fileStream = new(filePath, FileMode.Open, FileAccess.Read);
                var (created, updated) = await _importService.ImportFromXlsxAsync<TEntity>(fileStream);

                _messageDialogManager.Show($"Importação concluida, foram criados {created} registos e atualizados {updated} registos.", "Sucesso", MessageDialogButton.Ok, MessageDialogIcon.Success);

            }
            catch (Exception ex)
            {
                // A failure from opening the file or from importing it is caught here and shown
                // with its message.
                _messageDialogManager.Show("Ocorreu um erro: " + ex.Message, "Erro Interno", MessageDialogButton.Ok, MessageDialogIcon.Error);
            }
        }
    }
}

/*
 * Turns a scanned or pasted barcode into a finished transport for the matching document. Scanner
 * keystrokes are gathered in a buffer until a carriage return arrives, while pasted clipboard text
 * is used whole. The code is looked up with its status, and missing or already finished documents
 * only get a message. Otherwise the status is set to "finished" and, when the session supports
 * offline work, the document is synced before a confirmation is shown and the dialog closes. Any
 * exception shows the innermost message and also closes the dialog.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Interfaces;
using Shared.Client.Managers;
using Shared.DI.Infrastructure;
using Shared.Interfaces;
using Shared.Wpf.Components;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace Shared.Client.Wpf.Dialogs
{
    [ObservableObject]
    public partial class DocumentBarcodeDialog : TerminalDialog
    {
        [ObservableProperty]
        public string text = "Leia o codigo barras";

        private readonly IDocumentSynchronizer _documentSynchronizer;
        private readonly IDocumentService _documentService;
        private readonly IMessageDialogManager _messageDialogManager;
        private readonly SessionManager _sessionManager;

        /// <summary>
        /// Holds the characters received since the last carriage return; it is emptied after each
        /// parse.
        /// </summary>
        private string buffer = string.Empty;

        public DocumentBarcodeDialog()
        {
            InitializeComponent();
            DataContext = this;

            // The preview event fires before the focused control handles the text, and setting
            // Handled stops the scanner input from reaching that control.
            this.PreviewTextInput += OnPreviewTextInput;

            _documentSynchronizer = ServiceLocator.GetRequiredService<IDocumentSynchronizer>();
            _documentService = ServiceLocator.GetRequiredService<IDocumentService>();
            _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
            _sessionManager = ServiceLocator.GetRequiredService<SessionManager>();
        }

        private async void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // The chunk holding the carriage return is not added to the buffer, so with one
            // character per event the buffer holds exactly the code.
            if (e.Text.EndsWith('\r'))
            {
                await ParseText(buffer);
                buffer = string.Empty;
            }
            else
            {
                buffer += e.Text;
            }

            e.Handled = true;
        }

        public async void OnPaste(object sender, ExecutedRoutedEventArgs e)
        {
            if (Clipboard.ContainsText())
            {
                string clipboardText = Clipboard.GetText();
                // Pasted text is parsed directly and does not pass through the buffer.
                await ParseText(clipboardText);
            }

            e.Handled = true;
        }

        private async Task ParseText(string text)
        {
            try
            {
                // The status is requested with the lookup because its Code is checked below.
                var includes = new[] { "DocumentStatus" };
                var document = await _documentService.FindByBarcodeAsync(text, includes);

                if (document == null)
                {
                    _messageDialogManager.Show("Documento não encontrado");
                    return;
                }

                // An already finished document keeps its status, and the dialog stays open for
                // another scan.
                if (document.DocumentStatus.Code == "finished")
                {
                    _messageDialogManager.Show($"Transporte já concluído");
                    return;
                }

                // The sync uses the Id of the returned payload rather than the one from the
                // looked-up document.
                var payload = await _documentService.SetDocumentStatusAsync(document.Id.Value, "finished");

                if (_sessionManager.HasOfflineSupport)
                {
                    await _documentSynchronizer.TrySyncDocument(payload.Id.Value);
                }

                _messageDialogManager.Show($"Documento lido, transporte concluido");
                Close();
            }
            catch (Exception r)
            {
                // Walks to the innermost exception so that the root cause, not a wrapper, is
                // shown.
                for (; r.InnerException != null; r = r.InnerException) ;
                _messageDialogManager.Show($"Erro: {r.Message}");
                Close();
            }
        }

        [RelayCommand]
        private void Cancel()
        {
            this.Close();
        }
    }
}

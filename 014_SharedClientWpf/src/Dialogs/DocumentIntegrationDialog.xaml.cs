/*
 * Collects QR code text from scanner keystrokes or from pasted clipboard text and assembles
 * multi-part QR series. When a series is complete, it deserializes the documents and looks each
 * one up through the document service. Keystrokes build up in buffer until a carriage return, then
 * go to ParseText, which adds the part to the shared _qrCodeSeries and refreshes the Text status.
 * Any error shows the innermost exception message and closes the dialog.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Shared.Client.Enums;
using Shared.Client.Interfaces;
using Shared.Data.Entities;
using Shared.DI.Infrastructure;
using Shared.Interfaces;
using Shared.QR;
using Shared.Wpf.Components;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace Shared.Client.Wpf.Dialogs
{
    [ObservableObject]
    public partial class DocumentIntegrationDialog : TerminalDialog
    {
        private readonly IDocumentService _documentService;
        private readonly IMessageDialogManager _messageDialogManager;

        /// <summary>
        /// Lives as long as the dialog, so parts from separate scans accumulate into one series.
        /// </summary>
        private readonly QRCodeSeries _qrCodeSeries = new QRCodeSeries();
        /// <summary>
        /// Holds the characters of the current scan until its terminating carriage return arrives.
        /// </summary>
        private string buffer = string.Empty;
        [ObservableProperty]
        public string text = "";

        public DocumentIntegrationDialog()
        {

            InitializeComponent();
            DataContext = this;

            PreviewTextInput += new TextCompositionEventHandler(OnPreviewTextInput);
            // RefreshText reads only _qrCodeSeries, so it can run before the services are
            // resolved; with the series empty it shows the initial prompt.
            RefreshText();
            _documentService = ServiceLocator.GetRequiredService<IDocumentService>();
            _messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>();
        }

        private async void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // The scanner ends each code with a carriage return; the '\r' itself is never added to
            // the buffer.
            if (e.Text.EndsWith('\r'))
            {
                await ParseText(buffer);
                buffer = string.Empty;
            }
            else
                buffer += e.Text;

            // Marks every keystroke handled so it does not also reach other controls as typed
            // text.
            e.Handled = true;
        }

        public async void OnPaste(object sender, ExecutedRoutedEventArgs e)
        {
            if (Clipboard.ContainsText())
            {
                string text = Clipboard.GetText();
                await ParseText(text);
            }
            e.Handled = true;
        }

        private async Task ParseText(string text)
        {
            try
            {
                if (!text.StartsWith("mpQR"))
                    return;

                // Text with no '=' gives -1 here, makes Substring throw, and ends in the catch
                // block.
                int posEqual = text.IndexOf('=');
                string sequence = text.Substring(0, posEqual);
                // Part and total are single characters at fixed offsets, so each is one digit; for
                // "mpQR:1/3=data", index 5 is '1' and index 7 is '3'.
                int part = int.Parse(text.Substring(5, 1));
                int totalParts = int.Parse(text.Substring(7, 1));
                string info = text.Substring(posEqual + 1);
                QRCodePart qrCodePart = new QRCodePart(part, totalParts, info);

                // Zero numbers or empty data are ignored without reporting.
                if (qrCodePart.PartNumber == 0 || qrCodePart.TotalParts == 0 || qrCodePart.Data.Length == 0)
                    return;

                _qrCodeSeries.AddPart(qrCodePart);

                // While parts are missing, only the progress text changes and the dialog waits for
                // the next scan.
                if (!_qrCodeSeries.IsComplete())
                {
                    RefreshText();
                    return;
                }

                RefreshText();

                DocumentQRService documentQRService = new DocumentQRService();

                List<Document> documents = documentQRService.DeserializeDocuments(_qrCodeSeries);

                foreach (var doc in documents)
                {
                    // Documents with type code "GT" also show the already-integrated message after
                    // the lookup.
                    if (doc.DocumentTypeCode == "GT")
                    {
                        await _documentService.FindByIdAsync(doc.Id.Value);
                        _messageDialogManager.Show("Documento já integrado");
                        continue;
                    }

                    await _documentService.FindByIdAsync(doc.Id.Value);
                }
            }
            catch (Exception ex)
            {
                // Unwraps to the innermost exception so the message shown is the root cause.
                while (ex.InnerException != null)
                    ex = ex.InnerException;

                _messageDialogManager.Show($"Erro: {ex.Message}");
                Close();
            }
        }
        private void RefreshText()
        {
            if (_qrCodeSeries.CountParts() == 0)
                Text = $"Leia os Códigos QR";
            else if (!_qrCodeSeries.IsComplete())
                Text = $"Lidos {_qrCodeSeries.CountParts()} de {_qrCodeSeries.TotalExpectedParts()} Códigos QR";
            else
                Text = $"Todos os Códigos QR foram lidos";
        }

        /// <summary>
        /// The toolkit generates a CancelCommand that the XAML can bind to.
        /// </summary>
        [RelayCommand]
        private void Cancel()
        {
            Close();
        }

    }
}

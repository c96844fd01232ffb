/*
 * Decodes a GS1 barcode entered as keystrokes, such as from a scanner, or pasted from the
 * clipboard, and shows its fields. Typed characters collect in a buffer until a carriage return;
 * ParseText then hands the text to GS1Encoder and writes each human-readable line, with its data
 * title, into the bound Text property. On a parse error the innermost exception message is shown
 * and the window closes.
 */
using CommunityToolkit.Mvvm.ComponentModel;

using Shared.Client.Interfaces;
using Shared.Client.Wpf.Common;
using Shared.DI.Infrastructure;
using Shared.Libs;

using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;


namespace Backoffice.UI.Views;

/// <summary>
/// READ  GS Barcode
/// </summary>

[ObservableObject]
public partial class GS1BarcodeWindow :  BackofficeWindow
{
	private readonly IMessageDialogManager _messageDialogManager;
	[ObservableProperty]
	public string text = "Leia o codigo barras";

	private string buffer = string.Empty;
	public GS1BarcodeWindow()
	{
		_messageDialogManager = ServiceLocator.GetRequiredService<IMessageDialogManager>()!;
		InitializeComponent();
		DataContext = this;
		PreviewTextInput += OnPreviewTextInput;
	}

	private async void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
	{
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
			var buffer = Clipboard.GetText();
			await ParseText(buffer);
		}
		e.Handled = true;
	}

	async Task ParseText(string? text)
	{
		try
		{
			Text = string.Empty;
			var buffer= "^" + text!.Replace('\u001d', '^');
			GS1Encoder g = new GS1Encoder();
			g.SetValidationEnabled(GS1Encoder.Validation.AIDataValue, false);
			g.IncludeDataTitlesInHRI = true;
			g.DataStr = buffer;
			foreach (var hri in g.HRI)
			{
				Text += hri + Environment.NewLine;

			}
			await Task.CompletedTask;
		}
		catch (Exception ex)
		{
			// Walks to the innermost exception, whose message is then shown.
			for (; ex.InnerException != null; ex = ex.InnerException)
			{
				;
			}

			_messageDialogManager.Show("Erro: " + ex.Message);
			Close();

		}
	}
}

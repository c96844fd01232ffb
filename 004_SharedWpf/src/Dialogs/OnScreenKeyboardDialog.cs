/*
 * Collects a line of text through on-screen buttons or the physical keyboard and hands it back as
 * the dialog result. Letter buttons insert their own labels at the caret, and Backspace removes
 * the character before it. Caps toggling relabels the letter buttons. Done copies InputText into
 * Result and sets DialogResult true, while Escape only sets it false.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Shared.Wpf.Components;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Shared.Wpf.Dialogs
{
	[ObservableObject]
	public partial class OnScreenKeyboardDialog : TerminalDialog
	{
		[ObservableProperty] private string inputText = string.Empty;
		/// <summary>
		/// Starts true, and each change also raises change notification for CapsForegroundBrush, so
		/// the caps indicator recolours.
		/// </summary>
		[ObservableProperty, NotifyPropertyChangedFor(nameof(CapsForegroundBrush))] private bool isCaps = true;

		public System.Windows.Media.Brush CapsForegroundBrush => IsCaps ? System.Windows.Media.Brushes.DeepSkyBlue : System.Windows.Media.Brushes.White;
		
		/// <summary>
		/// Set only on the Done path, so it stays null after a cancel.
		/// </summary>
		public string Result;

		public OnScreenKeyboardDialog(string text = null, string title = null)
		{
			InitializeComponent();

			this.InputText = text ?? string.Empty;
			this.Title = title ?? string.Empty;

			this.DataContext = this;

			this.Loaded += Window_Loaded;

			this.textbox.PreviewKeyDown += Textbox_PreviewKeyDown;
		}

		void Textbox_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Enter and Escape are marked handled before the textbox sees them, then routed to the
			// same handlers as the Done and Esc buttons.
			if (e.Key.ToString() == "Return") 
			{
				e.Handled = true;
				this.DoneButton_Click(sender, e);
			}
			else if (e.Key.ToString() == "Escape")
			{
				e.Handled = true;
				this.EscButton_Click(sender, e);
			}
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			this.textbox.Focus();
			// Putting the caret at the end makes typing append to any supplied text.
			this.textbox.SelectionStart = this.textbox.Text.Length;
		}

		private void InsertCharacter(string character)
		{
            if (string.IsNullOrEmpty(character)) return;
            var carretPos = this.textbox.SelectionStart;
			this.textbox.Text = this.textbox.Text.Insert(carretPos, character);
			// For example, "abc" with the caret at 1 plus "X" gives "aXbc" with the caret at 2.
			this.textbox.SelectionStart = carretPos + character.Length;
		}

		private void RemoveCharacter()
		{
			if (string.IsNullOrEmpty(this.InputText)) return;
			var carretPos = this.textbox.SelectionStart;
			// At position 0 there is no preceding character to delete.
			if (carretPos == 0) return;
			this.InputText = this.InputText.Remove(carretPos - 1, 1);
			this.textbox.SelectionStart = carretPos - 1;
		}

		public void CharacterButton_Click(object sender, RoutedEventArgs e)
		{
			var btn = sender as Button;
			if(btn == null) return;
			// The label is the inserted text, so caps relabelling changes which case gets typed.
			this.InsertCharacter(btn.Content.ToString() ?? "");
		}

		public void BackspaceButton_Click(object sender, RoutedEventArgs e)
		{
			this.RemoveCharacter();
		}

		public void SpaceButton_Click(object sender, RoutedEventArgs e)
		{
			this.InsertCharacter(" ");
		}

		public void ClearButton_Click(object sender, RoutedEventArgs e)
		{
			this.InputText = string.Empty;
		}

		private void DoneButton_Click(object sender, RoutedEventArgs e)
		{
			this.Result = this.InputText;
			this.DialogResult = true;
		}

		private void EscButton_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = false;
		}

		private void UpdateKeyboardKeys()
		{
			if (this.keyboardGrid == null) return;
			foreach (var child in this.keyboardGrid.Children)
			{
				var btn = child as Button;
				if (btn == null) continue;
				var text = btn.Content as string;
				// Only single-letter labels are recased, so keys with longer or non-letter labels
				// keep theirs.
				if (text != null && text.Length == 1 && char.IsLetter(text[0]))
				{
					btn.Content = IsCaps ? text.ToUpper() : text.ToLower();
				}
			}
		}

		private void CapsButton_Click(object sender, RoutedEventArgs e)
		{
			this.IsCaps = !this.IsCaps;
			this.UpdateKeyboardKeys();
		}
	}
}

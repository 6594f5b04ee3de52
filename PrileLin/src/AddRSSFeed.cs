/*
 * Builds a fixed three-button prompt that names the feed's title and stays on top of other
 * windows. Each button carries a dialog result, so ShowDialog returns Yes, No or Cancel without
 * any click handlers, with Enter answering Yes and Escape answering Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrileLin
{
	/// <summary>
	/// Asks whether a news feed opened in the browser should become a source: Yes adds it, No leaves
	/// the feed page, Cancel stays on it.
	/// </summary>
	public class AddRSSFeed : System.Windows.Forms.Form
	{
		public AddRSSFeed(string channelTitle)
		{
			Label labelQuestion = new Label();
			Button buttonYes = new Button();
			Button buttonNo = new Button();
			Button buttonCancel = new Button();

			// The title is inserted as given; a null title shows as nothing, since string
			// concatenation treats null as empty.
			labelQuestion.Text = "The page you opened is the news feed \"" + channelTitle + "\".\n\n" +
				"Do you want InfoletNews to follow it as a source?";
			labelQuestion.Location = new Point(12, 12);
			labelQuestion.Size = new Size(336, 60);
			buttonYes.Text = "&Yes";
			buttonYes.Location = new Point(111, 80);
			buttonYes.DialogResult = DialogResult.Yes;
			buttonNo.Text = "&No";
			buttonNo.Location = new Point(192, 80);
			buttonNo.DialogResult = DialogResult.No;
			buttonCancel.Text = "Cancel";
			buttonCancel.Location = new Point(273, 80);
			buttonCancel.DialogResult = DialogResult.Cancel;

			this.Controls.AddRange(new Control[] {labelQuestion, buttonYes, buttonNo, buttonCancel});
			this.AcceptButton = buttonYes;
			this.CancelButton = buttonCancel;
			this.ClientSize = new Size(360, 114);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			// Keeps the question in front of other windows that are not themselves topmost.
			this.TopMost = true;
			this.Text = "InfoletNews - News feed";
		}
	}
}

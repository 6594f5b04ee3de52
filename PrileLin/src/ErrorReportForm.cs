/*
 * Shows the report read-only in a scrolling box that fills the resizable form, above a docked OK
 * button that closes the form with OK.
 */
namespace PrileLin
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Shows the report of an error that stopped the program.
	/// </summary>
	public class ErrorReportForm : System.Windows.Forms.Form
	{
		public ErrorReportForm(string report)
		{
			TextBox textReport = new TextBox();
			textReport.Multiline = true;
			textReport.ReadOnly = true;
			textReport.ScrollBars = ScrollBars.Both;
			textReport.Dock = DockStyle.Fill;
			// Bare \n breaks become \r\n, which a multiline TextBox needs in order to start new
			// lines.
			textReport.Text = report.Replace("\n", "\r\n");
			Button buttonOK = new Button();
			buttonOK.Text = "OK";
			buttonOK.Dock = DockStyle.Bottom;
			buttonOK.DialogResult = DialogResult.OK;
			Controls.Add(textReport);
			Controls.Add(buttonOK);
			AcceptButton = buttonOK;
			Text = "InfoletNews - error report";
			ClientSize = new Size(480, 320);
		}
	}
}

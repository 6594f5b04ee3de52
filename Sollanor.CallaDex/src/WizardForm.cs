/*
 * Presents child forms as pages of a tab control and steps through them with Back, Next and Close
 * buttons. AddForm embeds each form as a non-top-level control filling a new tab. The
 * selection-changed handler then enables Back only after the first page and relabels Next as
 * Finish on the last page, where clicking it closes the wizard.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Sollanor.CallaDex
{
	public class WizardForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.Button buttonNext;
		private System.Windows.Forms.Button buttonBack;
		private System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public WizardForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// A form must be made non-top-level before it can be placed inside a control, and a hosted
		/// form stays hidden until Show is called. The tab caption comes from the form's Text.
		/// </summary>
		public void AddForm(Form form)
		{
			form.TopLevel = false;
			form.Dock = DockStyle.Fill;
			TabPage tabPage = new TabPage(form.Text);
			tabControl1.TabPages.Add(tabPage);
			tabPage.Controls.Add(form);
			form.Show();
			form.BringToFront();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.buttonNext = new System.Windows.Forms.Button();
			this.buttonBack = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.tabControl1.Location = new System.Drawing.Point(8, 16);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(524, 372);
			this.tabControl1.TabIndex = 0;
			this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
			// 
			// buttonNext
			// 
			this.buttonNext.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.buttonNext.Location = new System.Drawing.Point(468, 396);
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.Size = new System.Drawing.Size(64, 23);
			this.buttonNext.TabIndex = 1;
			this.buttonNext.Text = "&Next >";
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			// 
			// buttonBack
			// 
			this.buttonBack.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.buttonBack.Enabled = false;
			this.buttonBack.Location = new System.Drawing.Point(396, 396);
			this.buttonBack.Name = "buttonBack";
			this.buttonBack.Size = new System.Drawing.Size(64, 23);
			this.buttonBack.TabIndex = 1;
			this.buttonBack.Text = "< &Back";
			this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(296, 396);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "&Close";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// WizardForm
			// 
			this.AcceptButton = this.buttonNext;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(536, 422);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.buttonCancel,
																		  this.buttonNext,
																		  this.tabControl1,
																		  this.buttonBack});
			this.Name = "WizardForm";
			this.Text = "Form1";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Starts the wizard with no pages; with none, Next finds index -1, which equals
			// TabCount - 1, and closes the form.
			Application.Run(new WizardForm());
		}

		private void buttonNext_Click(object sender, System.EventArgs e)
		{
			int index = tabControl1.TabPages.IndexOf(tabControl1.SelectedTab);
			if (index == tabControl1.TabCount - 1)
			{
				Close();
				return;
			}

			tabControl1.SelectedTab = tabControl1.TabPages[index + 1];
		}

		/// <summary>
		/// Relies on Back being disabled on the first page, since index - 1 would otherwise be -1
		/// and out of range.
		/// </summary>
		private void buttonBack_Click(object sender, System.EventArgs e)
		{
			int index = tabControl1.TabPages.IndexOf(tabControl1.SelectedTab);
			tabControl1.SelectedTab = tabControl1.TabPages[index - 1];
		}

		private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int index = tabControl1.TabPages.IndexOf(tabControl1.SelectedTab);
			buttonBack.Enabled = index == 0 ? false : true;

			if (index == tabControl1.TabCount - 1)
				buttonNext.Text = "&Finish";
			else
				buttonNext.Text = "&Next >";
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}

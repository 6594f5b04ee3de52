using System;
using System.Drawing;
using System.Windows.Forms;
using BribeNia;

namespace InfoletNewsWizard
{
	/// <summary>
	/// The designer half of the wizard: the controls, their texts and the handlers of Wizard.cs.
	/// Pages by index: 0 choice, 1 keywords, 2 sources, 3 name and alerts (Save), 4 languages,
	/// 5 remove list, 6 edit list, 7 new name.
	/// </summary>
	public partial class Wizard
	{
		private System.ComponentModel.Container components = null;
		private Agent currentAgent = null;
		private bool bDirty = false;
		private bool bTurning = false;

		private TabControl tabControl1;
		private TabPage tabPage1, tabPage2, tabPage3, tabPage4, tabPage5, tabPage6, tabPage7, tabPage8;
		private RadioButton radioButtonNew, radioButtonEdit, radioButtonRemove;
		private TextBox textBoxSearch1, textBoxSearch2, textBoxSearch3, textBoxSearch4;
		private CheckBox checkBoxSearch, checkBoxSources, checkBoxPopup, checkBoxAudio;
		private Label labelSources;
		private Button buttonEditSources, buttonRequest, buttonAdvanced;
		private TextBox textBoxName, textBoxNameNew;
		private CheckedListBox checkedListBoxLanguage;
		private ListBox listBoxRemove, listBoxEdit;
		private Button buttonBack, buttonNext, buttonSave, buttonRemove, buttonClose;
		private Label labelLanguages, labelCloseOK, labelRemoveOK, labelAllSources, labelTitle;

		public Wizard()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The pages are turned by Next and Back alone: their code expects a page to be reached
		/// that way, so a click on a header or a key on the tabs is refused.
		/// </summary>
		private void tabControl1_Selecting(object sender, TabControlCancelEventArgs e)
		{
			e.Cancel = !bTurning;
		}

		private void buttonTurn_Click(object sender, EventArgs e)
		{
			bTurning = true;
			try
			{
				if(sender == buttonNext)
					buttonNext_Click(sender, e);
				else
					buttonBack_Click(sender, e);
			}
			finally
			{
				bTurning = false;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private Label AddLabel(Control parent, string text, int x, int y)
		{
			Label label = new Label();
			label.Text = text;
			label.AutoSize = true;
			label.Location = new Point(x, y);
			parent.Controls.Add(label);
			return label;
		}

		private TabPage AddPage(string text)
		{
			TabPage page = new TabPage(text);
			tabControl1.TabPages.Add(page);
			return page;
		}

		private Button AddButton(Control parent, string text, int x, int y, int width, EventHandler click)
		{
			Button button = new Button();
			button.Text = text;
			button.Location = new Point(x, y);
			button.Size = new Size(width, 25);
			button.Click += click;
			parent.Controls.Add(button);
			return button;
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.SuspendLayout();
			this.tabControl1 = new TabControl();
			this.tabControl1.Location = new Point(8, 8);
			this.tabControl1.Size = new Size(464, 292);
			this.Controls.Add(this.tabControl1);

			// Page 0: what to do
			this.tabPage1 = AddPage("Start");
			AddLabel(tabPage1, "What do you want to do?", 16, 16);
			this.radioButtonNew = new RadioButton();
			this.radioButtonEdit = new RadioButton();
			this.radioButtonRemove = new RadioButton();
			this.radioButtonNew.Text = "Create a new agent";
			this.radioButtonEdit.Text = "Edit an agent";
			this.radioButtonRemove.Text = "Remove agents";
			this.radioButtonNew.Location = new Point(32, 48);
			this.radioButtonEdit.Location = new Point(32, 80);
			this.radioButtonRemove.Location = new Point(32, 112);
			this.radioButtonNew.Width = this.radioButtonEdit.Width = this.radioButtonRemove.Width = 300;
			this.radioButtonNew.CheckedChanged += new EventHandler(this.radioButtonNew_CheckedChanged);
			this.radioButtonEdit.CheckedChanged += new EventHandler(this.radioButtonEdit_CheckedChanged);
			this.tabPage1.Controls.AddRange(new Control[] {this.radioButtonNew, this.radioButtonEdit, this.radioButtonRemove});
			this.tabPage1.Enter += new EventHandler(this.tabPage1_Enter);
			this.tabPage1.Leave += new EventHandler(this.tabPage1_Leave);

			// Page 1: keywords
			this.tabPage2 = AddPage("Keywords");
			string[] searchLabels = new string[] {"All these words:", "This exact phrase:", "Any of these words:", "None of these words:"};
			TextBox[] searchBoxes = new TextBox[4];
			for(int i=0; i<4; ++i)
			{
				AddLabel(tabPage2, searchLabels[i], 16, 24 + i * 40);
				searchBoxes[i] = new TextBox();
				searchBoxes[i].Location = new Point(160, 20 + i * 40);
				searchBoxes[i].Width = 280;
				searchBoxes[i].TextChanged += new EventHandler(this.wizard_Dirty);
				this.tabPage2.Controls.Add(searchBoxes[i]);
			}
			this.textBoxSearch1 = searchBoxes[0];
			this.textBoxSearch2 = searchBoxes[1];
			this.textBoxSearch3 = searchBoxes[2];
			this.textBoxSearch4 = searchBoxes[3];
			this.tabPage2.Enter += new EventHandler(this.tabPage2_Enter);
			this.tabPage2.Leave += new EventHandler(this.tabPage2_Leave);

			// Page 2: where to search
			this.tabPage3 = AddPage("Sources");
			this.checkBoxSearch = new CheckBox();
			this.checkBoxSearch.Text = "Search the Internet news for the keywords";
			this.checkBoxSearch.Location = new Point(16, 16);
			this.checkBoxSearch.Width = 420;
			this.checkBoxSearch.CheckedChanged += new EventHandler(this.checkBoxSearch_CheckedChanged);
			this.checkBoxSources = new CheckBox();
			this.checkBoxSources.Text = "Search my sources for the keywords";
			this.checkBoxSources.Location = new Point(16, 48);
			this.checkBoxSources.Width = 420;
			this.checkBoxSources.CheckedChanged += new EventHandler(this.checkBoxSources_CheckedChanged);
			this.labelSources = new Label();
			this.labelSources.Location = new Point(36, 76);
			this.labelSources.Size = new Size(400, 100);
			this.tabPage3.Controls.AddRange(new Control[] {this.checkBoxSearch, this.checkBoxSources, this.labelSources});
			this.buttonEditSources = AddButton(tabPage3, "Select sources...", 36, 184, 140, new EventHandler(this.buttonEditSources_Click));
			this.buttonRequest = AddButton(tabPage3, "Request a source...", 184, 184, 140, new EventHandler(this.buttonRequest_Click));
			this.tabPage3.Enter += new EventHandler(this.tabPage3_Enter);

			// Page 3: name and alerts
			this.tabPage4 = AddPage("Name");
			AddLabel(tabPage4, "Name of the agent:", 16, 20);
			this.textBoxName = new TextBox();
			this.textBoxName.Location = new Point(160, 16);
			this.textBoxName.Width = 280;
			this.textBoxName.TextChanged += new EventHandler(this.textBoxName_TextChanged);
			this.checkBoxPopup = new CheckBox();
			this.checkBoxPopup.Text = "Show an alert when news arrive";
			this.checkBoxPopup.Location = new Point(16, 56);
			this.checkBoxPopup.Width = 400;
			this.checkBoxPopup.CheckedChanged += new EventHandler(this.checkBoxPopup_CheckedChanged);
			this.checkBoxAudio = new CheckBox();
			this.checkBoxAudio.Text = "Play a sound with the alert";
			this.checkBoxAudio.Location = new Point(36, 84);
			this.checkBoxAudio.Width = 380;
			this.checkBoxAudio.CheckedChanged += new EventHandler(this.checkBoxAudio_CheckedChanged);
			this.tabPage4.Controls.AddRange(new Control[] {this.textBoxName, this.checkBoxPopup, this.checkBoxAudio});
			this.buttonAdvanced = AddButton(tabPage4, "Advanced...", 16, 124, 120, new EventHandler(this.buttonAdvanced_Click));
			this.tabPage4.Enter += new EventHandler(this.tabPage4_Enter);

			// Page 4: languages
			this.tabPage5 = AddPage("Languages");
			AddLabel(tabPage5, "Languages of the Internet news search:", 16, 16);
			this.checkedListBoxLanguage = new CheckedListBox();
			this.checkedListBoxLanguage.CheckOnClick = true;
			this.checkedListBoxLanguage.Location = new Point(16, 44);
			this.checkedListBoxLanguage.Size = new Size(240, 100);
			this.checkedListBoxLanguage.SelectedIndexChanged += new EventHandler(this.checkedListBoxLanguage_SelectedIndexChanged);
			this.tabPage5.Controls.Add(this.checkedListBoxLanguage);

			// Page 5: remove
			this.tabPage6 = AddPage("Remove");
			AddLabel(tabPage6, "Select the agents to remove:", 16, 16);
			this.listBoxRemove = new ListBox();
			this.listBoxRemove.SelectionMode = SelectionMode.MultiExtended;
			this.listBoxRemove.Location = new Point(16, 44);
			this.listBoxRemove.Size = new Size(424, 200);
			this.listBoxRemove.VisibleChanged += new EventHandler(this.listBoxRemove_VisibleChanged);
			this.listBoxRemove.SelectedIndexChanged += new EventHandler(this.listBoxRemove_SelectedIndexChanged);
			this.tabPage6.Controls.Add(this.listBoxRemove);
			this.tabPage6.Enter += new EventHandler(this.tabPage6_Enter);

			// Page 6: edit
			this.tabPage7 = AddPage("Edit");
			AddLabel(tabPage7, "Select the agent to edit:", 16, 16);
			this.listBoxEdit = new ListBox();
			this.listBoxEdit.Location = new Point(16, 44);
			this.listBoxEdit.Size = new Size(424, 200);
			this.listBoxEdit.VisibleChanged += new EventHandler(this.listBoxEdit_VisibleChanged);
			this.listBoxEdit.SelectedIndexChanged += new EventHandler(this.listBoxEdit_SelectedIndexChanged);
			this.tabPage7.Controls.Add(this.listBoxEdit);
			this.tabPage7.Enter += new EventHandler(this.tabPage7_Enter);
			this.tabPage7.Leave += new EventHandler(this.tabPage7_Leave);

			// Page 7: name of a new agent
			this.tabPage8 = AddPage("New");
			AddLabel(tabPage8, "Name of the new agent:", 16, 20);
			this.textBoxNameNew = new TextBox();
			this.textBoxNameNew.Location = new Point(160, 16);
			this.textBoxNameNew.Width = 280;
			this.textBoxNameNew.TextChanged += new EventHandler(this.textBoxNameNew_TextChanged);
			this.tabPage8.Controls.Add(this.textBoxNameNew);

			this.buttonBack = AddButton(this, "< Back", 144, 312, 75, new EventHandler(this.buttonTurn_Click));
			this.buttonNext = AddButton(this, "Next >", 224, 312, 75, new EventHandler(this.buttonTurn_Click));
			this.buttonSave = AddButton(this, "Save", 224, 312, 75, new EventHandler(this.buttonSave_Click));
			this.buttonRemove = AddButton(this, "Remove", 224, 312, 75, new EventHandler(this.buttonRemove_Click));
			this.buttonClose = AddButton(this, "Close", 396, 312, 75, new EventHandler(this.buttonClose_Click));
			this.buttonBack.Enabled = false;
			this.buttonSave.Visible = this.buttonRemove.Visible = false;
			this.AcceptButton = this.buttonNext;
			this.tabControl1.Selecting += new TabControlCancelEventHandler(this.tabControl1_Selecting);

			// Texts the code reads; the labels are never shown. The languages are in the bit
			// order of InfoletNews.Languages: item i is bit 1 << i.
			this.labelLanguages = AddLabel(this, "English|French|German|Swedish", 0, 0);
			this.labelCloseOK = AddLabel(this, "Discard the changes to this agent?", 0, 0);
			this.labelRemoveOK = AddLabel(this, "Remove the selected agents?", 0, 0);
			this.labelAllSources = AddLabel(this, "All sources", 0, 0);
			this.labelTitle = AddLabel(this, "InfoletNews Wizard", 0, 0);
			this.labelLanguages.Visible = this.labelCloseOK.Visible = this.labelRemoveOK.Visible = false;
			this.labelAllSources.Visible = this.labelTitle.Visible = false;

			this.ClientSize = new Size(480, 348);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "InfoletNews Wizard";
			this.Load += new EventHandler(this.Wizard_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Wizard_Closing);
			this.ResumeLayout(false);
		}
	}
}

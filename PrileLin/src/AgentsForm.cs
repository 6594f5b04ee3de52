/*
 * Lists every agent and every source, and binds the fields on the right to the Agent object held
 * in agent, which ShowAgent sets from the list selection. The fields' change handlers write into
 * that object at once whenever agent is set. Nothing is saved until OK calls Agents.Update, and
 * closing any other way calls Agents.RejectChanges instead.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BribeNia;

namespace PrileLin
{
	/// <summary>
	/// Edits the agents of InfoletNews.System.Agents: the name, the sources and the filter of each.
	/// OK saves every change, Cancel drops them. SelectedAgent names the agent selected on closing.
	/// </summary>
	public class AgentsForm : System.Windows.Forms.Form
	{
		private ListBox listBoxAgents;
		private Button buttonNew;
		private Button buttonDelete;
		private TextBox textBoxName;
		private CheckedListBox checkedListBoxSources;
		private CheckBox checkBoxFilter;
		private TextBox textBoxFilter;
		private Button buttonOK;
		private Button buttonCancel;
		private Agent agent;
		private string selectedAgent;

		public AgentsForm(string currentAgent) : this(currentAgent, false)
		{
		}

		public AgentsForm(string currentAgent, bool createNew)
		{
			InitializeComponent();
			// Stays the agent passed in unless OK replaces it with the list selection.
			selectedAgent = currentAgent;

			foreach (BribeNia.Rule rule in InfoletNews.System.Sources)
				checkedListBoxSources.Items.Add(rule.Name);
			foreach (Agent a in InfoletNews.System.Agents)
				listBoxAgents.Items.Add(a.Name);

			// When there is nothing to select, no selection event fires, so ShowAgent is called
			// directly to empty and disable the fields.
			if (createNew)
				buttonNew_Click(this, EventArgs.Empty);
			else if (currentAgent != null && listBoxAgents.Items.Contains(currentAgent))
				listBoxAgents.SelectedItem = currentAgent;
			else if (listBoxAgents.Items.Count > 0)
				listBoxAgents.SelectedIndex = 0;
			else
				ShowAgent();
		}

		/// <summary>
		/// The agent selected when the dialog closed, or the one it was opened with if none was.
		/// </summary>
		public string SelectedAgent
		{
			get { return selectedAgent; }
		}

		private void InitializeComponent()
		{
			this.listBoxAgents = new ListBox();
			this.buttonNew = new Button();
			this.buttonDelete = new Button();
			this.textBoxName = new TextBox();
			this.checkedListBoxSources = new CheckedListBox();
			this.checkBoxFilter = new CheckBox();
			this.textBoxFilter = new TextBox();
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			Label labelAgents = new Label();
			Label labelName = new Label();
			Label labelSources = new Label();

			labelAgents.Text = "Agents:";
			labelAgents.Location = new Point(8, 8);
			labelAgents.Size = new Size(160, 16);
			this.listBoxAgents.Location = new Point(8, 26);
			this.listBoxAgents.Size = new Size(160, 238);
			this.listBoxAgents.SelectedIndexChanged += new EventHandler(this.listBoxAgents_SelectedIndexChanged);
			this.buttonNew.Text = "&New";
			this.buttonNew.Location = new Point(8, 270);
			this.buttonNew.Size = new Size(78, 24);
			this.buttonNew.Click += new EventHandler(this.buttonNew_Click);
			this.buttonDelete.Text = "&Delete";
			this.buttonDelete.Location = new Point(90, 270);
			this.buttonDelete.Size = new Size(78, 24);
			this.buttonDelete.Click += new EventHandler(this.buttonDelete_Click);
			labelName.Text = "Name:";
			labelName.Location = new Point(180, 8);
			labelName.Size = new Size(240, 16);
			this.textBoxName.Location = new Point(180, 26);
			this.textBoxName.Size = new Size(252, 20);
			this.textBoxName.Leave += new EventHandler(this.textBoxName_Leave);
			labelSources.Text = "Sources:";
			labelSources.Location = new Point(180, 54);
			labelSources.Size = new Size(240, 16);
			this.checkedListBoxSources.Location = new Point(180, 72);
			this.checkedListBoxSources.Size = new Size(252, 139);
			this.checkedListBoxSources.CheckOnClick = true;
			this.checkedListBoxSources.ItemCheck += new ItemCheckEventHandler(this.checkedListBoxSources_ItemCheck);
			this.checkBoxFilter.Text = "Only news matching this search:";
			this.checkBoxFilter.Location = new Point(180, 218);
			this.checkBoxFilter.Size = new Size(252, 20);
			this.checkBoxFilter.CheckedChanged += new EventHandler(this.checkBoxFilter_CheckedChanged);
			this.textBoxFilter.Location = new Point(180, 242);
			this.textBoxFilter.Size = new Size(252, 20);
			this.textBoxFilter.TextChanged += new EventHandler(this.textBoxFilter_TextChanged);
			this.buttonOK.Text = "OK";
			this.buttonOK.Location = new Point(276, 306);
			this.buttonOK.Size = new Size(75, 24);
			this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Location = new Point(357, 306);
			this.buttonCancel.Size = new Size(75, 24);
			this.buttonCancel.DialogResult = DialogResult.Cancel;

			this.Controls.AddRange(new Control[] {labelAgents, this.listBoxAgents, this.buttonNew, this.buttonDelete, labelName, this.textBoxName,
				labelSources, this.checkedListBoxSources, this.checkBoxFilter, this.textBoxFilter, this.buttonOK, this.buttonCancel});
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new Size(440, 338);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "InfoletNews Agents";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.AgentsForm_Closing);
		}

		/// <summary>
		/// Shows the selected agent's name, sources and filter; with no agent the fields are emptied
		/// and disabled.
		/// </summary>
		private void ShowAgent()
		{
			agent = null;
			if (listBoxAgents.SelectedIndex >= 0)
				agent = InfoletNews.System.Agents.Find((string)listBoxAgents.SelectedItem);

			textBoxName.Text = agent != null ? agent.Name : "";
			for (int i = 0; i < checkedListBoxSources.Items.Count; i++)
				checkedListBoxSources.SetItemChecked(i, agent != null && agent.Sources.Find((string)checkedListBoxSources.Items[i]) != null);
			checkBoxFilter.Checked = agent != null && agent.FilterOn;
			textBoxFilter.Text = agent != null ? agent.Filter : "";

			textBoxName.Enabled = agent != null;
			checkedListBoxSources.Enabled = agent != null;
			checkBoxFilter.Enabled = agent != null;
			textBoxFilter.Enabled = agent != null;
			buttonDelete.Enabled = agent != null;
		}

		private void listBoxAgents_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The fields are set while agent is null, so their change handlers write nothing back.
			ShowAgent();
		}

		private void textBoxName_Leave(object sender, EventArgs e)
		{
			string name = textBoxName.Text.Trim();
			if (agent == null || name == "" || name == agent.Name)
				return;
			// Compares against the list's texts and is case-sensitive, so a name that differs only
			// in case is accepted.
			if (listBoxAgents.Items.Contains(name))
			{
				MessageBox.Show("There is already an agent called \"" + name + "\".", Text);
				textBoxName.Text = agent.Name;
				return;
			}
			agent.Name = name;
			// agent is restored from a after the list item is replaced, so the form stays bound to
			// the same Agent whatever the replacement raises.
			Agent a = agent;
			agent = null;
			listBoxAgents.Items[listBoxAgents.SelectedIndex] = name;
			agent = a;
		}

		private void checkedListBoxSources_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (agent == null)
				return;
			// ItemCheck fires before the box changes, so the new state comes from e.NewValue. The
			// Find checks keep a source from being added twice or removed when it is absent.
			BribeNia.Rule rule = InfoletNews.System.Sources.Find((string)checkedListBoxSources.Items[e.Index]);
			if (e.NewValue == CheckState.Checked && agent.Sources.Find(rule.Name) == null)
				agent.Sources.Add(rule);
			else if (e.NewValue == CheckState.Unchecked && agent.Sources.Find(rule.Name) != null)
				agent.Sources.Remove(agent.Sources.Find(rule.Name));
		}

		private void checkBoxFilter_CheckedChanged(object sender, EventArgs e)
		{
			if (agent != null)
				agent.FilterOn = checkBoxFilter.Checked;
		}

		private void textBoxFilter_TextChanged(object sender, EventArgs e)
		{
			if (agent != null)
				agent.Filter = textBoxFilter.Text;
		}

		/// <summary>
		/// A new agent reads the sources checked for it and gets a name not yet taken.
		/// </summary>
		private void buttonNew_Click(object sender, EventArgs e)
		{
			string name = "New agent";
			// If "New agent" is taken, the next tries are "New agent 2", "New agent 3" and so on.
			for (int i = 2; listBoxAgents.Items.Contains(name); i++)
				name = "New agent " + i;

			Agent a = new Agent();
			// The agent is added and named before the list selection changes, because that
			// selection runs ShowAgent, which looks the agent up in Agents by this name.
			InfoletNews.System.Agents.Add(a);
			a.Name = name;
			a.IsSourceSearch = true;
			a.UseAllRules = false;
			listBoxAgents.SelectedIndex = listBoxAgents.Items.Add(name);
			textBoxName.Focus();
			textBoxName.SelectAll();
		}

		private void buttonDelete_Click(object sender, EventArgs e)
		{
			if (agent == null)
				return;
			// Button2 makes No the default answer.
			if (MessageBox.Show("Delete the agent \"" + agent.Name + "\"?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
				return;
			InfoletNews.System.Agents.Remove(agent);
			listBoxAgents.Items.RemoveAt(listBoxAgents.SelectedIndex);
			// Selecting the first agent refreshes the fields through the selection event; with
			// none left, ShowAgent clears and disables them.
			if (listBoxAgents.Items.Count > 0)
				listBoxAgents.SelectedIndex = 0;
			else
				ShowAgent();
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// Enter triggers OK through AcceptButton without moving focus, so Leave may not have
			// run; this applies a pending rename first.
			textBoxName_Leave(sender, e);
			if (listBoxAgents.SelectedIndex >= 0)
				selectedAgent = (string)listBoxAgents.SelectedItem;
			InfoletNews.System.Agents.Update();
			// buttonOK has no DialogResult of its own, so the dialog closes only here, after
			// Update, and Closing then skips RejectChanges.
			DialogResult = DialogResult.OK;
		}

		private void AgentsForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// What OK has saved stays; anything else is dropped.
			if (DialogResult != DialogResult.OK)
				InfoletNews.System.Agents.RejectChanges();
		}
	}
}

/*
 * A partial form that walks the user through tab pages to create, edit or remove agents,
 * identified by tab index. Next and Back route between pages in a fixed order: New runs 0, 7, 1,
 * 2, 4, 3; Edit runs 0, 6, 1, 2, 4, 3; Remove runs 0, 5. The form-level currentAgent and bDirty
 * are shared by every handler. The page-enter handlers copy the agent into the controls, and the
 * check-box and list handlers write edits back into it. UpdateControls re-derives button state
 * after each change. Save commits through the InfoletNews.System collections, and Closing calls
 * RejectChanges on the agents collection.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BribeNia;
using Sollanor.Licensing;
namespace InfoletNewsWizard
{
	/// <summary>
	/// Wizard for creating, editing and removing agents.
	/// </summary>
	public partial class Wizard : System.Windows.Forms.Form
	{
		/// <summary>
		/// Joins the four search boxes into one filter that always has four groups joined by " AND
		/// ", in the layout tabPage2_Enter's regex expects. With box1 "a b", box2 empty, box3 "x y"
		/// and box4 "z", the result is ("a" AND "b") AND (*) AND (("INTERNET_SEARCH_*" WITH *) OR
		/// ("x" OR "y")) AND ((NOT "z")).
		/// </summary>
		public string BuildSearchExpression()
		{
			string		sKeyWords1 = textBoxSearch1.Text.Trim();
			// Splitting on single spaces leaves empty entries where spaces repeat; the sKey != ""
			// checks below skip them.
			string[]	sKeyWords1AndArray = sKeyWords1.Split(' ');
			// Box 2 is never split, so its whole text becomes one quoted phrase.
			string		sKeyWords2 = textBoxSearch2.Text.Trim();
			string		sKeyWords3 = textBoxSearch3.Text.Trim();
			string[]	sKeyWords3OrArray = sKeyWords3.Split(' ');

			string		sKeyWords4 = textBoxSearch4.Text.Trim();
			string[]	sKeyWords4NotArray = sKeyWords4.Split(' ');
		
			string		sFilter = "";
			string		sGroup = "";

			foreach(string sKey in sKeyWords1AndArray)
			{
				if(sKey!="")
				{
					if(sGroup.Length>0)
						sGroup += " AND \"" + sKey + "\"";
					else
						sGroup += "\"" + sKey + "\"";
				}
			}

			// An empty group still emits (*), so the other groups keep their fixed positions.
			if(sGroup!="")
				sFilter += "(" + sGroup + ")";
			else
				sFilter += "(*)";

			if(sKeyWords2!="")
			{
				sFilter += " AND ";
				sFilter += "(\"" + sKeyWords2 + "\")";
			}
			else
				sFilter += " AND (*)";


			sGroup = "";

			foreach(string sKey in sKeyWords3OrArray)
			{
				if(sKey!="")
				{
					if(sGroup.Length>0)
						sGroup += " OR \"" + sKey + "\"";
					else
						sGroup += "\"" + sKey + "\"";
				}
			}

			if(sGroup!="")
			{
				sFilter += " AND ";
				// The OR group is joined with this fixed term; tabPage2_Enter strips the exact
				// same prefix when reading the filter back.
				sFilter += "((\"INTERNET_SEARCH_*\" WITH *) OR (" + sGroup + "))";
			}
			else
				sFilter += " AND (*)";

			sGroup = "";

			foreach(string sKey in sKeyWords4NotArray)
			{
				if(sKey!="")
				{
					if(sGroup.Length>0)
						sGroup += " AND ";
					// Each excluded word gets its own parenthesised NOT, and the words are chained
					// with AND.
					sGroup += "(NOT \"" + sKey + "\")";
				}
			}

			if(sGroup!="")
			{
				sFilter += " AND";
				sFilter += " (" + sGroup + ")";
			}
			else
				sFilter += " AND (*)";

			return sFilter;
		}

		private void buttonNext_Click(object sender, System.EventArgs e)
		{
			// Routing depends on the page being left, and several pages jump to a non-adjacent
			// index, so the page order is not the tab order.
			switch(tabControl1.SelectedIndex)
			{
			case 0: // Radio button selection
				if(radioButtonNew.Checked)
				{
					if(currentAgent == null)
					{
						// New agent, skip right to the end
						currentAgent = new Agent();
						// The agent joins the shared collection at once, so Back from page 7 and
						// Close on the New path must remove it again.
						InfoletNews.System.Agents.Add(currentAgent);
					
						currentAgent.IsInternetNewSearch = true;
						currentAgent.UseAllRules = true;
						currentAgent.IsSourceSearch = true;
						// The default bit is the InfoletNews.Languages bit of the user's language
						// (item i in tabPage3_Enter is bit 1 << i), English for any other language.
						switch(InfoletNews.System.CurrentLanguage)
						{
							case Agent.Language.English:
								currentAgent.SearchLanguages = (int)InfoletNews.Languages.English;
								break;
							case Agent.Language.French:
								currentAgent.SearchLanguages = (int)InfoletNews.Languages.French;
								break;
							case Agent.Language.German:
								currentAgent.SearchLanguages = (int)InfoletNews.Languages.German;
								break;
							case Agent.Language.Swedish:
								currentAgent.SearchLanguages = (int)InfoletNews.Languages.Swedish;
								break;
							default:
								currentAgent.SearchLanguages = (int)InfoletNews.Languages.English;
								break;
						}
						tabControl1.SelectedIndex = 7;
					}
					else
					{
						tabControl1.SelectedIndex = 7;
					}
					// Calling the enter handlers directly loads the controls from the agent. Their
					// CheckedChanged handlers set bDirty, so the flag is cleared afterwards.
					tabPage3_Enter(sender, e);
					tabPage2_Enter(sender, e);
					tabPage4_Enter(sender, e);
					bDirty = false;
				}
				else if(radioButtonEdit.Checked)
				{
					// A non-null currentAgent on page 0 is reached by Back from page 1, which
					// keeps the agent. Switching to Edit drops it from the collection and calls
					// Update.
					if(currentAgent != null)
					{
						InfoletNews.System.Agents.Remove(currentAgent);
						InfoletNews.System.Agents.Update();
						currentAgent = null;
					}
					tabControl1.SelectedIndex = 6;
					tabPage7_Enter(sender, e);
				}
				else if(radioButtonRemove.Checked)
				{
					if(currentAgent != null)
					{
						InfoletNews.System.Agents.Remove(currentAgent);
						InfoletNews.System.Agents.Update();
						currentAgent = null;
					}
					tabControl1.SelectedIndex = 5;
				}
				break;
			case 1: // Search
				BuildSearchExpression();
				
				tabControl1.SelectedIndex += 1;
				break;
			case 6:
				// Next on page 6 is enabled only while an item is selected, so the lookup uses a
				// name that is currently listed.
				currentAgent = InfoletNews.System.Agents.Find(listBoxEdit.Text);
				textBoxName.Text = currentAgent.Name;
				tabControl1.SelectedIndex = 1;

				tabPage2_Enter(sender, e);
				tabPage3_Enter(sender, e);
				tabPage4_Enter(sender, e);
				bDirty = false;
				break;
			case 2:
				tabControl1.SelectedIndex = 4;
				break;

			case 4: // Languages
				tabControl1.SelectedIndex = 3;
				break;
			case 7: // Name
				// The name typed on page 7 is copied into textBoxName, which is the field Save
				// reads and which enables Save.
				currentAgent.Name = textBoxNameNew.Text;
				textBoxName.Text = currentAgent.Name;
				tabControl1.SelectedIndex = 1;
				break;
			default:
				tabControl1.SelectedIndex += 1;
				break;
			}

			UpdateControls();
		}

		private void buttonBack_Click(object sender, System.EventArgs e)
		{
			// Back reverses Next's routing. Page 1 returns to the edit list on the Edit path, and
			// the language and sources pages step back over each other.
			switch(tabControl1.SelectedIndex)
			{
				case 1:
					if(radioButtonEdit.Checked)
						tabControl1.SelectedIndex = 6;
					else
						tabControl1.SelectedIndex -= 1;
					break;
				case 3:
					tabControl1.SelectedIndex = 4;
					break;
				case 4:
					tabControl1.SelectedIndex = 2;
					break;
				case 5:
				case 6:
				case 7:
					// Page 7 is on the New path alone: its agent, not saved yet, leaves the collection.
					if(tabControl1.SelectedIndex == 7)
						InfoletNews.System.Agents.Remove(currentAgent);
					tabControl1.SelectedIndex = 0;
					currentAgent = null;
					break;
				default:
					tabControl1.SelectedIndex -= 1;
					break;
			}

			UpdateControls();
		}

		private void Wizard_Load(object sender, System.EventArgs e)
		{
			// Both collections are reloaded before anything is shown, so the lists reflect stored
			// data rather than earlier unsaved edits.
			InfoletNews.System.Sources.Refresh();
			InfoletNews.System.Agents.Refresh();

			// Restores the mode last saved by tabPage1_Leave. Any other stored value leaves the
			// radio buttons untouched.
			switch(InfoletNews.Options.WizardIndex)
			{
				case 0:
					radioButtonNew.Checked = true;
					break;
				case 1:
					radioButtonEdit.Checked = true;
					break;
				case 2:
					radioButtonRemove.Checked = true;
					break;
			}


			// The item order from labelLanguages must match the index-to-bit mapping used in
			// tabPage3_Enter and checkedListBoxLanguage_SelectedIndexChanged.
			foreach(string language in labelLanguages.Text.Split('|'))
			{
				checkedListBoxLanguage.Items.Add(language);
			}
		}

		/// <summary>
		/// Re-derives every button, the accept button and the title from the current page and the
		/// control values. Navigation and most change handlers call it after they act.
		/// </summary>
		private void UpdateControls()
		{
			buttonBack.Enabled = tabControl1.SelectedIndex != 0;
				
			buttonSave.Visible = tabControl1.SelectedIndex == 3;

			buttonNext.Visible = tabControl1.SelectedIndex != 3 && tabControl1.SelectedIndex != 5;

			switch(tabControl1.SelectedIndex)
			{
				case 0:
					AcceptButton = buttonNext;
					buttonNext.Enabled = true;
					break;
				case 1:
					AcceptButton = buttonNext;
					buttonNext.Enabled = true;
					break;
				case 2:
					AcceptButton = buttonNext;
					
					// Internet search can only be switched on when at least one of the four boxes
					// has text.
					if(	textBoxSearch1.Text.Trim() == "" &&
						textBoxSearch2.Text.Trim() == "" &&
						textBoxSearch3.Text.Trim() == "" &&
						textBoxSearch4.Text.Trim() == "")
					{
						checkBoxSearch.Enabled = false;
					}
					else
					{
						checkBoxSearch.Enabled = true;
					}
					// Leaving the search page needs either an active internet search or source
					// search.
					buttonNext.Enabled = (checkBoxSearch.Enabled && checkBoxSearch.Checked) || checkBoxSources.Checked;
					if(buttonNext.Enabled)
						buttonNext.Focus();
					break;
				case 3:
					AcceptButton = buttonSave;
					break;
				case 4: // Languages
					AcceptButton = buttonNext;
					// Blocks Next only when an active internet search has no language checked.
					// With search off, no language is needed.
					buttonNext.Enabled = !(checkBoxSearch.Enabled && checkBoxSearch.Checked && checkedListBoxLanguage.CheckedItems.Count == 0);
					break;				
				case 7:
					AcceptButton = buttonNext;
					buttonNext.Enabled = textBoxNameNew.Text.Trim().Length > 0;
					break;
				case 5:
					AcceptButton = buttonRemove;
					buttonNext.Enabled = !(listBoxRemove.SelectedItems.Count == 0);
					break;
				case 6:
					AcceptButton = buttonNext;
					buttonNext.Enabled = !(listBoxEdit.SelectedIndex == -1);
					break;
			}

			buttonRemove.Visible = tabControl1.SelectedIndex == 5;
			buttonRemove.Enabled = !(listBoxRemove.SelectedIndex == -1);
			buttonEditSources.Enabled = checkBoxSources.Checked;

			// The title carries the agent name only on pages where an agent is loaded and a name
			// has been entered.
			if(tabControl1.SelectedIndex == 0 || tabControl1.SelectedIndex == 5 || tabControl1.SelectedIndex == 6)
				Text = labelTitle.Text;
			else if(textBoxName.Text.Trim().Length > 0)
				Text = labelTitle.Text + " - " + currentAgent.Name;
			else
				Text = labelTitle.Text;

			buttonSave.Enabled = textBoxName.Text.Trim().Length > 0;

			checkBoxAudio.Enabled = checkBoxPopup.Checked;

			// With DialogResult None the button does not close a modal form by itself, so
			// buttonClose_Click's confirmation and cleanup always run.
			buttonClose.DialogResult = DialogResult.None;
		}




		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			// Only pages 1 to 4 hold an agent in progress. Declining the prompt keeps the wizard
			// open, and on the New path confirming removes the unsaved agent before closing.
			if(tabControl1.SelectedIndex >= 1 && tabControl1.SelectedIndex < 5)
			{
				if(bDirty && MessageBox.Show(labelCloseOK.Text, labelTitle.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
					return;

				if(radioButtonNew.Checked)
				{
					InfoletNews.System.Agents.Remove(currentAgent);
					InfoletNews.System.Agents.Update();
					currentAgent = null;
				}
			}
			Close();
		}
		
		private void buttonAdvanced_Click(object sender, System.EventArgs e)
		{
			// The dialog edits currentAgent directly; bDirty is raised only when the dialog
			// returns OK and reports changes.
			AdvancedSettingsForm form = new AdvancedSettingsForm(currentAgent);

			if(form.ShowDialog() == DialogResult.OK)
			{
				if(form.IsDirty)
				{
					bDirty = true;
				}
			}
			form.Dispose();
		}


		private void buttonRequest_Click(object sender, System.EventArgs e)
		{
			new SourceApplyForm().ShowDialog();
		}

		private void buttonEditSources_Click(object sender, System.EventArgs e)
		{
			SelectRulesForm form = new SelectRulesForm(currentAgent);
			if(form.ShowDialog() == DialogResult.OK)
			{
				if(form.IsDirty)
				{
					bDirty = true;
				}

			}
			form.Dispose();
			
			// Re-entering the page refreshes the sources label and check boxes from whatever the
			// dialog changed.
			tabPage3_Enter(sender, e);
		}

		private void listBoxAgents_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			radioButtonEdit.Checked = true;
		}

		private void radioButtonNew_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateControls();
		}

		private void radioButtonEdit_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateControls();
		}

		private void radioButtonSearch_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateControls();
		}

		private void radioButtonSources_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateControls();
		}

		private void listBoxRemove_VisibleChanged(object sender, System.EventArgs e)
		{
			// The list is rebuilt from the collection each time it becomes visible, so it shows
			// the agents as they are at that moment.
			listBoxRemove.Items.Clear();
			foreach(Agent agent in InfoletNews.System.Agents)
			{
				listBoxRemove.Items.Add(agent.Name);
			}
		}

		private void buttonRemove_Click(object sender, System.EventArgs e)
		{
			if(MessageBox.Show(labelRemoveOK.Text, labelTitle.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return;

			// Each selected name is looked up and removed, and the collection is updated after
			// every removal.
			foreach(string s in listBoxRemove.SelectedItems)
			{
				InfoletNews.System.Agents.Remove(InfoletNews.System.Agents.Find(s));
				InfoletNews.System.Agents.Update();
			}
			bDirty = true;
			Close();
		}

		private void listBoxEdit_VisibleChanged(object sender, System.EventArgs e)
		{
			listBoxEdit.Items.Clear();
			foreach(Agent agent in InfoletNews.System.Agents)
			{
				listBoxEdit.Items.Add(agent.Name);
			}
		}

		private void tabPage4_Enter(object sender, System.EventArgs e)
		{
			if(currentAgent != null)
			{
				textBoxName.Text = currentAgent.Name;
			}
			textBoxName.Focus();
		}

		private void checkBoxSearch_CheckedChanged(object sender, System.EventArgs e)
		{
			currentAgent.IsInternetNewSearch = checkBoxSearch.Checked;
			bDirty = true;
			UpdateControls();
		}

		private void checkBoxSources_CheckedChanged(object sender, System.EventArgs e)
		{
			currentAgent.IsSourceSearch = checkBoxSources.Checked;
			bDirty = true;
			UpdateControls();
		}

		/// <summary>
		/// Copies the agent's flags, sources and languages into the controls. Setting the check
		/// boxes fires their CheckedChanged handlers, which write the same values back and set
		/// bDirty.
		/// </summary>
		private void tabPage3_Enter(object sender, System.EventArgs e)
		{
			labelSources.Text = "";

			checkBoxSearch.Checked = currentAgent.IsInternetNewSearch;
			checkBoxSources.Checked = currentAgent.IsSourceSearch;
			
			// Internet search rules are left out, and the other rule names are joined with ", ".
			foreach(Rule rule in currentAgent.Sources)
			{
				if(!rule.IsInternetNewsSearch)
				{
					if(labelSources.Text == "")
					{
						labelSources.Text += rule.Name;
					}
					else
					{
						labelSources.Text += ", " + rule.Name;
					}
				}
			}

			// When the agent uses all rules, the generic label replaces the list that was just
			// built.
			if(currentAgent.UseAllRules)
			{
				labelSources.Text = labelAllSources.Text;
			}

			checkBoxPopup.Checked = currentAgent.DisplayPopup;
			checkBoxAudio.Checked = currentAgent.PlayAudio;

			// Bits 1, 2, 4 and 8 (InfoletNews.Languages English, French, German, Swedish) map to
			// list items 0 to 3. The items come from labelLanguages in that order.
			checkedListBoxLanguage.SetItemChecked(0, (currentAgent.SearchLanguages & (int)InfoletNews.Languages.English) > 0);
			checkedListBoxLanguage.SetItemChecked(1, (currentAgent.SearchLanguages & (int)InfoletNews.Languages.French) > 0);
			checkedListBoxLanguage.SetItemChecked(2, (currentAgent.SearchLanguages & (int)InfoletNews.Languages.German) > 0);
			checkedListBoxLanguage.SetItemChecked(3, (currentAgent.SearchLanguages & (int)InfoletNews.Languages.Swedish) > 0);

			// If no language bit is set while search is active, only the item for the preferred
			// language is checked. If that language is none of the four, nothing is checked.
			if(
				checkedListBoxLanguage.CheckedIndices.Count == 0
				&& checkBoxSearch.Enabled
				&& checkBoxSearch.Checked)
			{
				checkedListBoxLanguage.SetItemChecked(0, currentAgent.PreferredSearchLanguage == Agent.Language.English);
				checkedListBoxLanguage.SetItemChecked(1, currentAgent.PreferredSearchLanguage == Agent.Language.French);
				checkedListBoxLanguage.SetItemChecked(2, currentAgent.PreferredSearchLanguage == Agent.Language.German);
				checkedListBoxLanguage.SetItemChecked(3, currentAgent.PreferredSearchLanguage == Agent.Language.Swedish);
			}
		}

		/// <summary>
		/// Adds one internet search rule per search language of the agent. Text that is empty after
		/// trimming adds nothing.
		/// </summary>
		private void AddNewSearchRule(string keywords)
		{
			keywords = keywords.Trim();

			if(keywords == "")
				return;

			InfoletNews.System.Sources.Refresh();
			
			foreach(InfoletNews.Languages language in currentAgent.AllSearchLanguages)
			{
				// The rule object comes from InfoletNews.System; the Contains check keeps the
				// agent from listing the same rule twice.
				Rule rule = InfoletNews.System.AddInternetNewsSearchSource(keywords, language);

				if(!currentAgent.Sources.Contains(rule))
				{
					currentAgent.Sources.Add(rule);
				}

				// The rule's interval ends as the lowest among this agent and every agent using
				// the rule. For example, this agent at 30 and another user at 10 gives 10.
				rule.RefreshInterval = currentAgent.RefreshInterval;
				foreach(Agent agent in InfoletNews.System.FindAgentsUsingSource(rule))
				{
					if(agent.RefreshInterval < rule.RefreshInterval)
					{
						rule.RefreshInterval = agent.RefreshInterval;
					}
				}
			}

			InfoletNews.System.Sources.Update();
		}

		/// <summary>
		/// Collapses runs of spaces and splits on single spaces. An input with a leading or
		/// trailing space still yields an empty first or last entry; AddNewSearchRule returns early
		/// on it.
		/// </summary>
		private string[] ExtractSingleSearchWords(string searchWords)
		{
			while(searchWords.IndexOf("  ") != -1)
			{
				searchWords = searchWords.Replace("  ", " ");
			}
			searchWords.Trim();
			return searchWords.Split(' ');
		}
		
		private void buttonSave_Click(object sender, System.EventArgs e)
		{
			// The whole save sequence is tried up to three times. An exception on the first two
			// attempts retries from the start, and one on the third is rethrown.
			for(int i=0; i<3; ++i)
			{
				try
				{
					currentAgent.Name = textBoxName.Text;
					currentAgent.IsInternetNewSearch = checkBoxSearch.Checked && checkBoxSearch.Enabled;

					// With all rules selected, the agent's source list is replaced by a copy of
					// every current source.
					if(currentAgent.UseAllRules && currentAgent.IsSourceSearch)
					{
						currentAgent.Sources.Clear();
						foreach(Rule rule in InfoletNews.System.Sources)
						{
							currentAgent.Sources.Add(rule);
						}
					}

					if(currentAgent.IsInternetNewSearch)
					{
						// Existing internet search rules are dropped and rebuilt. Box 1 and box 2
						// each become one rule, box 3 becomes one rule per word, and box 4 adds no
						// rule.
						currentAgent.Sources.RemoveInternetNewSearch();

						AddNewSearchRule(textBoxSearch1.Text);

						AddNewSearchRule(textBoxSearch2.Text);

						foreach(string keyword in ExtractSingleSearchWords(textBoxSearch3.Text))
						{
							AddNewSearchRule(keyword);
						}


					}

					// After the rules change, the system-wide clean-up and refresh run, then both
					// collections are written and the form closes.
					InfoletNews.System.TurnOffUnusedNewSearchRules();
					InfoletNews.System.RefreshRunningRules();
					InfoletNews.System.Sources.Update();
					InfoletNews.System.Agents.Update();
					Close();
					break;
				}
				catch(Exception ex)
				{
					if(i == 2)
					{
						throw ex;
					}
					else
					{
						continue;
					}
				}
			}
		}

		private void Wizard_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// RejectChanges runs on every close, including after Save has already called Update.
			InfoletNews.System.Agents.RejectChanges();
		}

		private void tabPage6_Enter(object sender, System.EventArgs e)
		{
			UpdateControls();
		}

		private void tabPage7_Enter(object sender, System.EventArgs e)
		{
			// Only agents marked Valid are offered for editing.
			listBoxEdit.Items.Clear();
			foreach(Agent agent in InfoletNews.System.Agents)
			{
				if(agent.Valid)
				{
					listBoxEdit.Items.Add(agent.Name);
				}
			}

			// Set the selected agent
			if(currentAgent != null)
			{
				// FindStringExact returns -1 when the name is not listed, which leaves nothing
				// selected and keeps Next disabled.
				listBoxEdit.SelectedIndex = listBoxEdit.FindStringExact(currentAgent.Name);
			}
			else
			{
				// With no agent loaded, the selection falls back to the name tabPage7_Leave stored
				// in Options.
				Agent wizardAgent = InfoletNews.System.Agents.Find(InfoletNews.Options.WizardAgent);
				
				if(wizardAgent != null)
				{
					listBoxEdit.SelectedIndex = listBoxEdit.FindStringExact(wizardAgent.Name);
				}

			}

			listBoxEdit.Focus();
			UpdateControls();
		}

		private void listBoxEdit_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateControls();
		}

		private void listBoxRemove_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateControls();
		}

		private void tabPage2_Enter(object sender, System.EventArgs e)
		{
			// Parses the filter back into the four boxes. The first three groups match lazily up
			// to the next ") AND (", and the last group takes the rest. If the filter does not
			// match, every group is empty and the boxes end up empty.
			System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"(?<string1>\(.+?\)) AND (?<string2>\(.+?\)) AND (?<string3>\(.+?\)) AND (?<string4>\(.+\))");

			System.Text.RegularExpressions.Match match = reg.Match(currentAgent.Filter);
			
			string s1 = match.Groups["string1"].Value;
			if(s1 == "(*)")
			{
				textBoxSearch1.Text = "";
			}
			else
			{
				// Removing brackets, quotes and the joining AND turns ("a" AND "b") back into "a
				// b".
				textBoxSearch1.Text = s1.Replace("(", "").Replace(")", "").Replace(@"""", "").Replace(" AND ", " ");
			}

			string s2 = match.Groups["string2"].Value;
			if(s2 == "(*)")
			{
				textBoxSearch2.Text = "";
			}
			else
			{
				textBoxSearch2.Text = s2.Replace("(", "").Replace(")", "").Replace(@"""", "");
			}
			
			string s3 = match.Groups["string3"].Value;
			if(s3 == "(*)")
			{
				textBoxSearch3.Text = "";
			}
			else
			{
				// Strips the fixed prefix that BuildSearchExpression puts in front of the OR
				// group.
				string s = s3.Replace(@"(""INTERNET_SEARCH_*"" WITH *) OR ", "");

				textBoxSearch3.Text = s.Replace("(", "").Replace(")", "").Replace(@"""", "").Replace(" OR ", " ");
			}

			string s4 = match.Groups["string4"].Value;
			if(s4 == "(*)")
			{
				textBoxSearch4.Text = "";
			}
			else
			{
				textBoxSearch4.Text = s4.Replace("(", "").Replace(")", "").Replace(@"""", "").Replace(" AND ", " ").Replace("NOT ", "");
			}
		}

		private void tabPage2_Leave(object sender, System.EventArgs e)
		{
			// Leaving the search page is where the boxes are stored into the agent and the filter
			// is switched on.
			currentAgent.Filter = BuildSearchExpression();
			currentAgent.FilterOn = true;
		}

		/// <summary>
		/// Records the chosen mode so Wizard_Load reselects it next time.
		/// </summary>
		private void tabPage1_Leave(object sender, System.EventArgs e)
		{
			if(radioButtonNew.Checked)
			{
				InfoletNews.Options.WizardIndex = 0;
				InfoletNews.Options.Save();
			}
			else if(radioButtonEdit.Checked)
			{
				InfoletNews.Options.WizardIndex = 1;
				InfoletNews.Options.Save();
			}
			else if(radioButtonRemove.Checked)
			{
				InfoletNews.Options.WizardIndex = 2;
				InfoletNews.Options.Save();
			}
		}

		private void tabPage7_Leave(object sender, System.EventArgs e)
		{
			// Remembers the selected name so tabPage7_Enter can reselect it when no agent is
			// loaded.
			InfoletNews.Options.WizardAgent = listBoxEdit.Text;
			InfoletNews.Options.Save();
		}

		private void tabPage1_Enter(object sender, System.EventArgs e)
		{
		
		}

		private void textBoxName_TextChanged(object sender, System.EventArgs e)
		{
			// Enables Save directly as well as raising bDirty, since this handler does not call
			// UpdateControls.
			buttonSave.Enabled = textBoxName.Text.Trim().Length > 0;
			bDirty = true;
		}

		/// <summary>
		/// Shared handler for controls whose only effect is to mark the agent as changed.
		/// </summary>
		private void wizard_Dirty(object sender, System.EventArgs e)
		{
			bDirty = true;
		}

		private void textBoxNameNew_TextChanged(object sender, System.EventArgs e)
		{
			UpdateControls();
			bDirty = true;
		}

		private void checkBoxPopup_CheckedChanged(object sender, System.EventArgs e)
		{
			currentAgent.DisplayPopup = checkBoxPopup.Checked;
			bDirty = true;
			UpdateControls();
		}

		private void checkBoxAudio_CheckedChanged(object sender, System.EventArgs e)
		{
			currentAgent.PlayAudio = checkBoxAudio.Checked;
			bDirty = true;
			UpdateControls();
		}

		private void checkedListBoxLanguage_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Rebuilds the language mask from the checked items, replacing the agent's old value.
			// Items 0 and 2 checked give English | German, which is 1 | 4 = 5.
			int searchLanguages = 0;
			foreach(int currIndex in checkedListBoxLanguage.CheckedIndices)
			{
				switch(currIndex)
				{
					case 0:
						searchLanguages |= (int)InfoletNews.Languages.English;
						break;
					case 1:
						searchLanguages |= (int)InfoletNews.Languages.French;
						break;
					case 2:
						searchLanguages |= (int)InfoletNews.Languages.German;
						break;
					case 3:
						searchLanguages |= (int)InfoletNews.Languages.Swedish;
						break;
				}
			}

			currentAgent.SearchLanguages = searchLanguages;

			UpdateControls();
		}
		#region IsDirty
		/// <summary>
		/// Reports to the caller whether an agent was edited or removed during the session.
		/// </summary>
		public bool IsDirty
		{
			get { return bDirty; }
		}
		#endregion
	}
}

using System;
using System.Windows.Forms;
using Sollanor.CallaDex;

namespace InfoletNewsWizard
{
	/// <summary>
	/// Adds an RSS feed as a source on OK: the feed is read first, and a blank name takes the
	/// feed's channel title. A feed that cannot be read gives a message and keeps the dialog open.
	/// </summary>
	public class NewRssFeed : NewSourceForm
	{
		public NewRssFeed()
		{
			Text = "New RSS feed";
			// OK closes the dialog only once the source is added.
			buttonOK.DialogResult = DialogResult.None;
			buttonOK.Click += new EventHandler(buttonOK_Click);
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			try
			{
				RSS rss = new RSS();
				rss.Parse(textBoxUrl.Text.Trim());
				if(textBoxName.Text.Trim() == "")
				{
					textBoxName.Text = rss.ChannelTitle;
				}
				AddSource();
				DialogResult = DialogResult.OK;
			}
			catch(Exception err)
			{
				MessageBox.Show(err.Message, Text);
			}
		}
	}

	/// <summary>
	/// The wizard's request for a source that the agent should search: added as an RSS feed.
	/// </summary>
	public class SourceApplyForm : NewRssFeed
	{
		public SourceApplyForm()
		{
			Text = "Request a source";
		}
	}
}

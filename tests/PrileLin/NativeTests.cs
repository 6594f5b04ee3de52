using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using BribeNia;
using PrileLin;
using Xunit;
using Infolet = Sollanor.CallaDex.Infolet;

namespace Tests
{
	/// <summary>The Win32 calls of the tray program (stubs/native through InfoletNews.exe.config).</summary>
	[Collection("InfoletNews settings")]
	public class PrileLinNativeTests
	{
		// A hidden popup shows the headline risen out of the bottom right corner of the screen's work area
		// (SystemParametersInfo, ShowWindow, SetWindowPos); its stop button hides it (ShowWindow).
		[Fact]
		public void PopupRisesInWorkAreaCornerAndStopHidesIt()
		{
			InfoletNews.Options.AlertLocation = (int)OptionsForm.InfoletPopupLocations.BottomRight;
			InfoletPopupForm popup = new InfoletPopupForm();
			popup.Show();
			popup.Hide();
			Infolet infolet = new Infolet();
			infolet.Title = "Headline";
			popup.ShowInfolet(infolet, false);
			DateTime end = DateTime.Now.AddSeconds(5);
			while (DateTime.Now < end && !(popup.Visible && popup.Height > 60))
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
			try
			{
				Rectangle area = Screen.PrimaryScreen.WorkingArea;
				Assert.True(popup.Visible);
				Assert.Equal(area.Right, popup.Right);
				Assert.InRange(popup.Bottom, area.Bottom - 2, area.Bottom + 2);
				((Button)popup.Controls.Find("buttonStop", true)[0]).PerformClick();
				Assert.False(popup.Visible);
			}
			finally
			{
				popup.Close();
			}
		}
	}
}

/*
 * Shows queued news items one at a time in a borderless, topmost popup that slides in at a corner
 * of the desktop work area and slides out again. Callers enqueue items with ShowInfolet into a
 * synchronized queue. A worker thread started on Load dequeues each item, uses Invoke to run
 * UpdatePopup and then ShowUp on the UI thread, waits, and then calls HideDown repeatedly. Mouse
 * enter and leave events on the form and every child control set m_bHold, which keeps the popup
 * open, while the close button sets m_bClose, which ends the current item and empties the queue.
 * Kill runs on closing and disposal and aborts the worker.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;
using System.Diagnostics;
using System.Web; 
using System.Resources; 
using System.Text;
using Sollanor.CallaDex;
using BribeNia;

namespace PrileLin
{
	public class InfoletPopupForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Pairs an item with its own play-sound choice, so each queued entry keeps the setting it
		/// was enqueued with.
		/// </summary>
		private class PopupPackage
		{
			public Infolet infolet;
			public bool bPlaySound;
			public PopupPackage(Infolet infolet, bool bPlaySound)
			{
				this.infolet=infolet;
				this.bPlaySound=bPlaySound;
			}
		}
		
		private const int SPI_GETWORKAREA			=48;
		/// <summary>
		/// Flags for the winmm PlaySound call; this class passes only Synchronously.
		/// </summary>
		public enum PlaySoundFlag
		{
			Synchronously	=0x00000000,
			Asynchronously	=0x00000001,
			NoDefault		=0x00000002,
			Memory			=0x00000004,
			Loop			=0x00000008,
			NoStop			=0x00000010,
			NoWait			=0x00002000,
			Alias			=0x00010000,
			AliasId			=0x00110000,
			Filename		=0x00020000,
			Resource		=0x00040004,
			Purge			=0x00000040,
			Application		=0x00000080
		}
		private struct RECT
		{
			public int Left, Top, Right, Bottom;
		}

		[DllImport("user32.dll")]
		static extern int SystemParametersInfo( int uAction, int uParam, ref RECT lpvParam, int fuWinIni );
 
		/// <summary>
		/// Asks Windows for the desktop work area (the screen minus bars such as the taskbar) and
		/// turns the edge-based RECT into a Rectangle; for example, edges 0 and 1280 give X 0 and
		/// Width 1280.
		/// </summary>
		private Rectangle GetScreenWorkingArea()
		{
			RECT rect		= new RECT();
			int fuWinIni	=0;
			SystemParametersInfo(SPI_GETWORKAREA,0,ref rect,fuWinIni);
			return new Rectangle(rect.Left, rect.Top, rect.Right-rect.Left, rect.Bottom-rect.Top);
		}
		
		const int SW_SHOWNOACTIVATE = 4;
		const int SW_HIDE			= 0;
		const int SWP_NOACTIVATE	= 0x10;
		const int HWND_TOPMOST		= -1;
		[DllImport("User32.dll")] 
		public static extern int ShowWindow(IntPtr hWnd, int cmdShow); 
		[DllImport("User32.dll")] 
		public static extern bool SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int X, int Y,
			int cx, int cy, int uFlags); 
		[DllImport("winmm.dll", ExactSpelling=true, CharSet=CharSet.Ansi)]
		public static extern int PlaySound(
			string pszSound, int hmod, PlaySoundFlag fdwSound);

		/// <summary>
		/// ShowInfolet fills this from any thread and the worker thread drains it, hence the
		/// synchronized wrapper.
		/// </summary>
		Queue queue=Queue.Synchronized(new Queue());
		private System.Windows.Forms.Label labelShortText;
		private System.Windows.Forms.Panel panelBorder;
		private System.Windows.Forms.PictureBox pictureBoxCallaDexIcon;
		private System.Windows.Forms.LinkLabel linkLabelTitleUrl;
		private System.Windows.Forms.PictureBox pictureBoxSollanor;
		private System.Windows.Forms.Button buttonStop;
		private System.Windows.Forms.PictureBox pictureBoxEmail;
		private System.Windows.Forms.LinkLabel linkLabelWwwSollanorCom;
		private System.ComponentModel.Container components = null;
		private Thread thread=null;
		/// <summary>
		/// Enqueues one item without sound; it appears only after Load has started the worker
		/// thread. Setting Left to 10000 keeps the form off screen until ShowUp positions it.
		/// </summary>
		public InfoletPopupForm(string url,string title, string shortText)
		{
			InitializeComponent();
			TopMost=true;
			Left=10000;
			Infolet i=new Infolet();
			i.Url		=url;
			i.Title		=title;
			i.ShortText	=shortText;
			ShowInfolet(i, false);

		}

		public InfoletPopupForm()
		{
			InitializeComponent();
			TopMost=true;
			Left=10000;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Stops the worker thread through Kill before releasing the components.
			if( disposing )
			{
				Kill();
				if(components != null)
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(InfoletPopupForm));
			this.labelShortText = new System.Windows.Forms.Label();
			this.panelBorder = new System.Windows.Forms.Panel();
			this.linkLabelWwwSollanorCom = new System.Windows.Forms.LinkLabel();
			this.pictureBoxEmail = new System.Windows.Forms.PictureBox();
			this.buttonStop = new System.Windows.Forms.Button();
			this.pictureBoxSollanor = new System.Windows.Forms.PictureBox();
			this.linkLabelTitleUrl = new System.Windows.Forms.LinkLabel();
			this.pictureBoxCallaDexIcon = new System.Windows.Forms.PictureBox();
			this.panelBorder.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelShortText
			// 
			this.labelShortText.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.labelShortText.BackColor = System.Drawing.SystemColors.Info;
			this.labelShortText.Location = new System.Drawing.Point(8, 24);
			this.labelShortText.Name = "labelShortText";
			this.labelShortText.Size = new System.Drawing.Size(312, 38);
			this.labelShortText.TabIndex = 0;
			this.labelShortText.Text = "FORT WORTH, Texas (AP) - Searchers said a 2-foot-long section of one of Columbia\'" +
				"s wings found near Fort Worth is the most significant discovery yet in the";
			this.labelShortText.MouseEnter += new System.EventHandler(this.InfoletPopupForm_MouseEnter);
			this.labelShortText.MouseLeave += new System.EventHandler(this.InfoletPopupForm_MouseLeave);
			// 
			// panelBorder
			// 
			this.panelBorder.Anchor = ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.panelBorder.BackColor = System.Drawing.SystemColors.Info;
			this.panelBorder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelBorder.Controls.Add(this.linkLabelWwwSollanorCom);
			this.panelBorder.Controls.Add(this.pictureBoxEmail);
			this.panelBorder.Controls.Add(this.buttonStop);
			this.panelBorder.Controls.Add(this.pictureBoxSollanor);
			this.panelBorder.Controls.Add(this.labelShortText);
			this.panelBorder.Controls.Add(this.linkLabelTitleUrl);
			this.panelBorder.Controls.Add(this.pictureBoxCallaDexIcon);
			this.panelBorder.Location = new System.Drawing.Point(0, 0);
			this.panelBorder.Name = "panelBorder";
			this.panelBorder.Size = new System.Drawing.Size(328, 80);
			this.panelBorder.TabIndex = 1;
			this.panelBorder.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
			this.panelBorder.MouseEnter += new System.EventHandler(this.InfoletPopupForm_MouseEnter);
			this.panelBorder.MouseLeave += new System.EventHandler(this.InfoletPopupForm_MouseLeave);
			// 
			// linkLabelWwwSollanorCom
			// 
			this.linkLabelWwwSollanorCom.Location = new System.Drawing.Point(32, 64);
			this.linkLabelWwwSollanorCom.Name = "linkLabelWwwSollanorCom";
			this.linkLabelWwwSollanorCom.Size = new System.Drawing.Size(208, 23);
			this.linkLabelWwwSollanorCom.TabIndex = 6;
			this.linkLabelWwwSollanorCom.TabStop = true;
			this.linkLabelWwwSollanorCom.Text = "www.vendor.example";
			this.linkLabelWwwSollanorCom.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.linkLabelWwwSollanorCom.Visible = false;
			this.linkLabelWwwSollanorCom.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelWwwSollanorCom_LinkClicked);
			this.linkLabelWwwSollanorCom.MouseEnter += new System.EventHandler(this.InfoletPopupForm_MouseEnter);
			this.linkLabelWwwSollanorCom.MouseLeave += new System.EventHandler(this.InfoletPopupForm_MouseLeave);
			// 
			// pictureBoxEmail
			// 
			this.pictureBoxEmail.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxEmail.Image")));
			this.pictureBoxEmail.Location = new System.Drawing.Point(8, 64);
			this.pictureBoxEmail.Name = "pictureBoxEmail";
			this.pictureBoxEmail.Size = new System.Drawing.Size(15, 12);
			this.pictureBoxEmail.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBoxEmail.TabIndex = 5;
			this.pictureBoxEmail.TabStop = false;
			this.pictureBoxEmail.Click += new System.EventHandler(this.pictureBoxEmail_Click);
			this.pictureBoxEmail.MouseEnter += new System.EventHandler(this.InfoletPopupForm_MouseEnter);
			this.pictureBoxEmail.MouseLeave += new System.EventHandler(this.InfoletPopupForm_MouseLeave);
			// 
			// buttonStop
			// 
			this.buttonStop.BackColor = System.Drawing.SystemColors.Info;
			this.buttonStop.Location = new System.Drawing.Point(304, 8);
			this.buttonStop.Name = "buttonStop";
			this.buttonStop.Size = new System.Drawing.Size(16, 16);
			this.buttonStop.TabIndex = 4;
			this.buttonStop.Text = "x";
			this.buttonStop.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
			this.buttonStop.MouseEnter += new System.EventHandler(this.InfoletPopupForm_MouseEnter);
			this.buttonStop.MouseLeave += new System.EventHandler(this.InfoletPopupForm_MouseLeave);
			// 
			// pictureBoxSollanor
			// 
			this.pictureBoxSollanor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pictureBoxSollanor.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxSollanor.Image")));
			this.pictureBoxSollanor.Location = new System.Drawing.Point(250, 64);
			this.pictureBoxSollanor.Name = "pictureBoxSollanor";
			this.pictureBoxSollanor.Size = new System.Drawing.Size(73, 12);
			this.pictureBoxSollanor.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBoxSollanor.TabIndex = 3;
			this.pictureBoxSollanor.TabStop = false;
			this.pictureBoxSollanor.Click += new System.EventHandler(this.pictureBox2_Click);
			this.pictureBoxSollanor.MouseEnter += new System.EventHandler(this.InfoletPopupForm_MouseEnter);
			this.pictureBoxSollanor.MouseLeave += new System.EventHandler(this.InfoletPopupForm_MouseLeave);
			// 
			// linkLabelTitleUrl
			// 
			this.linkLabelTitleUrl.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.linkLabelTitleUrl.DisabledLinkColor = System.Drawing.SystemColors.ControlText;
			this.linkLabelTitleUrl.Location = new System.Drawing.Point(32, 8);
			this.linkLabelTitleUrl.Name = "linkLabelTitleUrl";
			this.linkLabelTitleUrl.Size = new System.Drawing.Size(264, 15);
			this.linkLabelTitleUrl.TabIndex = 2;
			this.linkLabelTitleUrl.TabStop = true;
			this.linkLabelTitleUrl.Text = "Crucial section of Columbia wing found in Texas";
			this.linkLabelTitleUrl.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			this.linkLabelTitleUrl.MouseEnter += new System.EventHandler(this.InfoletPopupForm_MouseEnter);
			this.linkLabelTitleUrl.MouseLeave += new System.EventHandler(this.InfoletPopupForm_MouseLeave);
			// 
			// pictureBoxCallaDexIcon
			// 
			this.pictureBoxCallaDexIcon.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxCallaDexIcon.Image")));
			this.pictureBoxCallaDexIcon.Location = new System.Drawing.Point(8, 8);
			this.pictureBoxCallaDexIcon.Name = "pictureBoxCallaDexIcon";
			this.pictureBoxCallaDexIcon.Size = new System.Drawing.Size(16, 16);
			this.pictureBoxCallaDexIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBoxCallaDexIcon.TabIndex = 1;
			this.pictureBoxCallaDexIcon.TabStop = false;
			this.pictureBoxCallaDexIcon.Click += new System.EventHandler(this.pictureBoxCallaDexIcon_Click);
			this.pictureBoxCallaDexIcon.MouseEnter += new System.EventHandler(this.InfoletPopupForm_MouseEnter);
			this.pictureBoxCallaDexIcon.MouseLeave += new System.EventHandler(this.InfoletPopupForm_MouseLeave);
			// 
			// InfoletPopupForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(328, 80);
			this.Controls.Add(this.panelBorder);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "InfoletPopupForm";
			this.ShowInTaskbar = false;
			this.Text = "InfoletNews News Alert";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.InfoletPopupForm_Closing);
			this.Load += new System.EventHandler(this.Form1_Load);
			this.MouseEnter += new System.EventHandler(this.InfoletPopupForm_MouseEnter);
			this.MouseLeave += new System.EventHandler(this.InfoletPopupForm_MouseLeave);
			this.panelBorder.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Only queues the item; the worker shows it after any popup already on screen, polling
		/// about once a second when idle.
		/// </summary>
		public void ShowInfolet(Infolet i, bool bPlaySound)
		{
			queue.Enqueue(new PopupPackage(i, bPlaySound));
		}
		private delegate void UpdatePopupDelegate(PopupPackage i);
		private delegate void UpdateLocationDelegate();

		/// <summary>
		/// These read the shared options on every access, so a changed setting applies to the next
		/// popup or hide step.
		/// </summary>
		private bool ShowAlerts
		{
			get
			{
				return InfoletNews.Options.ShowAlerts;
			}
		}
		private bool PlaySounds
		{
			get
			{
				return InfoletNews.Options.PlaySound;
			}
		}
		private OptionsForm.InfoletPopupLocations InfoletPopupLocation
		{

			get
			{
				return (OptionsForm.InfoletPopupLocations) InfoletNews.Options.AlertLocation;
			}
		}

		/// <summary>
		/// Link target of the current item; UpdatePopup always leaves it non-null, and empty when
		/// the item had none.
		/// </summary>
		private string url=null;
		private void UpdatePopup(PopupPackage p)
		{
			Infolet i=p.infolet;
			if(i.Url!=null && (i.Url.StartsWith("http://")||i.Url.StartsWith("ftp://")))
				linkLabelTitleUrl.Enabled=true;
			else
				linkLabelTitleUrl.Enabled=false;

			// Title must be non-null here, since it is trimmed directly.
			linkLabelTitleUrl.Text=i.Title.Trim();
			url=i.Url;
			if(url==null)
				url="";
			if(i.ShortText==null)
				labelShortText.Text="";
			else
				labelShortText.Text=i.ShortText;
			// Importance values above 0.51 and up to 0.52 encode a text colour: the position
			// within the band, 0 to 1, is scaled to a 24-bit RGB number whose top byte is red. For
			// instance, if imp came to exactly 0.25, col is 4194304 (0x400000), giving red 64,
			// green 0, blue 0.
			if(i.Importance>0.51 && i.Importance<=0.52)
			{
				double imp=(i.Importance-0.51)* 100;
				int col=(int)(imp*256*256*256);
				int r=(col & 0xff0000) >> 16;
				int g=(col & 0x00ff00) >> 8;
				int b=(col & 0x0000ff);
				labelShortText.ForeColor=Color.FromArgb(r,g,b);
			}
			else
				labelShortText.ForeColor=Color.FromKnownColor(KnownColor.ControlText);

			// Kept for the e-mail body; bPlaySound is read by ShowUp.
			source=i.Source;
			foundAt=i.FoundAt;
			bPlaySound=p.bPlaySound;
		}
		/// <summary>
		/// Full popup height in pixels, measured once in Form1_Load; both slide animations move 2
		/// pixels per step for originalHeight/2 steps.
		/// </summary>
		int originalHeight;
		private void InternalThread()
		{
			while(true)
			{
				if(queue.Count > 0)
				{
					PopupPackage i=(PopupPackage)queue.Dequeue();
					if(InvokeRequired)
					{
						// Invoke blocks until the UI thread has run each call, so the content is
						// set before ShowUp slides the window in; both branches make the same
						// calls.
						this.Invoke(new UpdatePopupDelegate(UpdatePopup), new object[] {i});
						this.Invoke(new UpdateLocationDelegate(ShowUp));
					}
					else
					{
						this.Invoke(new UpdatePopupDelegate(UpdatePopup), i);
						this.Invoke(new UpdateLocationDelegate(ShowUp));
					}
					// Shows the item for four seconds, then tries to hide it once a second.
					// HideDown returns early and leaves the popup up while the pointer is over it,
					// and this loop repeats until the pointer has left or close is requested.
					Thread.Sleep(4000);
					while(true)
					{
						Thread.Sleep(1000);
						if(InvokeRequired)
						{
							this.Invoke(new UpdateLocationDelegate(HideDown));
						}
						else
						{
							this.Invoke(new UpdateLocationDelegate(HideDown));
						}
						if (!m_bHold || m_bClose)
							break;
					}
					Thread.Sleep(200);
					// Turning alerts off or pressing the close button drops every waiting item;
					// m_bClose is reset so the next item can show.
					if(!ShowAlerts || m_bClose)
					{
						queue.Clear();
						m_bClose=false;
					}
				}
				else
				{
					Thread.Sleep(1000);
				}
			}
		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
			Left=10000;
			// Measured before ShowUp moves any control; with the designer's logo size (top 64,
			// height 12) this is 81.
			originalHeight=pictureBoxSollanor.Bottom + 5;
			// Starts hidden; the worker thread and ShowUp make it visible.
			Hide();
			TopMost=true;
			thread=new Thread(new ThreadStart(this.InternalThread));
			thread.Start();
		}

		private void ShowUp()
		{
			Rectangle r=GetScreenWorkingArea();
			try
			{
				bool bDown=true;
				ShowWindow(Handle, SW_SHOWNOACTIVATE);
				switch(InfoletPopupLocation)
				{
					// For bottom corners the window starts one pixel above the work-area bottom,
					// and its Top moves up as it grows. Controls stay anchored to the top at their
					// designer offsets.
					case OptionsForm.InfoletPopupLocations.BottomRight:
					{
						Height=0;
						Left=r.Right-Width;
						Top=r.Bottom-1;
						bDown=true;
						pictureBoxSollanor.Anchor|=AnchorStyles.Top;
						pictureBoxSollanor.Anchor&=~AnchorStyles.Bottom;
						linkLabelTitleUrl.Anchor|=AnchorStyles.Top;
						linkLabelTitleUrl.Anchor&=~AnchorStyles.Bottom;
						labelShortText.Anchor|=AnchorStyles.Top;
						labelShortText.Anchor&=~AnchorStyles.Bottom;
						pictureBoxCallaDexIcon.Anchor|=AnchorStyles.Top;
						pictureBoxCallaDexIcon.Anchor&=~AnchorStyles.Bottom;
						buttonStop.Anchor|=AnchorStyles.Top;
						buttonStop.Anchor&=~AnchorStyles.Bottom;
						pictureBoxSollanor.Top=64;
						linkLabelTitleUrl.Top=8;
						labelShortText.Top=24;
						pictureBoxCallaDexIcon.Top=8;
						buttonStop.Top=8;
						linkLabelWwwSollanorCom.Top=64;
						pictureBoxEmail.Top=64;
						linkLabelWwwSollanorCom.Anchor|=AnchorStyles.Top;
						linkLabelWwwSollanorCom.Anchor&=~AnchorStyles.Bottom;
						pictureBoxEmail.Anchor|=AnchorStyles.Top;
						pictureBoxEmail.Anchor&=~AnchorStyles.Bottom;
						break;
					}
					case OptionsForm.InfoletPopupLocations.BottomLeft:
					{
						Height=0;
						Left=r.Left;
						Top=r.Bottom-1;
						pictureBoxSollanor.Anchor|=AnchorStyles.Top;
						pictureBoxSollanor.Anchor&=~AnchorStyles.Bottom;
						linkLabelTitleUrl.Anchor|=AnchorStyles.Top;
						linkLabelTitleUrl.Anchor&=~AnchorStyles.Bottom;
						labelShortText.Anchor|=AnchorStyles.Top;
						labelShortText.Anchor&=~AnchorStyles.Bottom;
						pictureBoxCallaDexIcon.Anchor|=AnchorStyles.Top;
						pictureBoxCallaDexIcon.Anchor&=~AnchorStyles.Bottom;
						buttonStop.Anchor|=AnchorStyles.Top;
						buttonStop.Anchor&=~AnchorStyles.Bottom;
						pictureBoxSollanor.Top=64;
						linkLabelTitleUrl.Top=8;
						labelShortText.Top=24;
						pictureBoxCallaDexIcon.Top=8;
						buttonStop.Top=8;
						bDown=true;
						linkLabelWwwSollanorCom.Top=64;
						pictureBoxEmail.Top=64;
						linkLabelWwwSollanorCom.Anchor|=AnchorStyles.Top;
						linkLabelWwwSollanorCom.Anchor&=~AnchorStyles.Bottom;
						pictureBoxEmail.Anchor|=AnchorStyles.Top;
						pictureBoxEmail.Anchor&=~AnchorStyles.Bottom;
						break;
					}
					// For top corners the window grows downward from the work-area top. Controls
					// are anchored to the bottom and start originalHeight above their designer
					// offsets, so they slide down into view with the bottom edge; with
					// originalHeight 81 the title starts at 8 − 81 = −73.
					case OptionsForm.InfoletPopupLocations.TopRight:
					{
						Height=0;
						Left=r.Right-Width;
						Top=r.Top;
						bDown=false;
						pictureBoxSollanor.Anchor&=~AnchorStyles.Top;
						pictureBoxSollanor.Anchor|=AnchorStyles.Bottom;
						pictureBoxSollanor.Top=64-originalHeight;
						linkLabelTitleUrl.Anchor&=~AnchorStyles.Top;
						linkLabelTitleUrl.Anchor|=AnchorStyles.Bottom;
						linkLabelTitleUrl.Top=8-originalHeight;
						labelShortText.Anchor&=~AnchorStyles.Top;
						labelShortText.Anchor|=AnchorStyles.Bottom;
						labelShortText.Top=24-originalHeight;
						pictureBoxCallaDexIcon.Anchor&=~AnchorStyles.Top;
						pictureBoxCallaDexIcon.Anchor|=AnchorStyles.Bottom;
						pictureBoxCallaDexIcon.Top=8-originalHeight;
						buttonStop.Anchor&=~AnchorStyles.Top;
						buttonStop.Anchor|=AnchorStyles.Bottom;
						buttonStop.Top=8-originalHeight;
						linkLabelWwwSollanorCom.Top=64-originalHeight;
						pictureBoxEmail.Top=64-originalHeight;
						linkLabelWwwSollanorCom.Anchor&=~AnchorStyles.Top;
						linkLabelWwwSollanorCom.Anchor|=AnchorStyles.Bottom;
						pictureBoxEmail.Anchor&=~AnchorStyles.Top;
						pictureBoxEmail.Anchor|=AnchorStyles.Bottom;
						break;
					}
					case OptionsForm.InfoletPopupLocations.TopLeft:
					{
						Height=0;
						Left=r.Left;
						Top=r.Top;
						bDown=false;
						pictureBoxSollanor.Anchor&=~AnchorStyles.Top;
						pictureBoxSollanor.Anchor|=AnchorStyles.Bottom;
						pictureBoxSollanor.Top=64-originalHeight;
						linkLabelTitleUrl.Anchor&=~AnchorStyles.Top;
						linkLabelTitleUrl.Anchor|=AnchorStyles.Bottom;
						linkLabelTitleUrl.Top=8-originalHeight;
						labelShortText.Anchor&=~AnchorStyles.Top;
						labelShortText.Anchor|=AnchorStyles.Bottom;
						labelShortText.Top=24-originalHeight;
						pictureBoxCallaDexIcon.Anchor&=~AnchorStyles.Top;
						pictureBoxCallaDexIcon.Anchor|=AnchorStyles.Bottom;
						pictureBoxCallaDexIcon.Top=8-originalHeight;
						buttonStop.Anchor&=~AnchorStyles.Top;
						buttonStop.Anchor|=AnchorStyles.Bottom;
						buttonStop.Top=8-originalHeight;
						linkLabelWwwSollanorCom.Top=64-originalHeight;
						pictureBoxEmail.Top=64-originalHeight;
						linkLabelWwwSollanorCom.Anchor&=~AnchorStyles.Top;
						linkLabelWwwSollanorCom.Anchor|=AnchorStyles.Bottom;
						pictureBoxEmail.Anchor&=~AnchorStyles.Top;
						pictureBoxEmail.Anchor|=AnchorStyles.Bottom;
						break;
					}
				}
			

				ShowWindow(Handle, SW_SHOWNOACTIVATE);
				// HWND_TOPMOST with SWP_NOACTIVATE keeps the popup above other windows without
				// taking focus.
				SetWindowPos(Handle, HWND_TOPMOST, 
					Left, Top, Width, 0, SWP_NOACTIVATE);
				if(bPlaySound)
				{
					// Played on its own thread because the call is synchronous and would otherwise
					// stall the slide animation.
					new Thread(new ThreadStart(this.PlaySound)).Start();
				}

				int times;
				// With originalHeight 81 this is 40 steps of 2 pixels, so the window ends 80
				// pixels tall; for bottom corners Top moves from r.Bottom − 1 to r.Bottom − 81.
				times=originalHeight/2;
				
				while(times-- !=0)
				{
					Height+=2;
					if(bDown)
						Top-=2;
					Refresh();
				}
			} 
			catch(Exception)
			{
				// Any failure while placing or animating leaves the popup hidden.
				Hide();
			}
		}
		private void PlaySound()
		{
			PlaySound("DeviceConnect", 0, PlaySoundFlag.Synchronously);
		}

		/// <summary>
		/// Opens a site chosen by UI language: Swedish ("sv") gets its own address, and any other
		/// language gets the default one.
		/// </summary>
		private void linkLabelWwwSollanorCom_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Hide();
			string code=System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
			switch(code)
			{
				case "sv":
					Process.Start("http://www.newsalert-se.example");
					break;
				default:
					Process.Start("http://newsalert.example");
					break;
			}
		}

		/// <summary>
		/// Encodes the text as ISO-8859-1 bytes, and swaps + for %20 so spaces appear as %20 in the
		/// mailto link.
		/// </summary>
		private string EncodeText(string text)
		{
			byte[] byteData = System.Text.Encoding.GetEncoding("iso-8859-1").GetBytes(text);
			return HttpUtility.UrlEncode(byteData).Replace("+","%20");
		}
		private void pictureBoxEmail_Click(object sender, System.EventArgs e)
		{
			Hide();

			// Builds a mailto link with no recipient. The subject is the title; the body holds the
			// title, short text, link and a source line, separated by encoded CR LF pairs. The
			// link is encoded with the default UrlEncode, unlike the other parts.
			Process.Start("mailto:?subject=" 
				+ EncodeText(linkLabelTitleUrl.Text) 
				+ "&body=" 
				+ EncodeText(linkLabelTitleUrl.Text)
				+ "%0d%0a%0d%0a"
				+ EncodeText(labelShortText.Text)
				+ "%0d%0a%0d%0a"
				+ HttpUtility.UrlEncode(url)
				+ "%0d%0a%0d%0a"
				+ EncodeText("Source: InfoletNews - www.newsalert.example - "+source+" - "+foundAt.ToShortTimeString()));
		}
		string source;
		DateTime foundAt;
		private void buttonStop_Click(object sender, System.EventArgs e)
		{

			// Hides at once and flags the worker, which leaves its hide loop, clears the queue and
			// resets the flag.
			ShowWindow(Handle, SW_HIDE);
			m_bClose=true;
		}
		bool m_bHold;
		bool m_bClose;
		/// <summary>
		/// Every control forwards its enter and leave events here, so hovering anywhere on the
		/// popup holds it open.
		/// </summary>
		private void InfoletPopupForm_MouseEnter(object sender, System.EventArgs e)
		{
			m_bHold=true;
		}

		private void InfoletPopupForm_MouseLeave(object sender, System.EventArgs e)
		{
			m_bHold=false;
		}

		private void InfoletPopupForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			Kill();
		}

		/// <summary>
		/// Clears the hold and aborts the worker; setting thread to null makes a second call do
		/// nothing.
		/// </summary>
		public void Kill()
		{
			m_bHold=false;
			if(thread!=null)
			{
				thread.Abort();
				thread=null;
			}
		}

		private void pictureBoxCallaDexIcon_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Same language-based site choice as linkLabelWwwSollanorCom_LinkClicked.
		/// </summary>
		private void pictureBox2_Click(object sender, System.EventArgs e)
		{
			Hide();
			string code=System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
			switch(code)
			{
				case "sv":
					Process.Start("http://www.newsalert-se.example");
					break;
				default:
					Process.Start("http://newsalert.example");
					break;
			}
		}
		/// <summary>
		/// Set for each item by UpdatePopup and read by ShowUp.
		/// </summary>
		private bool bPlaySound;
		private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{

			try
			{
				// Embedded quotes become %22 so the whole address stays one quoted argument; the
				// popup hides only if the browser process starts.
				Process.Start("iexplore.exe", "\""+url.Replace("\"","%22")+"\"");
				Hide();
			}
			catch(Exception  x) 
			{
				MessageBox.Show("Could not open url ["+x.Message+"]."); 
			}
		}

		/// <summary>
		/// Restores the full-size popup at its corner, shrinks it by 2 pixels per step and then
		/// hides it. If the pointer comes over it during the shrink, it grows back and returns with
		/// the popup still shown, and the worker retries a second later.
		/// </summary>
		private void HideDown()
		{
			Rectangle r=GetScreenWorkingArea();
			try 
			{
	
				bool bDown=true;
				switch(InfoletPopupLocation)
				{
					case OptionsForm.InfoletPopupLocations.BottomRight:
					{
						Height=originalHeight;
						Left=r.Right-Width;
						Top=r.Bottom-originalHeight;
						bDown=true;
						break;
					}
					case OptionsForm.InfoletPopupLocations.BottomLeft:
					{
						Height=originalHeight;
						Left=r.Left;
						Top=r.Bottom-originalHeight;
						bDown=true;
						break;
					}
					case OptionsForm.InfoletPopupLocations.TopRight:
					{
						Height=originalHeight;
						Left=r.Right-Width;
						Top=r.Top;
						bDown=false;
						break;
					}
					case OptionsForm.InfoletPopupLocations.TopLeft:
					{
						Height=originalHeight;
						Left=r.Left;
						Top=r.Top;
						bDown=false;
						break;
					}
				}

				// After the close button has been pressed, the window is not shown again, so the
				// shrink runs on the hidden window.
				if(!m_bClose)
					ShowWindow(Handle, SW_SHOWNOACTIVATE);

				SetWindowPos(Handle, HWND_TOPMOST, 
					Left, Top, Width, Height, SWP_NOACTIVATE);

				int times;
				times=originalHeight/2;
				
				while(times-- !=0)
				{
					if(m_bHold && !m_bClose)
					{
						// Grows back by as many steps as have already shrunk. With originalHeight
						// 81, if hovering is seen after two shrink steps, times is 37, and
						// counting up to 40 grows the window twice.
						while((times=times+1)!=originalHeight/2)
						{
							Height+=2;
							if(bDown)
								Top-=2;
							Refresh();
						}
						return;
					}
					Height-=2;
					if(bDown)
						Top+=2;
					Refresh();
				}
				// The full shrink has finished; with an odd originalHeight, one pixel remains
				// before Hide.
				Hide();
			} 
			catch(Exception)
			{
				Hide();
			}
		}

		private void panel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		
		}
	}
}

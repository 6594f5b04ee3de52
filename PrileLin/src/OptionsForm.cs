/*
 * Edits the alert settings held in the shared InfoletNews.Options: two check boxes and a choice of
 * one of four corner buttons, plus a context menu whose items act on one slot of three per-slot
 * arrays. The constructor copies the stored values into the controls, and each edit handler
 * changes only controls or local fields and then turns Apply on. ApplyChanges is reached from both
 * Apply and OK; it copies the three alert values back, calls Save and turns Apply off. The chosen
 * corner lives in one field behind a property whose setter moves the highlight between the corner
 * buttons. Two further buttons open modal dialogs for agents and for a new source.
 */
namespace PrileLin
{
  using System;
  using System.Drawing;
  using System.ComponentModel;
  using System.Windows.Forms;
  using System.Data;
  using System.Data.OleDb;
  using BribeNia;
  using InfoletNewsWizard;
  
  /// <summary>
  /// Holds edits locally and writes them to InfoletNews.Options only on Apply or OK. Cancel just
  /// closes the form.
  /// </summary>
  public class OptionsForm : System.Windows.Forms.Form
  {
    #region Inner Types ==========================================================================

    /// <summary>
    /// The numbers are what gets saved in Options.AlertLocation and cast back on load, so
    /// renumbering changes the meaning of settings already saved.
    /// </summary>
    public enum InfoletPopupLocations
    {
      TopLeft = 0,
      TopRight = 1,
      BottomLeft = 2,
      BottomRight = 3
    } // InfoletPopupLocations

    #endregion

    #region Member Variables =====================================================================

    private System.Data.OleDb.OleDbConnection oleDbConnection;
    private System.Windows.Forms.Button buttonApply;
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.Button buttonCancel;
    private CallaDexDataSet callaDexDataSet;
    private System.Windows.Forms.CheckBox checkBoxShowPopup;
    private System.Windows.Forms.Button buttonAdvanced;
  	private System.Windows.Forms.ToolTip toolTip;
  	/// <summary>
  	/// Backing field for InfoletPopupLocation. Change it only through the property, or the
  	/// highlighted corner button will no longer match the stored corner.
  	/// </summary>
  	private InfoletPopupLocations		infoletPopupLocation = InfoletPopupLocations.BottomRight;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.CheckBox checkBoxPlaySound;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.Button buttonTopLeft;
    private System.Windows.Forms.Button buttonTopRight;
    private System.Windows.Forms.Button buttonBottomLeft;
    private System.Windows.Forms.Button buttonBottomRight;
    private System.Windows.Forms.ContextMenu contextMenuSource;
    private System.Windows.Forms.MenuItem menuItemInterval;
    private System.Windows.Forms.MenuItem menuItem10;
    private System.Windows.Forms.MenuItem menuItem15;
    private System.Windows.Forms.MenuItem menuItem30;
    private System.Windows.Forms.MenuItem menuItem60;
    private System.Windows.Forms.MenuItem menuItem120;
    private System.Windows.Forms.MenuItem menuItem240;
    private System.Windows.Forms.MenuItem menuItem480;
    private System.Windows.Forms.MenuItem menuItemRemove;
    private System.Windows.Forms.MenuItem menuItemClear;
  	private System.ComponentModel.IContainer components;
    private System.Windows.Forms.MenuItem menuItem720;
    private System.Windows.Forms.MenuItem menuItem1440;
    private System.Windows.Forms.Label labelRemoveOk;
    private System.Windows.Forms.Label labelClearOk;
    private System.Windows.Forms.Button buttonNewSource;
    /// <summary>
    /// Per-slot refresh intervals. The context-menu handlers write entry rightClickIndex, and
    /// ApplyChanges does not read this array.
    /// </summary>
    private int[]                 intervals;
    /// <summary>
    /// Per-slot flags marked through menuItemClear, toggled at rightClickIndex.
    /// </summary>
    private bool[]                pendingClear;
    /// <summary>
    /// Per-slot flags marked through menuItemRemove, toggled at rightClickIndex.
    /// </summary>
    private bool[]                pendingRemove;
    /// <summary>
    /// Slot index used by every context-menu handler to index intervals, pendingClear and
    /// pendingRemove, so it must be within their bounds before any menu item is clicked.
    /// </summary>
    private int                   rightClickIndex;

    #endregion

    #region Constructor and Destructor Methods ===================================================

    /// <summary>
    /// InitializeComponent has to run before the option values are copied in, because the check
    /// boxes and the corner property write to controls that it creates.
    /// </summary>
    public OptionsForm ()
    {
      InitializeComponent();

      string s = InfoletNews.Options.DatabasePath;
      // This raises CheckedChanged only when the stored value differs from the designer default.
      // The enabled state of the sound box and corner buttons follows from that.
      checkBoxShowPopup.Checked  = InfoletNews.Options.ShowAlerts;
      checkBoxPlaySound.Checked  = InfoletNews.Options.PlaySound;
      // Goes through the property, not the field, so the stored corner's button gets highlighted.
      // The field starts as BottomRight, so that button is reset first. A stored number outside 0
      // to 3 matches no corner and leaves every button unhighlighted.
      InfoletPopupLocation       = (InfoletPopupLocations)InfoletNews.Options.AlertLocation;
    } // OptionsForm

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Components are disposed only on an explicit Dispose, not from the finalizer path.
      if(disposing)
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    } // Dispose

    #endregion

    #region Windows Form Designer generated code=================================================
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
    	this.components = new System.ComponentModel.Container();
    	System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PrileLin.OptionsForm));
    	this.oleDbConnection = new System.Data.OleDb.OleDbConnection();
    	this.contextMenuSource = new System.Windows.Forms.ContextMenu();
    	this.menuItemInterval = new System.Windows.Forms.MenuItem();
    	this.menuItem10 = new System.Windows.Forms.MenuItem();
    	this.menuItem15 = new System.Windows.Forms.MenuItem();
    	this.menuItem30 = new System.Windows.Forms.MenuItem();
    	this.menuItem60 = new System.Windows.Forms.MenuItem();
    	this.menuItem120 = new System.Windows.Forms.MenuItem();
    	this.menuItem240 = new System.Windows.Forms.MenuItem();
    	this.menuItem480 = new System.Windows.Forms.MenuItem();
    	this.menuItem720 = new System.Windows.Forms.MenuItem();
    	this.menuItem1440 = new System.Windows.Forms.MenuItem();
    	this.menuItemClear = new System.Windows.Forms.MenuItem();
    	this.menuItemRemove = new System.Windows.Forms.MenuItem();
    	this.callaDexDataSet = new CallaDexDataSet();
    	this.buttonApply = new System.Windows.Forms.Button();
    	this.buttonOK = new System.Windows.Forms.Button();
    	this.buttonCancel = new System.Windows.Forms.Button();
    	this.checkBoxShowPopup = new System.Windows.Forms.CheckBox();
    	this.buttonAdvanced = new System.Windows.Forms.Button();
    	this.toolTip = new System.Windows.Forms.ToolTip(this.components);
    	this.checkBoxPlaySound = new System.Windows.Forms.CheckBox();
    	this.buttonTopLeft = new System.Windows.Forms.Button();
    	this.buttonTopRight = new System.Windows.Forms.Button();
    	this.buttonBottomLeft = new System.Windows.Forms.Button();
    	this.buttonBottomRight = new System.Windows.Forms.Button();
    	this.label1 = new System.Windows.Forms.Label();
    	this.groupBox1 = new System.Windows.Forms.GroupBox();
    	this.labelRemoveOk = new System.Windows.Forms.Label();
    	this.labelClearOk = new System.Windows.Forms.Label();
    	this.buttonNewSource = new System.Windows.Forms.Button();
    	((System.ComponentModel.ISupportInitialize)(this.callaDexDataSet)).BeginInit();
    	this.groupBox1.SuspendLayout();
    	this.SuspendLayout();
    	// 
    	// oleDbConnection
    	// 
    	this.oleDbConnection.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Password=\"\";User ID=Admin;Data Source=C:\\Documen" +
    	"ts and Settings\\appuser\\My Documents\\Visual Studio Projects\\CallaDex1.m" +
    	"db;Mode=Share Deny None;Extended Properties=\"\";Jet OLEDB:System database=\"\";Jet" +
    	" OLEDB:Registry Path=\"\";Jet OLEDB:Database Password=\"\";Jet OLEDB:Engine Type=5;" +
    	"Jet OLEDB:Database Locking Mode=0;Jet OLEDB:Global Partial Bulk Ops=2;Jet OLEDB:" +
    	"Global Bulk Transactions=1;Jet OLEDB:New Database Password=\"\";Jet OLEDB:Create S" +
    	"ystem Database=False;Jet OLEDB:Encrypt Database=False;Jet OLEDB:Don\'t Copy Local" +
    	"e on Compact=False;Jet OLEDB:Compact Without Replica Repair=False;Jet OLEDB:SFP=" +
    	"False";
    	// 
    	// contextMenuSource
    	// 
    	this.contextMenuSource.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
    			this.menuItemInterval,
    			this.menuItemClear,
    			this.menuItemRemove});
    	this.contextMenuSource.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("contextMenuSource.RightToLeft")));
    	// 
    	// menuItemInterval
    	// 
    	this.menuItemInterval.Enabled = ((bool)(resources.GetObject("menuItemInterval.Enabled")));
    	this.menuItemInterval.Index = 0;
    	this.menuItemInterval.MdiList = true;
    	this.menuItemInterval.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
    			this.menuItem10,
    			this.menuItem15,
    			this.menuItem30,
    			this.menuItem60,
    			this.menuItem120,
    			this.menuItem240,
    			this.menuItem480,
    			this.menuItem720,
    			this.menuItem1440});
    	this.menuItemInterval.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemInterval.Shortcut")));
    	this.menuItemInterval.ShowShortcut = ((bool)(resources.GetObject("menuItemInterval.ShowShortcut")));
    	this.menuItemInterval.Text = resources.GetString("menuItemInterval.Text");
    	this.menuItemInterval.Visible = ((bool)(resources.GetObject("menuItemInterval.Visible")));
    	// 
    	// menuItem10
    	// 
    	this.menuItem10.Enabled = ((bool)(resources.GetObject("menuItem10.Enabled")));
    	this.menuItem10.Index = 0;
    	this.menuItem10.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem10.Shortcut")));
    	this.menuItem10.ShowShortcut = ((bool)(resources.GetObject("menuItem10.ShowShortcut")));
    	this.menuItem10.Text = resources.GetString("menuItem10.Text");
    	this.menuItem10.Visible = ((bool)(resources.GetObject("menuItem10.Visible")));
    	this.menuItem10.Click += new System.EventHandler(this.menuItem10_Click);
    	// 
    	// menuItem15
    	// 
    	this.menuItem15.Enabled = ((bool)(resources.GetObject("menuItem15.Enabled")));
    	this.menuItem15.Index = 1;
    	this.menuItem15.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem15.Shortcut")));
    	this.menuItem15.ShowShortcut = ((bool)(resources.GetObject("menuItem15.ShowShortcut")));
    	this.menuItem15.Text = resources.GetString("menuItem15.Text");
    	this.menuItem15.Visible = ((bool)(resources.GetObject("menuItem15.Visible")));
    	this.menuItem15.Click += new System.EventHandler(this.menuItem15_Click);
    	// 
    	// menuItem30
    	// 
    	this.menuItem30.Enabled = ((bool)(resources.GetObject("menuItem30.Enabled")));
    	this.menuItem30.Index = 2;
    	this.menuItem30.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem30.Shortcut")));
    	this.menuItem30.ShowShortcut = ((bool)(resources.GetObject("menuItem30.ShowShortcut")));
    	this.menuItem30.Text = resources.GetString("menuItem30.Text");
    	this.menuItem30.Visible = ((bool)(resources.GetObject("menuItem30.Visible")));
    	this.menuItem30.Click += new System.EventHandler(this.menuItem30_Click);
    	// 
    	// menuItem60
    	// 
    	this.menuItem60.Enabled = ((bool)(resources.GetObject("menuItem60.Enabled")));
    	this.menuItem60.Index = 3;
    	this.menuItem60.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem60.Shortcut")));
    	this.menuItem60.ShowShortcut = ((bool)(resources.GetObject("menuItem60.ShowShortcut")));
    	this.menuItem60.Text = resources.GetString("menuItem60.Text");
    	this.menuItem60.Visible = ((bool)(resources.GetObject("menuItem60.Visible")));
    	this.menuItem60.Click += new System.EventHandler(this.menuItem60_Click);
    	// 
    	// menuItem120
    	// 
    	this.menuItem120.Enabled = ((bool)(resources.GetObject("menuItem120.Enabled")));
    	this.menuItem120.Index = 4;
    	this.menuItem120.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem120.Shortcut")));
    	this.menuItem120.ShowShortcut = ((bool)(resources.GetObject("menuItem120.ShowShortcut")));
    	this.menuItem120.Text = resources.GetString("menuItem120.Text");
    	this.menuItem120.Visible = ((bool)(resources.GetObject("menuItem120.Visible")));
    	this.menuItem120.Click += new System.EventHandler(this.menuItem120_Click);
    	// 
    	// menuItem240
    	// 
    	this.menuItem240.Enabled = ((bool)(resources.GetObject("menuItem240.Enabled")));
    	this.menuItem240.Index = 5;
    	this.menuItem240.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem240.Shortcut")));
    	this.menuItem240.ShowShortcut = ((bool)(resources.GetObject("menuItem240.ShowShortcut")));
    	this.menuItem240.Text = resources.GetString("menuItem240.Text");
    	this.menuItem240.Visible = ((bool)(resources.GetObject("menuItem240.Visible")));
    	this.menuItem240.Click += new System.EventHandler(this.menuItem240_Click);
    	// 
    	// menuItem480
    	// 
    	this.menuItem480.Enabled = ((bool)(resources.GetObject("menuItem480.Enabled")));
    	this.menuItem480.Index = 6;
    	this.menuItem480.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem480.Shortcut")));
    	this.menuItem480.ShowShortcut = ((bool)(resources.GetObject("menuItem480.ShowShortcut")));
    	this.menuItem480.Text = resources.GetString("menuItem480.Text");
    	this.menuItem480.Visible = ((bool)(resources.GetObject("menuItem480.Visible")));
    	this.menuItem480.Click += new System.EventHandler(this.menuItem480_Click);
    	// 
    	// menuItem720
    	// 
    	this.menuItem720.Enabled = ((bool)(resources.GetObject("menuItem720.Enabled")));
    	this.menuItem720.Index = 7;
    	this.menuItem720.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem720.Shortcut")));
    	this.menuItem720.ShowShortcut = ((bool)(resources.GetObject("menuItem720.ShowShortcut")));
    	this.menuItem720.Text = resources.GetString("menuItem720.Text");
    	this.menuItem720.Visible = ((bool)(resources.GetObject("menuItem720.Visible")));
    	this.menuItem720.Click += new System.EventHandler(this.menuItem720_Click);
    	// 
    	// menuItem1440
    	// 
    	this.menuItem1440.Enabled = ((bool)(resources.GetObject("menuItem1440.Enabled")));
    	this.menuItem1440.Index = 8;
    	this.menuItem1440.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem1440.Shortcut")));
    	this.menuItem1440.ShowShortcut = ((bool)(resources.GetObject("menuItem1440.ShowShortcut")));
    	this.menuItem1440.Text = resources.GetString("menuItem1440.Text");
    	this.menuItem1440.Visible = ((bool)(resources.GetObject("menuItem1440.Visible")));
    	this.menuItem1440.Click += new System.EventHandler(this.menuItem1440_Click);
    	// 
    	// menuItemClear
    	// 
    	this.menuItemClear.Enabled = ((bool)(resources.GetObject("menuItemClear.Enabled")));
    	this.menuItemClear.Index = 1;
    	this.menuItemClear.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemClear.Shortcut")));
    	this.menuItemClear.ShowShortcut = ((bool)(resources.GetObject("menuItemClear.ShowShortcut")));
    	this.menuItemClear.Text = resources.GetString("menuItemClear.Text");
    	this.menuItemClear.Visible = ((bool)(resources.GetObject("menuItemClear.Visible")));
    	this.menuItemClear.Click += new System.EventHandler(this.menuItemClear_Click);
    	// 
    	// menuItemRemove
    	// 
    	this.menuItemRemove.Enabled = ((bool)(resources.GetObject("menuItemRemove.Enabled")));
    	this.menuItemRemove.Index = 2;
    	this.menuItemRemove.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemRemove.Shortcut")));
    	this.menuItemRemove.ShowShortcut = ((bool)(resources.GetObject("menuItemRemove.ShowShortcut")));
    	this.menuItemRemove.Text = resources.GetString("menuItemRemove.Text");
    	this.menuItemRemove.Visible = ((bool)(resources.GetObject("menuItemRemove.Visible")));
    	this.menuItemRemove.Click += new System.EventHandler(this.menuItemRemove_Click);
    	// 
    	// callaDexDataSet
    	// 
    	this.callaDexDataSet.DataSetName = "CallaDexDataSet";
    	this.callaDexDataSet.Locale = new System.Globalization.CultureInfo("sv-SE");
    	// 
    	// buttonApply
    	// 
    	this.buttonApply.AccessibleDescription = resources.GetString("buttonApply.AccessibleDescription");
    	this.buttonApply.AccessibleName = resources.GetString("buttonApply.AccessibleName");
    	this.buttonApply.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonApply.Anchor")));
    	this.buttonApply.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonApply.BackgroundImage")));
    	this.buttonApply.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonApply.Dock")));
    	this.buttonApply.Enabled = ((bool)(resources.GetObject("buttonApply.Enabled")));
    	this.buttonApply.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonApply.FlatStyle")));
    	this.buttonApply.Font = ((System.Drawing.Font)(resources.GetObject("buttonApply.Font")));
    	this.buttonApply.Image = ((System.Drawing.Image)(resources.GetObject("buttonApply.Image")));
    	this.buttonApply.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonApply.ImageAlign")));
    	this.buttonApply.ImageIndex = ((int)(resources.GetObject("buttonApply.ImageIndex")));
    	this.buttonApply.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonApply.ImeMode")));
    	this.buttonApply.Location = ((System.Drawing.Point)(resources.GetObject("buttonApply.Location")));
    	this.buttonApply.Name = "buttonApply";
    	this.buttonApply.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonApply.RightToLeft")));
    	this.buttonApply.Size = ((System.Drawing.Size)(resources.GetObject("buttonApply.Size")));
    	this.buttonApply.TabIndex = ((int)(resources.GetObject("buttonApply.TabIndex")));
    	this.buttonApply.Text = resources.GetString("buttonApply.Text");
    	this.buttonApply.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonApply.TextAlign")));
    	this.toolTip.SetToolTip(this.buttonApply, resources.GetString("buttonApply.ToolTip"));
    	this.buttonApply.Visible = ((bool)(resources.GetObject("buttonApply.Visible")));
    	this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
    	// 
    	// buttonOK
    	// 
    	this.buttonOK.AccessibleDescription = resources.GetString("buttonOK.AccessibleDescription");
    	this.buttonOK.AccessibleName = resources.GetString("buttonOK.AccessibleName");
    	this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonOK.Anchor")));
    	this.buttonOK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonOK.BackgroundImage")));
    	this.buttonOK.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonOK.Dock")));
    	this.buttonOK.Enabled = ((bool)(resources.GetObject("buttonOK.Enabled")));
    	this.buttonOK.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonOK.FlatStyle")));
    	this.buttonOK.Font = ((System.Drawing.Font)(resources.GetObject("buttonOK.Font")));
    	this.buttonOK.Image = ((System.Drawing.Image)(resources.GetObject("buttonOK.Image")));
    	this.buttonOK.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonOK.ImageAlign")));
    	this.buttonOK.ImageIndex = ((int)(resources.GetObject("buttonOK.ImageIndex")));
    	this.buttonOK.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonOK.ImeMode")));
    	this.buttonOK.Location = ((System.Drawing.Point)(resources.GetObject("buttonOK.Location")));
    	this.buttonOK.Name = "buttonOK";
    	this.buttonOK.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonOK.RightToLeft")));
    	this.buttonOK.Size = ((System.Drawing.Size)(resources.GetObject("buttonOK.Size")));
    	this.buttonOK.TabIndex = ((int)(resources.GetObject("buttonOK.TabIndex")));
    	this.buttonOK.Text = resources.GetString("buttonOK.Text");
    	this.buttonOK.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonOK.TextAlign")));
    	this.toolTip.SetToolTip(this.buttonOK, resources.GetString("buttonOK.ToolTip"));
    	this.buttonOK.Visible = ((bool)(resources.GetObject("buttonOK.Visible")));
    	this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
    	// 
    	// buttonCancel
    	// 
    	this.buttonCancel.AccessibleDescription = resources.GetString("buttonCancel.AccessibleDescription");
    	this.buttonCancel.AccessibleName = resources.GetString("buttonCancel.AccessibleName");
    	this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonCancel.Anchor")));
    	this.buttonCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonCancel.BackgroundImage")));
    	this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    	this.buttonCancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonCancel.Dock")));
    	this.buttonCancel.Enabled = ((bool)(resources.GetObject("buttonCancel.Enabled")));
    	this.buttonCancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonCancel.FlatStyle")));
    	this.buttonCancel.Font = ((System.Drawing.Font)(resources.GetObject("buttonCancel.Font")));
    	this.buttonCancel.Image = ((System.Drawing.Image)(resources.GetObject("buttonCancel.Image")));
    	this.buttonCancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonCancel.ImageAlign")));
    	this.buttonCancel.ImageIndex = ((int)(resources.GetObject("buttonCancel.ImageIndex")));
    	this.buttonCancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonCancel.ImeMode")));
    	this.buttonCancel.Location = ((System.Drawing.Point)(resources.GetObject("buttonCancel.Location")));
    	this.buttonCancel.Name = "buttonCancel";
    	this.buttonCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonCancel.RightToLeft")));
    	this.buttonCancel.Size = ((System.Drawing.Size)(resources.GetObject("buttonCancel.Size")));
    	this.buttonCancel.TabIndex = ((int)(resources.GetObject("buttonCancel.TabIndex")));
    	this.buttonCancel.Text = resources.GetString("buttonCancel.Text");
    	this.buttonCancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonCancel.TextAlign")));
    	this.toolTip.SetToolTip(this.buttonCancel, resources.GetString("buttonCancel.ToolTip"));
    	this.buttonCancel.Visible = ((bool)(resources.GetObject("buttonCancel.Visible")));
    	// 
    	// checkBoxShowPopup
    	// 
    	this.checkBoxShowPopup.AccessibleDescription = resources.GetString("checkBoxShowPopup.AccessibleDescription");
    	this.checkBoxShowPopup.AccessibleName = resources.GetString("checkBoxShowPopup.AccessibleName");
    	this.checkBoxShowPopup.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("checkBoxShowPopup.Anchor")));
    	this.checkBoxShowPopup.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("checkBoxShowPopup.Appearance")));
    	this.checkBoxShowPopup.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("checkBoxShowPopup.BackgroundImage")));
    	this.checkBoxShowPopup.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxShowPopup.CheckAlign")));
    	this.checkBoxShowPopup.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("checkBoxShowPopup.Dock")));
    	this.checkBoxShowPopup.Enabled = ((bool)(resources.GetObject("checkBoxShowPopup.Enabled")));
    	this.checkBoxShowPopup.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("checkBoxShowPopup.FlatStyle")));
    	this.checkBoxShowPopup.Font = ((System.Drawing.Font)(resources.GetObject("checkBoxShowPopup.Font")));
    	this.checkBoxShowPopup.Image = ((System.Drawing.Image)(resources.GetObject("checkBoxShowPopup.Image")));
    	this.checkBoxShowPopup.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxShowPopup.ImageAlign")));
    	this.checkBoxShowPopup.ImageIndex = ((int)(resources.GetObject("checkBoxShowPopup.ImageIndex")));
    	this.checkBoxShowPopup.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("checkBoxShowPopup.ImeMode")));
    	this.checkBoxShowPopup.Location = ((System.Drawing.Point)(resources.GetObject("checkBoxShowPopup.Location")));
    	this.checkBoxShowPopup.Name = "checkBoxShowPopup";
    	this.checkBoxShowPopup.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("checkBoxShowPopup.RightToLeft")));
    	this.checkBoxShowPopup.Size = ((System.Drawing.Size)(resources.GetObject("checkBoxShowPopup.Size")));
    	this.checkBoxShowPopup.TabIndex = ((int)(resources.GetObject("checkBoxShowPopup.TabIndex")));
    	this.checkBoxShowPopup.Text = resources.GetString("checkBoxShowPopup.Text");
    	this.checkBoxShowPopup.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxShowPopup.TextAlign")));
    	this.toolTip.SetToolTip(this.checkBoxShowPopup, resources.GetString("checkBoxShowPopup.ToolTip"));
    	this.checkBoxShowPopup.Visible = ((bool)(resources.GetObject("checkBoxShowPopup.Visible")));
    	this.checkBoxShowPopup.CheckedChanged += new System.EventHandler(this.checkBoxShowPopup_CheckedChanged);
    	// 
    	// buttonAdvanced
    	// 
    	this.buttonAdvanced.AccessibleDescription = resources.GetString("buttonAdvanced.AccessibleDescription");
    	this.buttonAdvanced.AccessibleName = resources.GetString("buttonAdvanced.AccessibleName");
    	this.buttonAdvanced.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonAdvanced.Anchor")));
    	this.buttonAdvanced.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonAdvanced.BackgroundImage")));
    	this.buttonAdvanced.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonAdvanced.Dock")));
    	this.buttonAdvanced.Enabled = ((bool)(resources.GetObject("buttonAdvanced.Enabled")));
    	this.buttonAdvanced.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonAdvanced.FlatStyle")));
    	this.buttonAdvanced.Font = ((System.Drawing.Font)(resources.GetObject("buttonAdvanced.Font")));
    	this.buttonAdvanced.Image = ((System.Drawing.Image)(resources.GetObject("buttonAdvanced.Image")));
    	this.buttonAdvanced.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonAdvanced.ImageAlign")));
    	this.buttonAdvanced.ImageIndex = ((int)(resources.GetObject("buttonAdvanced.ImageIndex")));
    	this.buttonAdvanced.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonAdvanced.ImeMode")));
    	this.buttonAdvanced.Location = ((System.Drawing.Point)(resources.GetObject("buttonAdvanced.Location")));
    	this.buttonAdvanced.Name = "buttonAdvanced";
    	this.buttonAdvanced.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonAdvanced.RightToLeft")));
    	this.buttonAdvanced.Size = ((System.Drawing.Size)(resources.GetObject("buttonAdvanced.Size")));
    	this.buttonAdvanced.TabIndex = ((int)(resources.GetObject("buttonAdvanced.TabIndex")));
    	this.buttonAdvanced.Text = resources.GetString("buttonAdvanced.Text");
    	this.buttonAdvanced.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonAdvanced.TextAlign")));
    	this.toolTip.SetToolTip(this.buttonAdvanced, resources.GetString("buttonAdvanced.ToolTip"));
    	this.buttonAdvanced.Visible = ((bool)(resources.GetObject("buttonAdvanced.Visible")));
    	this.buttonAdvanced.Click += new System.EventHandler(this.buttonAdvanced_Click);
    	// 
    	// checkBoxPlaySound
    	// 
    	this.checkBoxPlaySound.AccessibleDescription = resources.GetString("checkBoxPlaySound.AccessibleDescription");
    	this.checkBoxPlaySound.AccessibleName = resources.GetString("checkBoxPlaySound.AccessibleName");
    	this.checkBoxPlaySound.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("checkBoxPlaySound.Anchor")));
    	this.checkBoxPlaySound.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("checkBoxPlaySound.Appearance")));
    	this.checkBoxPlaySound.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("checkBoxPlaySound.BackgroundImage")));
    	this.checkBoxPlaySound.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxPlaySound.CheckAlign")));
    	this.checkBoxPlaySound.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("checkBoxPlaySound.Dock")));
    	this.checkBoxPlaySound.Enabled = ((bool)(resources.GetObject("checkBoxPlaySound.Enabled")));
    	this.checkBoxPlaySound.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("checkBoxPlaySound.FlatStyle")));
    	this.checkBoxPlaySound.Font = ((System.Drawing.Font)(resources.GetObject("checkBoxPlaySound.Font")));
    	this.checkBoxPlaySound.Image = ((System.Drawing.Image)(resources.GetObject("checkBoxPlaySound.Image")));
    	this.checkBoxPlaySound.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxPlaySound.ImageAlign")));
    	this.checkBoxPlaySound.ImageIndex = ((int)(resources.GetObject("checkBoxPlaySound.ImageIndex")));
    	this.checkBoxPlaySound.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("checkBoxPlaySound.ImeMode")));
    	this.checkBoxPlaySound.Location = ((System.Drawing.Point)(resources.GetObject("checkBoxPlaySound.Location")));
    	this.checkBoxPlaySound.Name = "checkBoxPlaySound";
    	this.checkBoxPlaySound.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("checkBoxPlaySound.RightToLeft")));
    	this.checkBoxPlaySound.Size = ((System.Drawing.Size)(resources.GetObject("checkBoxPlaySound.Size")));
    	this.checkBoxPlaySound.TabIndex = ((int)(resources.GetObject("checkBoxPlaySound.TabIndex")));
    	this.checkBoxPlaySound.Text = resources.GetString("checkBoxPlaySound.Text");
    	this.checkBoxPlaySound.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxPlaySound.TextAlign")));
    	this.toolTip.SetToolTip(this.checkBoxPlaySound, resources.GetString("checkBoxPlaySound.ToolTip"));
    	this.checkBoxPlaySound.Visible = ((bool)(resources.GetObject("checkBoxPlaySound.Visible")));
    	this.checkBoxPlaySound.CheckedChanged += new System.EventHandler(this.checkBoxPlaySound_CheckedChanged);
    	// 
    	// buttonTopLeft
    	// 
    	this.buttonTopLeft.AccessibleDescription = resources.GetString("buttonTopLeft.AccessibleDescription");
    	this.buttonTopLeft.AccessibleName = resources.GetString("buttonTopLeft.AccessibleName");
    	this.buttonTopLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonTopLeft.Anchor")));
    	this.buttonTopLeft.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonTopLeft.BackgroundImage")));
    	this.buttonTopLeft.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonTopLeft.Dock")));
    	this.buttonTopLeft.Enabled = ((bool)(resources.GetObject("buttonTopLeft.Enabled")));
    	this.buttonTopLeft.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonTopLeft.FlatStyle")));
    	this.buttonTopLeft.Font = ((System.Drawing.Font)(resources.GetObject("buttonTopLeft.Font")));
    	this.buttonTopLeft.Image = ((System.Drawing.Image)(resources.GetObject("buttonTopLeft.Image")));
    	this.buttonTopLeft.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonTopLeft.ImageAlign")));
    	this.buttonTopLeft.ImageIndex = ((int)(resources.GetObject("buttonTopLeft.ImageIndex")));
    	this.buttonTopLeft.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonTopLeft.ImeMode")));
    	this.buttonTopLeft.Location = ((System.Drawing.Point)(resources.GetObject("buttonTopLeft.Location")));
    	this.buttonTopLeft.Name = "buttonTopLeft";
    	this.buttonTopLeft.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonTopLeft.RightToLeft")));
    	this.buttonTopLeft.Size = ((System.Drawing.Size)(resources.GetObject("buttonTopLeft.Size")));
    	this.buttonTopLeft.TabIndex = ((int)(resources.GetObject("buttonTopLeft.TabIndex")));
    	this.buttonTopLeft.Tag = "";
    	this.buttonTopLeft.Text = resources.GetString("buttonTopLeft.Text");
    	this.buttonTopLeft.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonTopLeft.TextAlign")));
    	this.toolTip.SetToolTip(this.buttonTopLeft, resources.GetString("buttonTopLeft.ToolTip"));
    	this.buttonTopLeft.Visible = ((bool)(resources.GetObject("buttonTopLeft.Visible")));
    	this.buttonTopLeft.Click += new System.EventHandler(this.buttonTopLeft_Click);
    	// 
    	// buttonTopRight
    	// 
    	this.buttonTopRight.AccessibleDescription = resources.GetString("buttonTopRight.AccessibleDescription");
    	this.buttonTopRight.AccessibleName = resources.GetString("buttonTopRight.AccessibleName");
    	this.buttonTopRight.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonTopRight.Anchor")));
    	this.buttonTopRight.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonTopRight.BackgroundImage")));
    	this.buttonTopRight.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonTopRight.Dock")));
    	this.buttonTopRight.Enabled = ((bool)(resources.GetObject("buttonTopRight.Enabled")));
    	this.buttonTopRight.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonTopRight.FlatStyle")));
    	this.buttonTopRight.Font = ((System.Drawing.Font)(resources.GetObject("buttonTopRight.Font")));
    	this.buttonTopRight.Image = ((System.Drawing.Image)(resources.GetObject("buttonTopRight.Image")));
    	this.buttonTopRight.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonTopRight.ImageAlign")));
    	this.buttonTopRight.ImageIndex = ((int)(resources.GetObject("buttonTopRight.ImageIndex")));
    	this.buttonTopRight.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonTopRight.ImeMode")));
    	this.buttonTopRight.Location = ((System.Drawing.Point)(resources.GetObject("buttonTopRight.Location")));
    	this.buttonTopRight.Name = "buttonTopRight";
    	this.buttonTopRight.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonTopRight.RightToLeft")));
    	this.buttonTopRight.Size = ((System.Drawing.Size)(resources.GetObject("buttonTopRight.Size")));
    	this.buttonTopRight.TabIndex = ((int)(resources.GetObject("buttonTopRight.TabIndex")));
    	this.buttonTopRight.Tag = "";
    	this.buttonTopRight.Text = resources.GetString("buttonTopRight.Text");
    	this.buttonTopRight.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonTopRight.TextAlign")));
    	this.toolTip.SetToolTip(this.buttonTopRight, resources.GetString("buttonTopRight.ToolTip"));
    	this.buttonTopRight.Visible = ((bool)(resources.GetObject("buttonTopRight.Visible")));
    	this.buttonTopRight.Click += new System.EventHandler(this.buttonTopRight_Click);
    	// 
    	// buttonBottomLeft
    	// 
    	this.buttonBottomLeft.AccessibleDescription = resources.GetString("buttonBottomLeft.AccessibleDescription");
    	this.buttonBottomLeft.AccessibleName = resources.GetString("buttonBottomLeft.AccessibleName");
    	this.buttonBottomLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonBottomLeft.Anchor")));
    	this.buttonBottomLeft.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonBottomLeft.BackgroundImage")));
    	this.buttonBottomLeft.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonBottomLeft.Dock")));
    	this.buttonBottomLeft.Enabled = ((bool)(resources.GetObject("buttonBottomLeft.Enabled")));
    	this.buttonBottomLeft.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonBottomLeft.FlatStyle")));
    	this.buttonBottomLeft.Font = ((System.Drawing.Font)(resources.GetObject("buttonBottomLeft.Font")));
    	this.buttonBottomLeft.Image = ((System.Drawing.Image)(resources.GetObject("buttonBottomLeft.Image")));
    	this.buttonBottomLeft.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonBottomLeft.ImageAlign")));
    	this.buttonBottomLeft.ImageIndex = ((int)(resources.GetObject("buttonBottomLeft.ImageIndex")));
    	this.buttonBottomLeft.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonBottomLeft.ImeMode")));
    	this.buttonBottomLeft.Location = ((System.Drawing.Point)(resources.GetObject("buttonBottomLeft.Location")));
    	this.buttonBottomLeft.Name = "buttonBottomLeft";
    	this.buttonBottomLeft.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonBottomLeft.RightToLeft")));
    	this.buttonBottomLeft.Size = ((System.Drawing.Size)(resources.GetObject("buttonBottomLeft.Size")));
    	this.buttonBottomLeft.TabIndex = ((int)(resources.GetObject("buttonBottomLeft.TabIndex")));
    	this.buttonBottomLeft.Tag = "";
    	this.buttonBottomLeft.Text = resources.GetString("buttonBottomLeft.Text");
    	this.buttonBottomLeft.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonBottomLeft.TextAlign")));
    	this.toolTip.SetToolTip(this.buttonBottomLeft, resources.GetString("buttonBottomLeft.ToolTip"));
    	this.buttonBottomLeft.Visible = ((bool)(resources.GetObject("buttonBottomLeft.Visible")));
    	this.buttonBottomLeft.Click += new System.EventHandler(this.buttonBottomLeft_Click);
    	// 
    	// buttonBottomRight
    	// 
    	this.buttonBottomRight.AccessibleDescription = resources.GetString("buttonBottomRight.AccessibleDescription");
    	this.buttonBottomRight.AccessibleName = resources.GetString("buttonBottomRight.AccessibleName");
    	this.buttonBottomRight.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonBottomRight.Anchor")));
    	this.buttonBottomRight.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonBottomRight.BackgroundImage")));
    	this.buttonBottomRight.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonBottomRight.Dock")));
    	this.buttonBottomRight.Enabled = ((bool)(resources.GetObject("buttonBottomRight.Enabled")));
    	this.buttonBottomRight.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonBottomRight.FlatStyle")));
    	this.buttonBottomRight.Font = ((System.Drawing.Font)(resources.GetObject("buttonBottomRight.Font")));
    	this.buttonBottomRight.Image = ((System.Drawing.Image)(resources.GetObject("buttonBottomRight.Image")));
    	this.buttonBottomRight.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonBottomRight.ImageAlign")));
    	this.buttonBottomRight.ImageIndex = ((int)(resources.GetObject("buttonBottomRight.ImageIndex")));
    	this.buttonBottomRight.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonBottomRight.ImeMode")));
    	this.buttonBottomRight.Location = ((System.Drawing.Point)(resources.GetObject("buttonBottomRight.Location")));
    	this.buttonBottomRight.Name = "buttonBottomRight";
    	this.buttonBottomRight.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonBottomRight.RightToLeft")));
    	this.buttonBottomRight.Size = ((System.Drawing.Size)(resources.GetObject("buttonBottomRight.Size")));
    	this.buttonBottomRight.TabIndex = ((int)(resources.GetObject("buttonBottomRight.TabIndex")));
    	this.buttonBottomRight.Tag = "";
    	this.buttonBottomRight.Text = resources.GetString("buttonBottomRight.Text");
    	this.buttonBottomRight.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonBottomRight.TextAlign")));
    	this.toolTip.SetToolTip(this.buttonBottomRight, resources.GetString("buttonBottomRight.ToolTip"));
    	this.buttonBottomRight.Visible = ((bool)(resources.GetObject("buttonBottomRight.Visible")));
    	this.buttonBottomRight.Click += new System.EventHandler(this.buttonBottomRight_Click);
    	// 
    	// label1
    	// 
    	this.label1.AccessibleDescription = resources.GetString("label1.AccessibleDescription");
    	this.label1.AccessibleName = resources.GetString("label1.AccessibleName");
    	this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label1.Anchor")));
    	this.label1.AutoSize = ((bool)(resources.GetObject("label1.AutoSize")));
    	this.label1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label1.Dock")));
    	this.label1.Enabled = ((bool)(resources.GetObject("label1.Enabled")));
    	this.label1.Font = ((System.Drawing.Font)(resources.GetObject("label1.Font")));
    	this.label1.Image = ((System.Drawing.Image)(resources.GetObject("label1.Image")));
    	this.label1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.ImageAlign")));
    	this.label1.ImageIndex = ((int)(resources.GetObject("label1.ImageIndex")));
    	this.label1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label1.ImeMode")));
    	this.label1.Location = ((System.Drawing.Point)(resources.GetObject("label1.Location")));
    	this.label1.Name = "label1";
    	this.label1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label1.RightToLeft")));
    	this.label1.Size = ((System.Drawing.Size)(resources.GetObject("label1.Size")));
    	this.label1.TabIndex = ((int)(resources.GetObject("label1.TabIndex")));
    	this.label1.Text = resources.GetString("label1.Text");
    	this.label1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.TextAlign")));
    	this.toolTip.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
    	this.label1.Visible = ((bool)(resources.GetObject("label1.Visible")));
    	// 
    	// groupBox1
    	// 
    	this.groupBox1.AccessibleDescription = resources.GetString("groupBox1.AccessibleDescription");
    	this.groupBox1.AccessibleName = resources.GetString("groupBox1.AccessibleName");
    	this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBox1.Anchor")));
    	this.groupBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBox1.BackgroundImage")));
    	this.groupBox1.Controls.Add(this.buttonTopLeft);
    	this.groupBox1.Controls.Add(this.checkBoxShowPopup);
    	this.groupBox1.Controls.Add(this.checkBoxPlaySound);
    	this.groupBox1.Controls.Add(this.buttonTopRight);
    	this.groupBox1.Controls.Add(this.buttonBottomLeft);
    	this.groupBox1.Controls.Add(this.buttonBottomRight);
    	this.groupBox1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBox1.Dock")));
    	this.groupBox1.Enabled = ((bool)(resources.GetObject("groupBox1.Enabled")));
    	this.groupBox1.Font = ((System.Drawing.Font)(resources.GetObject("groupBox1.Font")));
    	this.groupBox1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBox1.ImeMode")));
    	this.groupBox1.Location = ((System.Drawing.Point)(resources.GetObject("groupBox1.Location")));
    	this.groupBox1.Name = "groupBox1";
    	this.groupBox1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBox1.RightToLeft")));
    	this.groupBox1.Size = ((System.Drawing.Size)(resources.GetObject("groupBox1.Size")));
    	this.groupBox1.TabIndex = ((int)(resources.GetObject("groupBox1.TabIndex")));
    	this.groupBox1.TabStop = false;
    	this.groupBox1.Text = resources.GetString("groupBox1.Text");
    	this.toolTip.SetToolTip(this.groupBox1, resources.GetString("groupBox1.ToolTip"));
    	this.groupBox1.Visible = ((bool)(resources.GetObject("groupBox1.Visible")));
    	// 
    	// labelRemoveOk
    	// 
    	this.labelRemoveOk.AccessibleDescription = resources.GetString("labelRemoveOk.AccessibleDescription");
    	this.labelRemoveOk.AccessibleName = resources.GetString("labelRemoveOk.AccessibleName");
    	this.labelRemoveOk.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelRemoveOk.Anchor")));
    	this.labelRemoveOk.AutoSize = ((bool)(resources.GetObject("labelRemoveOk.AutoSize")));
    	this.labelRemoveOk.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelRemoveOk.Dock")));
    	this.labelRemoveOk.Enabled = ((bool)(resources.GetObject("labelRemoveOk.Enabled")));
    	this.labelRemoveOk.Font = ((System.Drawing.Font)(resources.GetObject("labelRemoveOk.Font")));
    	this.labelRemoveOk.Image = ((System.Drawing.Image)(resources.GetObject("labelRemoveOk.Image")));
    	this.labelRemoveOk.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelRemoveOk.ImageAlign")));
    	this.labelRemoveOk.ImageIndex = ((int)(resources.GetObject("labelRemoveOk.ImageIndex")));
    	this.labelRemoveOk.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelRemoveOk.ImeMode")));
    	this.labelRemoveOk.Location = ((System.Drawing.Point)(resources.GetObject("labelRemoveOk.Location")));
    	this.labelRemoveOk.Name = "labelRemoveOk";
    	this.labelRemoveOk.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelRemoveOk.RightToLeft")));
    	this.labelRemoveOk.Size = ((System.Drawing.Size)(resources.GetObject("labelRemoveOk.Size")));
    	this.labelRemoveOk.TabIndex = ((int)(resources.GetObject("labelRemoveOk.TabIndex")));
    	this.labelRemoveOk.Text = resources.GetString("labelRemoveOk.Text");
    	this.labelRemoveOk.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelRemoveOk.TextAlign")));
    	this.toolTip.SetToolTip(this.labelRemoveOk, resources.GetString("labelRemoveOk.ToolTip"));
    	this.labelRemoveOk.Visible = ((bool)(resources.GetObject("labelRemoveOk.Visible")));
    	// 
    	// labelClearOk
    	// 
    	this.labelClearOk.AccessibleDescription = resources.GetString("labelClearOk.AccessibleDescription");
    	this.labelClearOk.AccessibleName = resources.GetString("labelClearOk.AccessibleName");
    	this.labelClearOk.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelClearOk.Anchor")));
    	this.labelClearOk.AutoSize = ((bool)(resources.GetObject("labelClearOk.AutoSize")));
    	this.labelClearOk.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelClearOk.Dock")));
    	this.labelClearOk.Enabled = ((bool)(resources.GetObject("labelClearOk.Enabled")));
    	this.labelClearOk.Font = ((System.Drawing.Font)(resources.GetObject("labelClearOk.Font")));
    	this.labelClearOk.Image = ((System.Drawing.Image)(resources.GetObject("labelClearOk.Image")));
    	this.labelClearOk.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelClearOk.ImageAlign")));
    	this.labelClearOk.ImageIndex = ((int)(resources.GetObject("labelClearOk.ImageIndex")));
    	this.labelClearOk.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelClearOk.ImeMode")));
    	this.labelClearOk.Location = ((System.Drawing.Point)(resources.GetObject("labelClearOk.Location")));
    	this.labelClearOk.Name = "labelClearOk";
    	this.labelClearOk.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelClearOk.RightToLeft")));
    	this.labelClearOk.Size = ((System.Drawing.Size)(resources.GetObject("labelClearOk.Size")));
    	this.labelClearOk.TabIndex = ((int)(resources.GetObject("labelClearOk.TabIndex")));
    	this.labelClearOk.Text = resources.GetString("labelClearOk.Text");
    	this.labelClearOk.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelClearOk.TextAlign")));
    	this.toolTip.SetToolTip(this.labelClearOk, resources.GetString("labelClearOk.ToolTip"));
    	this.labelClearOk.Visible = ((bool)(resources.GetObject("labelClearOk.Visible")));
    	// 
    	// buttonNewSource
    	// 
    	this.buttonNewSource.AccessibleDescription = resources.GetString("buttonNewSource.AccessibleDescription");
    	this.buttonNewSource.AccessibleName = resources.GetString("buttonNewSource.AccessibleName");
    	this.buttonNewSource.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonNewSource.Anchor")));
    	this.buttonNewSource.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonNewSource.BackgroundImage")));
    	this.buttonNewSource.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonNewSource.Dock")));
    	this.buttonNewSource.Enabled = ((bool)(resources.GetObject("buttonNewSource.Enabled")));
    	this.buttonNewSource.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonNewSource.FlatStyle")));
    	this.buttonNewSource.Font = ((System.Drawing.Font)(resources.GetObject("buttonNewSource.Font")));
    	this.buttonNewSource.Image = ((System.Drawing.Image)(resources.GetObject("buttonNewSource.Image")));
    	this.buttonNewSource.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonNewSource.ImageAlign")));
    	this.buttonNewSource.ImageIndex = ((int)(resources.GetObject("buttonNewSource.ImageIndex")));
    	this.buttonNewSource.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonNewSource.ImeMode")));
    	this.buttonNewSource.Location = ((System.Drawing.Point)(resources.GetObject("buttonNewSource.Location")));
    	this.buttonNewSource.Name = "buttonNewSource";
    	this.buttonNewSource.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonNewSource.RightToLeft")));
    	this.buttonNewSource.Size = ((System.Drawing.Size)(resources.GetObject("buttonNewSource.Size")));
    	this.buttonNewSource.TabIndex = ((int)(resources.GetObject("buttonNewSource.TabIndex")));
    	this.buttonNewSource.Text = resources.GetString("buttonNewSource.Text");
    	this.buttonNewSource.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonNewSource.TextAlign")));
    	this.toolTip.SetToolTip(this.buttonNewSource, resources.GetString("buttonNewSource.ToolTip"));
    	this.buttonNewSource.Visible = ((bool)(resources.GetObject("buttonNewSource.Visible")));
    	this.buttonNewSource.Click += new System.EventHandler(this.buttonNewSource_Click);
    	// 
    	// OptionsForm
    	// 
    	this.AcceptButton = this.buttonOK;
    	this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
    	this.AccessibleName = resources.GetString("$this.AccessibleName");
    	this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
    	this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
    	this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
    	this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
    	this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
    	this.CancelButton = this.buttonCancel;
    	this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
    	this.Controls.Add(this.labelRemoveOk);
    	this.Controls.Add(this.groupBox1);
    	this.Controls.Add(this.buttonApply);
    	this.Controls.Add(this.buttonOK);
    	this.Controls.Add(this.buttonCancel);
    	this.Controls.Add(this.buttonAdvanced);
    	this.Controls.Add(this.label1);
    	this.Controls.Add(this.labelClearOk);
    	this.Controls.Add(this.buttonNewSource);
    	this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
    	this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
    	this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
    	this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
    	this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
    	this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
    	this.MaximizeBox = false;
    	this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
    	this.MinimizeBox = false;
    	this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
    	this.Name = "OptionsForm";
    	this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
    	this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
    	this.Text = resources.GetString("$this.Text");
    	this.toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
    	this.Load += new System.EventHandler(this.ViewRulesForm_Load);
    	((System.ComponentModel.ISupportInitialize)(this.callaDexDataSet)).EndInit();
    	this.groupBox1.ResumeLayout(false);
    	this.ResumeLayout(false);
    }
    #endregion

    #region Event Handlers =======================================================================

    /// <summary>
    /// Apply is turned off before the save starts, and ApplyChanges turns it off again. It stays
    /// off until an edit handler turns it back on.
    /// </summary>
    private void buttonApply_Click(object sender, System.EventArgs e)
    {
      Cursor = Cursors.WaitCursor;

      buttonApply.Enabled = false;
      ApplyChanges();
      
      Cursor = Cursors.Default;
    } // buttonApply_Click

    private void checkedListBoxRules_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
    {
      buttonApply.Enabled = true;
    } // checkedListBoxRules_ItemCheck

    private void ViewRulesForm_Load(object sender, System.EventArgs e)
    {
      // Load runs after the constructor. Setting the check boxes there can raise CheckedChanged,
      // which turns Apply on, so Apply is turned off again here until the user changes something.
      buttonApply.Enabled = false;
    } // ViewRulesForm_Load

    private void buttonOK_Click(object sender, System.EventArgs e)
    {
      // The dialog is hidden first so it disappears while the options are written, and closes
      // afterwards.
      Hide();
      Cursor = Cursors.WaitCursor;

      // ApplyChanges runs before Close, so the options are written while the form still exists and
      // its controls can still be read.
      ApplyChanges();
      Close();

      Cursor = Cursors.Default;
    } // buttonOK_Click

    #endregion

    #region Methods ==============================================================================

    /// <summary>
    /// Shared by Apply and OK. It copies the two check boxes and the corner into
    /// InfoletNews.Options, then disables Apply.
    /// </summary>
    private void ApplyChanges()
    {
      // The layout suspension is paired with ResumeLayout at the end of the method. Keep the two
      // paired if steps are added between them.
      SuspendLayout();

      InfoletNews.Options.ShowAlerts		= checkBoxShowPopup.Checked;
      InfoletNews.Options.PlaySound			= checkBoxPlaySound.Checked;
			// The corner is stored as its enum number. BottomLeft goes out as 2, and the
			// constructor casts 2 back to BottomLeft on the next load.
			InfoletNews.Options.AlertLocation	= (int)InfoletPopupLocation;
      // Only this call persists the options. The lines above change just the shared in-memory
      // values.
      InfoletNews.Options.Save();

      buttonApply.Enabled = false;

      ResumeLayout();
    } // ApplyChanges
    
    #endregion

    #region Properties ===========================================================================

    /// <summary>
    /// Keeps at most one corner button highlighted, since BackColor is set only here. Going from
    /// BottomRight to TopLeft resets buttonBottomRight to the control colour and paints
    /// buttonTopLeft with the active caption colour. Setting the same corner again resets its
    /// button and then highlights it again.
    /// </summary>
    InfoletPopupLocations InfoletPopupLocation
    {
      get { return infoletPopupLocation;  }

      set 
      {
        // The old corner's button must be reset before the field is overwritten. After the
        // assignment the old value is gone and its highlight would stay.
        switch (infoletPopupLocation)
        {
          case InfoletPopupLocations.TopLeft:		buttonTopLeft.BackColor = SystemColors.Control;			break;
          case InfoletPopupLocations.TopRight:		buttonTopRight.BackColor = SystemColors.Control;		break;
          case InfoletPopupLocations.BottomLeft:	buttonBottomLeft.BackColor = SystemColors.Control;	  break;
          case InfoletPopupLocations.BottomRight:	buttonBottomRight.BackColor = SystemColors.Control;	break;
        } // switch

        infoletPopupLocation = value;
        switch (infoletPopupLocation)
        {
          case InfoletPopupLocations.TopLeft:		buttonTopLeft.BackColor = SystemColors.ActiveCaption;			break;
          case InfoletPopupLocations.TopRight:	buttonTopRight.BackColor = SystemColors.ActiveCaption;		break;
          case InfoletPopupLocations.BottomLeft:	buttonBottomLeft.BackColor = SystemColors.ActiveCaption;	break;
          case InfoletPopupLocations.BottomRight:	buttonBottomRight.BackColor = SystemColors.ActiveCaption;	break;
        } // switch
      } // set
    } // InfoletPopupLocation

    #endregion

    private void checkBoxShowPopup_CheckedChanged(object sender, System.EventArgs e)
    {
      // Any change turns Apply on, including a change back to the stored value.
      buttonApply.Enabled = true;
      // With pop-ups off, the sound box and corner buttons are only disabled. Their values are
      // still saved by ApplyChanges.
      checkBoxPlaySound.Enabled = checkBoxShowPopup.Checked;
      buttonBottomLeft.Enabled  = checkBoxShowPopup.Checked;
      buttonBottomRight.Enabled = checkBoxShowPopup.Checked;
      buttonTopLeft.Enabled     = checkBoxShowPopup.Checked;
      buttonTopRight.Enabled    = checkBoxShowPopup.Checked;
    } // checkBoxShowPopup_CheckedChanged

    private void buttonAdvanced_Click(object sender, System.EventArgs e)
    {
      // The agents dialog is modal and takes null. What it changes does not affect this form's
      // Apply state.
      AgentsForm af = new AgentsForm(null);
      af.ShowDialog();
      // A form shown with ShowDialog is not disposed when it closes, so it is disposed here once
      // the dialog returns.
      af.Dispose();
    } // buttonAdvanced_Click

    private void checkBoxPlaySound_CheckedChanged(object sender, System.EventArgs e)
    {
      // The sound setting is only read from the check box when ApplyChanges runs. Until then this
      // handler just turns Apply on.
      buttonApply.Enabled = true;
    } // checkBoxPlaySound_CheckedChanged

    /// <summary>
    /// Each of the four corner handlers sets the property, which moves the highlight, and then
    /// turns Apply on. The corner reaches Options only through ApplyChanges.
    /// </summary>
    private void buttonTopLeft_Click(object sender, System.EventArgs e)
    {
      InfoletPopupLocation = InfoletPopupLocations.TopLeft;
      buttonApply.Enabled = true;
    } // buttonTopLeft_Click

    private void buttonTopRight_Click(object sender, System.EventArgs e)
    {
      InfoletPopupLocation = InfoletPopupLocations.TopRight;
      buttonApply.Enabled = true;
    } // buttonTopRight_Click

    private void buttonBottomLeft_Click(object sender, System.EventArgs e)
    {
      InfoletPopupLocation = InfoletPopupLocations.BottomLeft;
      buttonApply.Enabled = true;
    } // buttonBottomLeft_Click

    private void buttonBottomRight_Click(object sender, System.EventArgs e)
    {
      InfoletPopupLocation = InfoletPopupLocations.BottomRight;
      buttonApply.Enabled = true;
    } // buttonBottomRight_Click

    private void menuItemClear_Click(object sender, System.EventArgs e)
    {
      // A second click on a pending clear cancels it without asking. Confirmation is asked only
      // when marking, and No is the default button.
      if (pendingClear[rightClickIndex])
      {
        // Unmarking leaves Apply in whatever state it was in. It does not turn it on or off.
        pendingClear[rightClickIndex]  = false;
        // menuItemClear is a single shared item, so its check mark shows the flag for the current
        // rightClickIndex only.
        menuItemClear.Checked          = false;
      }
      else if (DialogResult.Yes == MessageBox.Show(
        labelClearOk.Text, 
        "InfoletNews", 
        MessageBoxButtons.YesNo, 
        MessageBoxIcon.Question, 
        MessageBoxDefaultButton.Button2))
      {
        // This branch runs only on Yes. Answering No leaves the flag, the check mark and Apply
        // unchanged.
        pendingClear[rightClickIndex]      = true;
        buttonApply.Enabled                = true;
        menuItemClear.Checked              = true;
      } // else if
    } // menuItemClear_Click

    private void menuItemRemove_Click(object sender, System.EventArgs e)
    {
      // Removal works like clear: unmarking needs no confirmation, and marking defaults to No.
      if (pendingRemove[rightClickIndex])
      {
        // As with clear, unmarking a pending removal does not change the Apply button.
        pendingRemove[rightClickIndex]  = false;
        menuItemRemove.Checked          = false;
      }
      else if (DialogResult.Yes == MessageBox.Show(
                labelRemoveOk.Text, 
                "InfoletNews", 
                MessageBoxButtons.YesNo, 
                MessageBoxIcon.Question, 
                MessageBoxDefaultButton.Button2))
      {
        pendingRemove[rightClickIndex] = true;
        buttonApply.Enabled            = true;
        // Like menuItemClear, this single check mark reflects only the slot at rightClickIndex.
        menuItemRemove.Checked         = true;
      } // else if
    } // menuItemRemove_Click
    
    /// <summary>
    /// This only records the interval in the array for the given slot and enables Apply. Nothing
    /// else is changed here.
    /// </summary>
    private void SetRefreshInterval(int index, int interval) 
    {
      // The index always comes from rightClickIndex through the menu handlers. Picking the
      // interval the slot already holds still turns Apply on.
      intervals[index] = interval;
      buttonApply.Enabled = true;
    } // SetRefreshInterval

    /// <summary>
    /// Each menu item passes its own fixed value. For example, the 60 item stores 60 at
    /// rightClickIndex.
    /// </summary>
    private void menuItem10_Click(object sender, System.EventArgs e)	{	SetRefreshInterval(rightClickIndex, 	10);	}
    private void menuItem15_Click(object sender, System.EventArgs e)	{	SetRefreshInterval(rightClickIndex, 	15);	}
    private void menuItem30_Click(object sender, System.EventArgs e)	{	SetRefreshInterval(rightClickIndex, 	30);	}
    private void menuItem60_Click(object sender, System.EventArgs e)	{	SetRefreshInterval(rightClickIndex, 	60);	}
    private void menuItem120_Click(object sender, System.EventArgs e) {	SetRefreshInterval(rightClickIndex, 120);	}
    private void menuItem240_Click(object sender, System.EventArgs e) {	SetRefreshInterval(rightClickIndex, 240);	}
    private void menuItem480_Click(object sender, System.EventArgs e) {	SetRefreshInterval(rightClickIndex, 480);	}
    private void menuItem720_Click(object sender, System.EventArgs e) {	SetRefreshInterval(rightClickIndex, 720);	}
    /// <summary>
    /// The nine items pass 10 through 1440 in the same order as their designer Index values 0 to 8,
    /// so the 1440 item, at Index 8, stores 1440.
    /// </summary>
    private void menuItem1440_Click(object sender, System.EventArgs e) {	SetRefreshInterval(rightClickIndex, 1440);	}

    private void buttonNewSource_Click(object sender, System.EventArgs e)
    {
      NewSourceForm nsf = new NewSourceForm();
      // The source is added only when the dialog returns OK. Cancelling adds nothing.
      if (DialogResult.OK == nsf.ShowDialog())
      {
        // AddSource is called on the dialog instance while it is still alive, using whatever the
        // dialog collected before it returned OK.
        nsf.AddSource();
      } // if
      // Disposal comes after AddSource so the dialog's state is still there when the source is
      // added, and it runs whether the dialog returned OK or not.
      nsf.Dispose();
    } // buttonNewSource_Click
	} // class OptionsForm
} // namespace PrileLin

/*
 * A settings dialog: the caller fills the data properties before showing it, the Load handler
 * copies them into the check boxes and fills the compressor combo, and the FormClosed handler
 * copies the control states back into the same properties so the caller can read them afterwards.
 * The backing fields are the only state shared between caller and controls. The compressor
 * selection also updates live through the combo's SelectedIndexChanged handler, which Load
 * detaches while it sets up the initial selection.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using DVDVideoSoft.DialogForms;
using VDI = Free3DVideoMaker.VDInterop.VDInteropDefs;

namespace Free3DVideoMaker {
  public class OptionsForm : OptionsFormBase {
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public OptionsForm(Form owner) {
      InitializeComponent();
      Owner = owner;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    protected override ComboBox GetLanguageCombo() {
      return lang;
    }
    #region Data properties
    /// <summary>
    /// The flag fields start false and reach the check boxes only in OptionsForm_Load, so values
    /// set after the form has loaded are not shown.
    /// </summary>
    bool _keepFrameAspectRatio = false;
    public bool KeepFrameAspectRatio {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get {
        return _keepFrameAspectRatio;
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      set {
        _keepFrameAspectRatio = value;
      }
    }

    bool _alignCenterImages = false;
    public bool AlignCenterImages {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get {
        return _alignCenterImages;
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      set {
        _alignCenterImages = value;
      }
    }

    bool _showImageFrameBorders = false;
    public bool ShowImageFrameBorders {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get {
        return _showImageFrameBorders;
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      set {
        _showImageFrameBorders = value;
      }
    }

    bool _bOpenLastInputFilesAtStarting = false;
    public bool OpenLastInputFilesAtStarting {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get {
        return _bOpenLastInputFilesAtStarting;
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      set {
        _bOpenLastInputFilesAtStarting = value;
      }
    }

    bool _bUsePreviousMainWindowPosition = false;
    public bool UsePreviousMainWindowPosition {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get {
        return _bUsePreviousMainWindowPosition;
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      set {
        _bUsePreviousMainWindowPosition = value;
      }
    }

    /// <summary>
    /// The setter is write-only and appends rather than replaces: assigning a list of 2 and then
    /// one of 3 leaves 5 entries. Only a null assignment clears it.
    /// </summary>
    IList<VDI.MediaCompressorOptions> _compressorsList = new List<VDI.MediaCompressorOptions>();
    public IList<VDI.MediaCompressorOptions> CompressorsList {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      set {
        if(value == null) {
          _compressorsList.Clear();
        } else {
          foreach(VDI.MediaCompressorOptions _option in value) {
            _compressorsList.Add(_option);
          }
        }
      }
    }

    /// <summary>
    /// Read by Load to preselect a combo entry, then overwritten by user selection changes and
    /// again on close.
    /// </summary>
    VDI.MediaCompressorOptions _selectedCompressor;
    public VDI.MediaCompressorOptions SelectedCompressor {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      get {
        return _selectedCompressor;
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      set {
        _selectedCompressor = value;
      }
    }
    #endregion

    #region Logic
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void OptionsForm_Load(object sender, EventArgs e) {
      checkAspectRatio.Checked = KeepFrameAspectRatio;
      cbAlignCenterImages.Checked = AlignCenterImages;
      cbShowImageFrameBorders.Checked = ShowImageFrameBorders;
      cbxOpenLastInputFilesAtStarting.Checked = OpenLastInputFilesAtStarting;
      cbxUsePreviousMainWindowPosition.Checked = UsePreviousMainWindowPosition;
      // Replaces whatever text the resources applied to this label.
      lblCompressor.Text = "Compressor:";
      comboCompressor.Items.Clear();

      if(_compressorsList == null) {
        return;
      }

      foreach(VDI.MediaCompressorOptions cmpopt in _compressorsList) {
        // Entries with a null or empty name are skipped, so combo indexes need not match
        // _compressorsList indexes.
        if(string.IsNullOrEmpty(cmpopt.name)) {
          continue;
        }

        comboCompressor.Items.Add(new CompressorItem(cmpopt));
      }

      // The designer attached this handler. Without detaching it, setting SelectedIndex to 0 below
      // would overwrite SelectedCompressor with the first item, and the name search would then
      // look for that item instead of the caller's choice.
      comboCompressor.SelectedIndexChanged -= new EventHandler(comboCompressor_SelectedIndexChanged);

      // Falls back to the first entry, so something is selected even when no name matches.
      if(comboCompressor.Items.Count > 0) {
        comboCompressor.SelectedIndex = 0;
      }

      // Case-insensitive match, first hit wins. If the name is "ABC" and item 2 is named "abc",
      // index 2 is selected; with no match, index 0 stays.
      if(!string.IsNullOrEmpty(SelectedCompressor.name)) {
        for(int i = 0; i < comboCompressor.Items.Count; i++) {
          CompressorItem item = (CompressorItem)comboCompressor.Items[i];
          if(string.Compare(item.Compressor().name, SelectedCompressor.name, true) == 0) {
            comboCompressor.SelectedIndex = i;
            break;
          }
        }
      }

      // Reattached so later user picks update SelectedCompressor immediately.
      comboCompressor.SelectedIndexChanged += new EventHandler(comboCompressor_SelectedIndexChanged);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void OptionsForm_FormClosed(object sender, FormClosedEventArgs e) {
      // Runs on every close, whether through OK, Cancel or the window frame. The buttons only set
      // DialogResult, so the caller has to check that result to tell the cases apart.
      KeepFrameAspectRatio = checkAspectRatio.Checked;
      AlignCenterImages = cbAlignCenterImages.Checked;
      ShowImageFrameBorders = cbShowImageFrameBorders.Checked;
      OpenLastInputFilesAtStarting = cbxOpenLastInputFilesAtStarting.Checked;
      UsePreviousMainWindowPosition = cbxUsePreviousMainWindowPosition.Checked;
      // SelectedItem is null when the combo is empty, and then SelectedCompressor keeps the value
      // the caller passed in.
      if(comboCompressor.SelectedItem != null) {
        SelectedCompressor = ((CompressorItem)comboCompressor.SelectedItem).Compressor();
      }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void btnCheckUpdates_Click(object sender, EventArgs e) {
      // Delegates to the base class handler.
      OnCheckUpdatesClick();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void comboCompressor_SelectedIndexChanged(object sender, EventArgs e) {
      // Keeps SelectedCompressor in step with the user's choice while the dialog is open.
      if(comboCompressor.SelectedItem != null) {
        SelectedCompressor = ((CompressorItem)comboCompressor.SelectedItem).Compressor();
      }
    }
    #endregion

    /// <summary>
    /// Wraps a compressor entry for the combo box, which displays each item through ToString while
    /// Compressor() returns the wrapped options.
    /// </summary>
    private class CompressorItem {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public CompressorItem(VDI.MediaCompressorOptions options) {
        _compressorOptions = options;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public VDI.MediaCompressorOptions Compressor() {
        return _compressorOptions;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public override string ToString() {
        // Prefers the description and falls back to the name: an empty desc with name "X" shows
        // "X".
        if(string.IsNullOrEmpty(_compressorOptions.desc)) {
          return _compressorOptions.name;
        } else {
          return _compressorOptions.desc;
        }
      }

      VDI.MediaCompressorOptions _compressorOptions;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    protected override void Dispose(bool disposing) {
      // Disposes the designer component container only on explicit disposal, before the base class
      // releases the form.
      if(disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Builds the control tree and applies localized layout from resources. It sets Enter and Esc
    /// to OK and Cancel through AcceptButton and CancelButton, and each of those buttons'
    /// DialogResult closes a modal dialog. It also registers the Load, FormClosed, check-updates
    /// Click and compressor SelectedIndexChanged handlers.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void InitializeComponent() {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsForm));
        buttonsPanel = new System.Windows.Forms.Panel();
        btnCancel = new System.Windows.Forms.Button();
        btnCheckUpdates = new System.Windows.Forms.Button();
        btnOK = new System.Windows.Forms.Button();
        guiPanel = new System.Windows.Forms.Panel();
        lang = new System.Windows.Forms.ComboBox();
        lblLang = new System.Windows.Forms.Label();
        labelRed = new System.Windows.Forms.Label();
        labelGreen = new System.Windows.Forms.Label();
        lblCompressor = new System.Windows.Forms.Label();
        labelBlue = new System.Windows.Forms.Label();
        checkAspectRatio = new System.Windows.Forms.CheckBox();
        generalPanel = new System.Windows.Forms.Panel();
        cbxOpenLastInputFilesAtStarting = new System.Windows.Forms.CheckBox();
        cbxUsePreviousMainWindowPosition = new System.Windows.Forms.CheckBox();
        cbAlignCenterImages = new System.Windows.Forms.CheckBox();
        cbShowImageFrameBorders = new System.Windows.Forms.CheckBox();
        packPanel = new System.Windows.Forms.Panel();
        comboCompressor = new System.Windows.Forms.ComboBox();
        buttonsPanel.SuspendLayout();
        guiPanel.SuspendLayout();
        generalPanel.SuspendLayout();
        packPanel.SuspendLayout();
        SuspendLayout();
        // 
        // buttonsPanel
        // 
        this.buttonsPanel.Controls.Add(btnCancel);
        this.buttonsPanel.Controls.Add(btnCheckUpdates);
        this.buttonsPanel.Controls.Add(btnOK);
        resources.ApplyResources(buttonsPanel, "buttonsPanel");
        buttonsPanel.Name = "buttonsPanel";
        // 
        // btnCancel
        // 
        resources.ApplyResources(btnCancel, "btnCancel");
        btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        btnCancel.Name = "btnCancel";
        btnCancel.UseVisualStyleBackColor = true;
        // 
        // btnCheckUpdates
        // 
        resources.ApplyResources(btnCheckUpdates, "btnCheckUpdates");
        btnCheckUpdates.Name = "btnCheckUpdates";
        btnCheckUpdates.UseVisualStyleBackColor = true;
        btnCheckUpdates.Click += new System.EventHandler(btnCheckUpdates_Click);
        // 
        // btnOK
        // 
        resources.ApplyResources(btnOK, "btnOK");
        btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
        btnOK.Name = "btnOK";
        btnOK.UseVisualStyleBackColor = true;
        // 
        // guiPanel
        // 
        this.guiPanel.Controls.Add(lang);
        this.guiPanel.Controls.Add(lblLang);
        resources.ApplyResources(guiPanel, "guiPanel");
        guiPanel.Name = "guiPanel";
        // 
        // lang
        // 
        lang.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        resources.ApplyResources(lang, "lang");
        lang.FormattingEnabled = true;
        lang.Name = "lang";
        // 
        // lblLang
        // 
        resources.ApplyResources(lblLang, "lblLang");
        lblLang.Name = "lblLang";
        // 
        // labelRed
        // 
        labelRed.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        resources.ApplyResources(labelRed, "labelRed");
        labelRed.Name = "labelRed";
        // 
        // labelGreen
        // 
        labelGreen.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        resources.ApplyResources(labelGreen, "labelGreen");
        labelGreen.Name = "labelGreen";
        // 
        // lblCompressor
        // 
        resources.ApplyResources(lblCompressor, "lblCompressor");
        lblCompressor.Name = "lblCompressor";
        // 
        // labelBlue
        // 
        labelBlue.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        resources.ApplyResources(labelBlue, "labelBlue");
        labelBlue.Name = "labelBlue";
        // 
        // checkAspectRatio
        // 
        resources.ApplyResources(checkAspectRatio, "checkAspectRatio");
        checkAspectRatio.Name = "checkAspectRatio";
        checkAspectRatio.UseVisualStyleBackColor = true;
        // 
        // generalPanel
        // 
        resources.ApplyResources(generalPanel, "generalPanel");
        this.generalPanel.Controls.Add(cbxOpenLastInputFilesAtStarting);
        this.generalPanel.Controls.Add(cbxUsePreviousMainWindowPosition);
        this.generalPanel.Controls.Add(cbAlignCenterImages);
        this.generalPanel.Controls.Add(cbShowImageFrameBorders);
        this.generalPanel.Controls.Add(checkAspectRatio);
        generalPanel.Name = "generalPanel";
        // 
        // cbxOpenLastInputFilesAtStarting
        // 
        resources.ApplyResources(cbxOpenLastInputFilesAtStarting, "cbxOpenLastInputFilesAtStarting");
        cbxOpenLastInputFilesAtStarting.Name = "cbxOpenLastInputFilesAtStarting";
        cbxOpenLastInputFilesAtStarting.UseVisualStyleBackColor = true;
        // 
        // cbxUsePreviousMainWindowPosition
        // 
        resources.ApplyResources(cbxUsePreviousMainWindowPosition, "cbxUsePreviousMainWindowPosition");
        cbxUsePreviousMainWindowPosition.Name = "cbxUsePreviousMainWindowPosition";
        cbxUsePreviousMainWindowPosition.UseVisualStyleBackColor = true;
        // 
        // cbAlignCenterImages
        // 
        resources.ApplyResources(cbAlignCenterImages, "cbAlignCenterImages");
        cbAlignCenterImages.Name = "cbAlignCenterImages";
        cbAlignCenterImages.UseVisualStyleBackColor = true;
        // 
        // cbShowImageFrameBorders
        // 
        resources.ApplyResources(cbShowImageFrameBorders, "cbShowImageFrameBorders");
        cbShowImageFrameBorders.Name = "cbShowImageFrameBorders";
        cbShowImageFrameBorders.UseVisualStyleBackColor = true;
        // 
        // packPanel
        // 
        this.packPanel.Controls.Add(comboCompressor);
        this.packPanel.Controls.Add(lblCompressor);
        resources.ApplyResources(packPanel, "packPanel");
        packPanel.Name = "packPanel";
        // 
        // comboCompressor
        // 
        comboCompressor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        resources.ApplyResources(comboCompressor, "comboCompressor");
        comboCompressor.FormattingEnabled = true;
        comboCompressor.Name = "comboCompressor";
        comboCompressor.SelectedIndexChanged += new System.EventHandler(comboCompressor_SelectedIndexChanged);
        // 
        // OptionsForm
        // 
        AcceptButton = btnOK;
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        CancelButton = btnCancel;
        resources.ApplyResources(this, "$this");
        Controls.Add(this.packPanel);
        Controls.Add(this.generalPanel);
        Controls.Add(this.labelBlue);
        Controls.Add(this.labelGreen);
        Controls.Add(this.buttonsPanel);
        Controls.Add(this.guiPanel);
        Controls.Add(this.labelRed);
        MinimizeBox = false;
        Name = "OptionsForm";
        ShowIcon = false;
        FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OptionsForm_FormClosed);
        Load += new System.EventHandler(this.OptionsForm_Load);
        buttonsPanel.ResumeLayout(false);
        guiPanel.ResumeLayout(false);
        guiPanel.PerformLayout();
        generalPanel.ResumeLayout(false);
        generalPanel.PerformLayout();
        packPanel.ResumeLayout(false);
        packPanel.PerformLayout();
        ResumeLayout(false);
    }

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Panel buttonsPanel;
    private System.Windows.Forms.Button btnCheckUpdates;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.Panel guiPanel;
    private System.Windows.Forms.ComboBox lang;
    private System.Windows.Forms.Label lblLang;
    private System.Windows.Forms.Label labelRed;
    private System.Windows.Forms.Label labelGreen;
    private System.Windows.Forms.Label lblCompressor;
    private System.Windows.Forms.Label labelBlue;
    private System.Windows.Forms.CheckBox checkAspectRatio;
    private System.Windows.Forms.Panel generalPanel;
    private System.Windows.Forms.CheckBox cbShowImageFrameBorders;
    private System.Windows.Forms.Panel packPanel;
    private System.Windows.Forms.CheckBox cbAlignCenterImages;
    private System.Windows.Forms.CheckBox cbxUsePreviousMainWindowPosition;
    private System.Windows.Forms.CheckBox cbxOpenLastInputFilesAtStarting;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.ComboBox comboCompressor;
    #endregion
  }
}

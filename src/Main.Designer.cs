namespace Free3DVideoMaker
{
    public partial class Main : DVDVideoSoft.AppFx.DvsMain
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
            this.stopButton = new System.Windows.Forms.Button();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.statusLabel = new System.Windows.Forms.Label();
            this.optionsButton = new System.Windows.Forms.Button();
            this.anaglyphComboBox = new System.Windows.Forms.ComboBox();
            this.firstVideoLabel = new System.Windows.Forms.Label();
            this.secondVideoLabel = new System.Windows.Forms.Label();
            this.outputLabel = new System.Windows.Forms.Label();
            this.durationLabel = new System.Windows.Forms.Label();
            this.openInputButton = new System.Windows.Forms.Button();
            this.firstPlayButton = new System.Windows.Forms.Button();
            this.inputPathBox = new System.Windows.Forms.TextBox();
            this.actionButton = new System.Windows.Forms.Button();
            this.linkButton = new System.Windows.Forms.Button();
            this.stopAllButton = new System.Windows.Forms.Button();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.secondDurationLabel = new System.Windows.Forms.Label();
            this.firstDurationLabel = new System.Windows.Forms.Label();
            this.outputRangeSelector = new DVDVideoSoft.Controls.RangeSelector();
            this.secondRangeSelector = new DVDVideoSoft.Controls.RangeSelector();
            this.framesTable = new System.Windows.Forms.TableLayoutPanel();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.fileMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.alignCenterMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.firstSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.framesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.displayMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.outputMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.secondSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.fileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openLastMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.anaglyphMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.audioMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.compressorMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.thirdSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.zoomMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sourceMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.secondPreviewBox = new System.Windows.Forms.PictureBox();
            this.firstPreviewBox = new System.Windows.Forms.PictureBox();
            this.centerPreview = new System.Windows.Forms.PictureBox();
            this.conversionWorker = new System.ComponentModel.BackgroundWorker();
            this.inputFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.outputFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.rememberChoiceCheckBox = new System.Windows.Forms.CheckBox();
            this.fourthSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.playInputButton = new System.Windows.Forms.Button();
            this.conversionWorker2 = new System.ComponentModel.BackgroundWorker();
            this.firstRangeSelector = new DVDVideoSoft.Controls.RangeSelector();
            this.contentPanel.SuspendLayout();
            this.framesTable.SuspendLayout();
            this.contextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.secondPreviewBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.firstPreviewBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.centerPreview)).BeginInit();
            this.SuspendLayout();
            // 
            // stopButton
            // 
            resources.ApplyResources(this.stopButton, "stopButton");
            this.stopButton.Name = "stopButton";
            this.stopButton.UseVisualStyleBackColor = true;
            this.stopButton.Click += new System.EventHandler(this.OnStopButtonClick);
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.MinimumSize = new System.Drawing.Size(528, 17);
            this.progressBar.Name = "progressBar";
            // 
            // statusLabel
            // 
            resources.ApplyResources(this.statusLabel, "statusLabel");
            this.statusLabel.BackColor = System.Drawing.Color.Transparent;
            this.statusLabel.Name = "statusLabel";
            // 
            // optionsButton
            // 
            resources.ApplyResources(this.optionsButton, "optionsButton");
            this.optionsButton.Name = "optionsButton";
            this.optionsButton.UseVisualStyleBackColor = true;
            this.optionsButton.Click += new System.EventHandler(this.ShowOptionsDialog);
            // 
            // anaglyphComboBox
            // 
            resources.ApplyResources(this.anaglyphComboBox, "anaglyphComboBox");
            this.anaglyphComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.anaglyphComboBox.FormattingEnabled = true;
            this.anaglyphComboBox.Name = "anaglyphComboBox";
            this.anaglyphComboBox.SelectedIndexChanged += new System.EventHandler(this.OnAnaglyphMethodChanged);
            // 
            // firstVideoLabel
            // 
            resources.ApplyResources(this.firstVideoLabel, "firstVideoLabel");
            this.firstVideoLabel.BackColor = System.Drawing.Color.Transparent;
            this.firstVideoLabel.Name = "firstVideoLabel";
            // 
            // secondVideoLabel
            // 
            resources.ApplyResources(this.secondVideoLabel, "secondVideoLabel");
            this.secondVideoLabel.BackColor = System.Drawing.Color.Transparent;
            this.secondVideoLabel.Name = "secondVideoLabel";
            // 
            // outputLabel
            // 
            resources.ApplyResources(this.outputLabel, "outputLabel");
            this.outputLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.outputLabel.Name = "outputLabel";
            // 
            // durationLabel
            // 
            resources.ApplyResources(this.durationLabel, "durationLabel");
            this.durationLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.durationLabel.Name = "durationLabel";
            // 
            // openInputButton
            // 
            resources.ApplyResources(this.openInputButton, "openInputButton");
            this.openInputButton.Name = "openInputButton";
            this.openInputButton.UseVisualStyleBackColor = true;
            this.openInputButton.Click += new System.EventHandler(this.OnStopClick);
            // 
            // firstPlayButton
            // 
            resources.ApplyResources(this.firstPlayButton, "firstPlayButton");
            this.firstPlayButton.Name = "firstPlayButton";
            this.firstPlayButton.UseVisualStyleBackColor = true;
            this.firstPlayButton.Click += new System.EventHandler(this.OnRunClick);
            // 
            // inputPathBox
            // 
            resources.ApplyResources(this.inputPathBox, "inputPathBox");
            this.inputPathBox.Name = "inputPathBox";
            this.inputPathBox.TextChanged += new System.EventHandler(this.OnInputPathChanged);
            this.inputPathBox.TextChanged += new System.EventHandler(this.OnClearClick);
            // 
            // actionButton
            // 
            resources.ApplyResources(this.actionButton, "actionButton");
            this.actionButton.Name = "actionButton";
            this.actionButton.UseVisualStyleBackColor = true;
            this.actionButton.Click += new System.EventHandler(this.ConvertMediaFiles);
            // 
            // linkButton
            // 
            resources.ApplyResources(this.linkButton, "linkButton");
            this.linkButton.Name = "linkButton";
            this.linkButton.UseVisualStyleBackColor = true;
            this.linkButton.Click += new System.EventHandler(this.OpenSecondInputFile);
            // 
            // stopAllButton
            // 
            resources.ApplyResources(this.stopAllButton, "stopAllButton");
            this.stopAllButton.Name = "stopAllButton";
            this.stopAllButton.UseVisualStyleBackColor = true;
            this.stopAllButton.Click += new System.EventHandler(this.OpenInputFile);
            // 
            // contentPanel
            // 
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Controls.Add(this.secondDurationLabel);
            this.contentPanel.Controls.Add(this.firstDurationLabel);
            this.contentPanel.Controls.Add(this.outputRangeSelector);
            this.contentPanel.Controls.Add(this.secondRangeSelector);
            this.contentPanel.Controls.Add(this.framesTable);
            this.contentPanel.Name = "contentPanel";
            // 
            // secondDurationLabel
            // 
            resources.ApplyResources(this.secondDurationLabel, "secondDurationLabel");
            this.secondDurationLabel.Name = "secondDurationLabel";
            // 
            // firstDurationLabel
            // 
            resources.ApplyResources(this.firstDurationLabel, "firstDurationLabel");
            this.firstDurationLabel.Name = "firstDurationLabel";
            // 
            // outputRangeSelector
            // 
            resources.ApplyResources(this.outputRangeSelector, "outputRangeSelector");
            this.outputRangeSelector.AreaBorderColor = System.Drawing.Color.Gray;
            this.outputRangeSelector.AreaHeight = 9;
            this.outputRangeSelector.AreaInternalColor = System.Drawing.Color.White;
            this.outputRangeSelector.AreaOffset = 2;
            this.outputRangeSelector.BackColor = System.Drawing.Color.Transparent;
            this.outputRangeSelector.Editable = true;
            this.outputRangeSelector.IntersectionColor = System.Drawing.Color.Orange;
            this.outputRangeSelector.IntersectionFrom = 0;
            this.outputRangeSelector.IntersectionTo = 0;
            this.outputRangeSelector.MarkerSize = 5;
            this.outputRangeSelector.Maximum = 100;
            this.outputRangeSelector.Minimum = 0;
            this.outputRangeSelector.Name = "outputRangeSelector";
            this.outputRangeSelector.Position = 0;
            this.outputRangeSelector.RangeColor = System.Drawing.Color.FromArgb(0, 148, 255);
            this.outputRangeSelector.RangeFrom = 0;
            this.outputRangeSelector.RangeTo = 0;
            this.outputRangeSelector.ShowCurrentPosMarker = true;
            this.outputRangeSelector.ShowRangePos = true;
            this.outputRangeSelector.ThumbColor = System.Drawing.Color.Gray;
            this.outputRangeSelector.ThumbRadius = 1;
            this.outputRangeSelector.Type = DVDVideoSoft.Controls.RangeSelector.SliderType.RangeSelector;
            this.outputRangeSelector.RangeFromChanged += new DVDVideoSoft.Controls.RangeSelector.RangeFromChangedDelegate(this.ResolveSecondStartFrame);
            this.outputRangeSelector.RangeToChanged += new DVDVideoSoft.Controls.RangeSelector.RangeToChangedDelegate(this.ResolveSecondEndFrame);
            // 
            // secondRangeSelector
            // 
            resources.ApplyResources(this.secondRangeSelector, "secondRangeSelector");
            this.secondRangeSelector.AreaBorderColor = System.Drawing.Color.Gray;
            this.secondRangeSelector.AreaHeight = 9;
            this.secondRangeSelector.AreaInternalColor = System.Drawing.Color.White;
            this.secondRangeSelector.AreaOffset = 2;
            this.secondRangeSelector.BackColor = System.Drawing.Color.Transparent;
            this.secondRangeSelector.Editable = true;
            this.secondRangeSelector.IntersectionColor = System.Drawing.Color.Orange;
            this.secondRangeSelector.IntersectionFrom = 0;
            this.secondRangeSelector.IntersectionTo = 0;
            this.secondRangeSelector.MarkerSize = 5;
            this.secondRangeSelector.Maximum = 100;
            this.secondRangeSelector.Minimum = 0;
            this.secondRangeSelector.Name = "secondRangeSelector";
            this.secondRangeSelector.Position = 0;
            this.secondRangeSelector.RangeColor = System.Drawing.Color.FromArgb(0, 148, 255);
            this.secondRangeSelector.RangeFrom = 0;
            this.secondRangeSelector.RangeTo = 0;
            this.secondRangeSelector.ShowCurrentPosMarker = true;
            this.secondRangeSelector.ShowRangePos = true;
            this.secondRangeSelector.ThumbColor = System.Drawing.Color.Gray;
            this.secondRangeSelector.ThumbRadius = 1;
            this.secondRangeSelector.Type = DVDVideoSoft.Controls.RangeSelector.SliderType.RangeSelector;
            this.secondRangeSelector.RangeFromChanged += new DVDVideoSoft.Controls.RangeSelector.RangeFromChangedDelegate(this.ResolveFirstStartFrame);
            this.secondRangeSelector.RangeToChanged += new DVDVideoSoft.Controls.RangeSelector.RangeToChangedDelegate(this.ResolveFirstEndFrame);
            // 
            // framesTable
            // 
            resources.ApplyResources(this.framesTable, "framesTable");
            this.framesTable.ContextMenuStrip = this.contextMenu;
            this.framesTable.Controls.Add(this.secondPreviewBox, 2, 0);
            this.framesTable.Controls.Add(this.firstPreviewBox, 0, 0);
            this.framesTable.Controls.Add(this.centerPreview, 1, 0);
            this.framesTable.Name = "framesTable";
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenuItem2,
            this.alignCenterMenuItem,
            this.helpMenuItem,
            this.firstSeparator,
            this.framesMenuItem,
            this.displayMenuItem,
            this.outputMenuItem,
            this.secondSeparator,
            this.fileMenuItem,
            this.openLastMenuItem,
            this.anaglyphMenuItem,
            this.audioMenuItem,
            this.compressorMenuItem,
            this.helpMenuItem2,
            this.exitMenuItem,
            this.thirdSeparator,
            this.zoomMenuItem,
            this.fitMenuItem,
            this.resetMenuItem,
            this.sourceMenuItem});
            this.contextMenu.Name = "contextMenu";
            resources.ApplyResources(this.contextMenu, "contextMenu");
            this.contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.OnFormClosing2);
            // 
            // fileMenuItem2
            // 
            this.fileMenuItem2.CheckOnClick = true;
            this.fileMenuItem2.Name = "fileMenuItem2";
            resources.ApplyResources(this.fileMenuItem2, "fileMenuItem2");
            this.fileMenuItem2.Click += new System.EventHandler(this.OnFileMenuOpening);
            // 
            // alignCenterMenuItem
            // 
            this.alignCenterMenuItem.CheckOnClick = true;
            this.alignCenterMenuItem.Name = "alignCenterMenuItem";
            resources.ApplyResources(this.alignCenterMenuItem, "alignCenterMenuItem");
            this.alignCenterMenuItem.Click += new System.EventHandler(this.OnToolsMenuOpening);
            // 
            // helpMenuItem
            // 
            this.helpMenuItem.Checked = true;
            this.helpMenuItem.CheckOnClick = true;
            this.helpMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.helpMenuItem.Name = "helpMenuItem";
            resources.ApplyResources(this.helpMenuItem, "helpMenuItem");
            this.helpMenuItem.Click += new System.EventHandler(this.OnHelpMenuOpening);
            // 
            // firstSeparator
            // 
            this.firstSeparator.Name = "firstSeparator";
            resources.ApplyResources(this.firstSeparator, "firstSeparator");
            // 
            // framesMenuItem
            // 
            this.framesMenuItem.Name = "framesMenuItem";
            resources.ApplyResources(this.framesMenuItem, "framesMenuItem");
            this.framesMenuItem.Click += new System.EventHandler(this.OnEnablePreviewClick);
            // 
            // displayMenuItem
            // 
            this.displayMenuItem.Name = "displayMenuItem";
            resources.ApplyResources(this.displayMenuItem, "displayMenuItem");
            this.displayMenuItem.Click += new System.EventHandler(this.OnDisablePreviewClick);
            // 
            // outputMenuItem
            // 
            this.outputMenuItem.Name = "outputMenuItem";
            resources.ApplyResources(this.outputMenuItem, "outputMenuItem");
            this.outputMenuItem.Click += new System.EventHandler(this.OnAboutClick);
            // 
            // secondSeparator
            // 
            this.secondSeparator.Name = "secondSeparator";
            resources.ApplyResources(this.secondSeparator, "secondSeparator");
            // 
            // fileMenuItem
            // 
            this.fileMenuItem.Name = "fileMenuItem";
            resources.ApplyResources(this.fileMenuItem, "fileMenuItem");
            this.fileMenuItem.Click += new System.EventHandler(this.OnDisplayAllClick);
            // 
            // openLastMenuItem
            // 
            this.openLastMenuItem.Name = "openLastMenuItem";
            resources.ApplyResources(this.openLastMenuItem, "openLastMenuItem");
            this.openLastMenuItem.Click += new System.EventHandler(this.OnDisplayOutputClick);
            // 
            // anaglyphMenuItem
            // 
            this.anaglyphMenuItem.Name = "anaglyphMenuItem";
            resources.ApplyResources(this.anaglyphMenuItem, "anaglyphMenuItem");
            this.anaglyphMenuItem.Click += new System.EventHandler(this.OnDisplayFirstInputClick);
            // 
            // audioMenuItem
            // 
            this.audioMenuItem.Name = "audioMenuItem";
            resources.ApplyResources(this.audioMenuItem, "audioMenuItem");
            this.audioMenuItem.Click += new System.EventHandler(this.OnDisplaySecondInputClick);
            // 
            // compressorMenuItem
            // 
            this.compressorMenuItem.Name = "compressorMenuItem";
            resources.ApplyResources(this.compressorMenuItem, "compressorMenuItem");
            this.compressorMenuItem.Click += new System.EventHandler(this.OnDisplayFirstInputAndOutputClick);
            // 
            // helpMenuItem2
            // 
            this.helpMenuItem2.Name = "helpMenuItem2";
            resources.ApplyResources(this.helpMenuItem2, "helpMenuItem2");
            this.helpMenuItem2.Click += new System.EventHandler(this.OnDisplaySecondInputAndOutputClick);
            // 
            // exitMenuItem
            // 
            this.exitMenuItem.Name = "exitMenuItem";
            resources.ApplyResources(this.exitMenuItem, "exitMenuItem");
            this.exitMenuItem.Click += new System.EventHandler(this.OnDisplayFirstAndSecondInputClick);
            // 
            // thirdSeparator
            // 
            this.thirdSeparator.Name = "thirdSeparator";
            resources.ApplyResources(this.thirdSeparator, "thirdSeparator");
            // 
            // zoomMenuItem
            // 
            this.zoomMenuItem.Name = "zoomMenuItem";
            resources.ApplyResources(this.zoomMenuItem, "zoomMenuItem");
            this.zoomMenuItem.Click += new System.EventHandler(this.OnCopyFirstInputClick);
            // 
            // fitMenuItem
            // 
            this.fitMenuItem.Name = "fitMenuItem";
            resources.ApplyResources(this.fitMenuItem, "fitMenuItem");
            this.fitMenuItem.Click += new System.EventHandler(this.CopySecondInputFrameToClipboard_Click);
            // 
            // resetMenuItem
            // 
            this.resetMenuItem.Name = "resetMenuItem";
            resources.ApplyResources(this.resetMenuItem, "resetMenuItem");
            this.resetMenuItem.Click += new System.EventHandler(this.OnCopyOutputClick);
            // 
            // sourceMenuItem
            // 
            this.sourceMenuItem.Name = "sourceMenuItem";
            resources.ApplyResources(this.sourceMenuItem, "sourceMenuItem");
            this.sourceMenuItem.Click += new System.EventHandler(this.OnCopyScreenshotsClick);
            // 
            // secondPreviewBox
            // 
            resources.ApplyResources(this.secondPreviewBox, "secondPreviewBox");
            this.secondPreviewBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.secondPreviewBox.ContextMenuStrip = this.contextMenu;
            this.secondPreviewBox.Name = "secondPreviewBox";
            this.secondPreviewBox.TabStop = false;
            // 
            // firstPreviewBox
            // 
            resources.ApplyResources(this.firstPreviewBox, "firstPreviewBox");
            this.firstPreviewBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.firstPreviewBox.ContextMenuStrip = this.contextMenu;
            this.firstPreviewBox.Name = "firstPreviewBox";
            this.firstPreviewBox.TabStop = false;
            // 
            // centerPreview
            // 
            resources.ApplyResources(this.centerPreview, "centerPreview");
            this.centerPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.centerPreview.ContextMenuStrip = this.contextMenu;
            this.centerPreview.Name = "centerPreview";
            this.centerPreview.TabStop = false;
            // 
            // conversionWorker
            // 
            this.conversionWorker.WorkerReportsProgress = true;
            this.conversionWorker.WorkerSupportsCancellation = true;
            this.conversionWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.OnConversionDoWork2);
            this.conversionWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.OnConversionProgressChanged);
            this.conversionWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.OnConversionCompleted);
            // 
            // inputFileDialog
            // 
            this.inputFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.OnFormClosing3);
            // 
            // rememberChoiceCheckBox
            // 
            resources.ApplyResources(this.rememberChoiceCheckBox, "rememberChoiceCheckBox");
            this.rememberChoiceCheckBox.Name = "rememberChoiceCheckBox";
            this.rememberChoiceCheckBox.UseVisualStyleBackColor = true;
            this.rememberChoiceCheckBox.CheckedChanged += new System.EventHandler(this.UpdateControlStates);
            // 
            // fourthSeparator
            // 
            this.fourthSeparator.Name = "fourthSeparator";
            resources.ApplyResources(this.fourthSeparator, "fourthSeparator");
            // 
            // playInputButton
            // 
            resources.ApplyResources(this.playInputButton, "playInputButton");
            this.playInputButton.Name = "playInputButton";
            this.playInputButton.UseVisualStyleBackColor = true;
            this.playInputButton.Click += new System.EventHandler(this.OnPlayInputClick);
            // 
            // conversionWorker2
            // 
            this.conversionWorker2.WorkerSupportsCancellation = true;
            this.conversionWorker2.DoWork += new System.ComponentModel.DoWorkEventHandler(this.OnConversionDoWork);
            // 
            // firstRangeSelector
            // 
            resources.ApplyResources(this.firstRangeSelector, "firstRangeSelector");
            this.firstRangeSelector.AreaBorderColor = System.Drawing.Color.Gray;
            this.firstRangeSelector.AreaHeight = 8;
            this.firstRangeSelector.AreaInternalColor = System.Drawing.Color.White;
            this.firstRangeSelector.AreaOffset = 0;
            this.firstRangeSelector.Editable = true;
            this.firstRangeSelector.IntersectionColor = System.Drawing.Color.Violet;
            this.firstRangeSelector.IntersectionFrom = 0;
            this.firstRangeSelector.IntersectionTo = 0;
            this.firstRangeSelector.MarkerSize = 5;
            this.firstRangeSelector.Maximum = 100;
            this.firstRangeSelector.Minimum = 0;
            this.firstRangeSelector.Name = "firstRangeSelector";
            this.firstRangeSelector.Position = 0;
            this.firstRangeSelector.RangeColor = System.Drawing.Color.FromArgb(0, 148, 255);
            this.firstRangeSelector.RangeFrom = 0;
            this.firstRangeSelector.RangeTo = 0;
            this.firstRangeSelector.ShowCurrentPosMarker = false;
            this.firstRangeSelector.ShowRangePos = true;
            this.firstRangeSelector.ThumbColor = System.Drawing.Color.Silver;
            this.firstRangeSelector.ThumbRadius = 7;
            this.firstRangeSelector.Type = DVDVideoSoft.Controls.RangeSelector.SliderType.RangeTrackBar;
            this.firstRangeSelector.PositionChanged += new DVDVideoSoft.Controls.RangeSelector.PositionChangedDelegate(this.ApplyFrameRange);
            // 
            // Main
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.firstRangeSelector);
            this.Controls.Add(this.rememberChoiceCheckBox);
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.stopButton);
            this.Controls.Add(this.playInputButton);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.optionsButton);
            this.Controls.Add(this.anaglyphComboBox);
            this.Controls.Add(this.outputLabel);
            this.Controls.Add(this.firstVideoLabel);
            this.Controls.Add(this.durationLabel);
            this.Controls.Add(this.secondVideoLabel);
            this.Controls.Add(this.openInputButton);
            this.Controls.Add(this.firstPlayButton);
            this.Controls.Add(this.inputPathBox);
            this.Controls.Add(this.actionButton);
            this.Controls.Add(this.linkButton);
            this.Controls.Add(this.stopAllButton);
            this.Name = "Main";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Activated += new System.EventHandler(this.OnPlaybackStopped);
            this.Deactivate += new System.EventHandler(this.OnFormLoad);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnMainFormClosed);
            this.Load += new System.EventHandler(this.OnMainFormLoad);
            this.Move += new System.EventHandler(this.RefreshUiState);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaintPreview);
            this.Resize += new System.EventHandler(this.ClearPreview);
            this.contentPanel.ResumeLayout(false);
            this.framesTable.ResumeLayout(false);
            this.contextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.secondPreviewBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.firstPreviewBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.centerPreview)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

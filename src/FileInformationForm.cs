/*
 * Shows a fixed-size dialog with read-only details of a source media file: its name, video
 * resolution, frame interval, bit rate, frame rate and codec, and audio bit rate, sample rate,
 * channels and codec. Callers push values in through write-only properties before showing the
 * form. The Load handler then calls UpdateFileInformation once to format each stored value into
 * its text box. Values set after Load are not shown, because nothing else calls
 * UpdateFileInformation. The OK button closes the dialog with DialogResult.OK.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using OS = ResourceStrings.StringTable;


namespace Free3DVideoMaker
{
	/// <summary>
	/// A file information dialog form.
	/// </summary>
	public class FileInformationForm : Form
	{
		/// <summary>
		/// The source file name
		/// </summary>
		string m_fileName = null;

		/// <summary>
		/// The project's Frame Interval information
		/// </summary>
		Defs.FrameInterval m_interval;

		/// <summary>
		/// The video source stream options
		/// </summary>
		VDInterop.VDInteropDefs.VideoStreamOptions m_videoStreamOptions = new VDInterop.VDInteropDefs.VideoStreamOptions();

		/// <summary>
		/// The audio source stream options
		/// </summary>
		VDInterop.VDInteropDefs.AudioStreamOptions m_audioStreamOptions = new VDInterop.VDInteropDefs.AudioStreamOptions();

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label_Separator;
		private System.Windows.Forms.Button button_OK;
		private System.Windows.Forms.GroupBox groupBox_VideoFormat;
		private System.Windows.Forms.TextBox textBox_VideoFormat_BitRate;
		private System.Windows.Forms.Label label_VideoFormat_BitRate;
		private System.Windows.Forms.TextBox textBox_VideoFormat_Codec;
		private System.Windows.Forms.Label label_VideoFormat_Codec;
		private System.Windows.Forms.TextBox textBox_FrameInterval;
		private System.Windows.Forms.Label label_FrameInterval;
		private System.Windows.Forms.TextBox textBox_VideoFormat_Resolution;
		private System.Windows.Forms.Label label_VideoFormat_Resolution;
		private System.Windows.Forms.TextBox textBox_VideoFormat_FrameRate;
		private System.Windows.Forms.Label label_VideoFormat_FrameRate;
		private System.Windows.Forms.GroupBox groupBox_AudioFormat;
		private System.Windows.Forms.TextBox textBox_AudioFormat_Codec;
		private System.Windows.Forms.Label label_AudioFormat_Codec;
		private System.Windows.Forms.TextBox textBox_AudioFormat_Channels;
		private System.Windows.Forms.Label label_AudioFormat_Channels;
		private System.Windows.Forms.TextBox textBox_AudioFormat_SampleRate;
		private System.Windows.Forms.Label label_AudioFormat_SampleRate;
		private System.Windows.Forms.TextBox textBox_AudioFormat_BitRate;
		private System.Windows.Forms.Label label_AudioFormat_BitRate;
		private System.Windows.Forms.TextBox textBox_FileName;

		/// <summary>
		/// Sets the source file name.
		/// </summary>
		/// <value>
		/// The source file name.
		/// </value>
		public string FileName
		{
			// Write-only, like the other three setters; UpdateFileInformation is the only reader,
			// so the value must be assigned before the form loads to appear.
			set
			{
				m_fileName = value;
			}
		}

		/// <summary>
		/// Sets the project's Frame Interval information.
		/// </summary>
		/// <value>
		/// The project's Frame Interval information.
		/// </value>
		public Defs.FrameInterval VideoFrameInterval
		{
			set
			{
				// If this setter is never called, m_interval stays null and the frame interval box
				// is left empty.
				m_interval = value;
			}
		}

		/// <summary>
		/// Sets the video source stream options.
		/// </summary>
		/// <value>
		/// The video stream options.
		/// </value>
		public VDInterop.VDInteropDefs.VideoStreamOptions VideoStreamOptions
		{
			set
			{
				m_videoStreamOptions = value;
			}
		}

		/// <summary>
		/// Sets the audio source stream options.
		/// </summary>
		/// <value>
		/// The audio stream options.
		/// </value>
		public VDInterop.VDInteropDefs.AudioStreamOptions AudioStreamOptions
		{
			set
			{
				m_audioStreamOptions = value;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FileInformationForm"/> class.
		/// </summary>
		public FileInformationForm() { InitializeComponent(); }

		/// <summary>
		/// Updates the file information.
		/// </summary>
		void UpdateFileInformation()
		{
			// A null or empty file name falls back to the string from OS.gm(538), so the header
			// box is never blank.
			textBox_FileName.Text = string.IsNullOrEmpty(m_fileName) ? OS.gm(538) : m_fileName;

			// Width and height are passed as the first and second format arguments, in that order.
			textBox_VideoFormat_Resolution.Text = string.Format(OS.gm(578), m_videoStreamOptions.width, m_videoStreamOptions.height);

			// The null check skips formatting when no interval was supplied; frame count, start
			// frame and end frame are passed as arguments in that order.
			textBox_FrameInterval.Text = m_interval == null ? "" : string.Format(OS.gm(604), m_interval.FramesCount, m_interval.StartFrame, m_interval.EndFrame);

			textBox_VideoFormat_BitRate.Text = string.Format(OS.gm(700), m_videoStreamOptions.bitRate);

			textBox_VideoFormat_FrameRate.Text = string.Format(OS.gm(724), m_videoStreamOptions.frameRate);

			// Prefers the codec description and falls back to the codec name when the description
			// is null or empty; for example, desc "" with name "abc" shows "abc".
			textBox_VideoFormat_Codec.Text = string.IsNullOrEmpty(m_videoStreamOptions.codec.desc) ? m_videoStreamOptions.codec.name : m_videoStreamOptions.codec.desc;

			textBox_AudioFormat_BitRate.Text = string.Format(OS.gm(748), m_audioStreamOptions.bitRate);

			textBox_AudioFormat_SampleRate.Text = string.Format(OS.gm(772), m_audioStreamOptions.sampleRate);

			// A channel count above 1 uses format OS.gm(792); 1, 0 or any lower value uses
			// OS.gm(824). For example, 2 channels takes the first branch and 1 takes the second.
			if (m_audioStreamOptions.channels > 1)
			{
				textBox_AudioFormat_Channels.Text = string.Format(OS.gm(792), m_audioStreamOptions.channels);
			}
			else
			{
				textBox_AudioFormat_Channels.Text = string.Format(OS.gm(824), m_audioStreamOptions.channels);
			}

			// Unlike the video codec, the audio codec always shows the name and ignores any
			// description.
			textBox_AudioFormat_Codec.Text = m_audioStreamOptions.codec.name;
		}

		/// <summary>
		/// Handles the Click event of the button_OK control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		void button_OK_Click(object sender, EventArgs e)
		{
			// DialogResult is what ShowDialog returns to the caller; Close also ends the form when
			// it was shown modelessly.
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Handles the Load event of the FileInformationForm control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		void FileInformationFormLoad(object sender, EventArgs e)
		{
			// Filling the boxes on Load rather than in the constructor lets property values
			// assigned after construction still be displayed.
			UpdateFileInformation();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Child components are disposed only on an explicit Dispose call, when disposing is
			// true; the base class cleanup runs in both cases.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			label_Separator = new System.Windows.Forms.Label();
			button_OK = new System.Windows.Forms.Button();
			groupBox_VideoFormat = new System.Windows.Forms.GroupBox();
			textBox_VideoFormat_FrameRate = new System.Windows.Forms.TextBox();
			label_VideoFormat_FrameRate = new System.Windows.Forms.Label();
			textBox_VideoFormat_BitRate = new System.Windows.Forms.TextBox();
			label_VideoFormat_BitRate = new System.Windows.Forms.Label();
			textBox_VideoFormat_Codec = new System.Windows.Forms.TextBox();
			label_VideoFormat_Codec = new System.Windows.Forms.Label();
			textBox_FrameInterval = new System.Windows.Forms.TextBox();
			label_FrameInterval = new System.Windows.Forms.Label();
			textBox_VideoFormat_Resolution = new System.Windows.Forms.TextBox();
			label_VideoFormat_Resolution = new System.Windows.Forms.Label();
			groupBox_AudioFormat = new System.Windows.Forms.GroupBox();
			textBox_AudioFormat_Codec = new System.Windows.Forms.TextBox();
			label_AudioFormat_Codec = new System.Windows.Forms.Label();
			textBox_AudioFormat_Channels = new System.Windows.Forms.TextBox();
			label_AudioFormat_Channels = new System.Windows.Forms.Label();
			textBox_AudioFormat_SampleRate = new System.Windows.Forms.TextBox();
			label_AudioFormat_SampleRate = new System.Windows.Forms.Label();
			textBox_AudioFormat_BitRate = new System.Windows.Forms.TextBox();
			label_AudioFormat_BitRate = new System.Windows.Forms.Label();
			textBox_FileName = new System.Windows.Forms.TextBox();
			this.groupBox_VideoFormat.SuspendLayout();
			this.groupBox_AudioFormat.SuspendLayout();
			this.SuspendLayout();

			// label_Separator

			label_Separator.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) | System.Windows.Forms.AnchorStyles.Right ) ) );
			label_Separator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			label_Separator.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			label_Separator.Location = new System.Drawing.Point(0, 356);
			label_Separator.Name = OS.gm(854);
			label_Separator.Size = new System.Drawing.Size(469, 2);
			label_Separator.TabIndex = 59;

			// button_OK

			button_OK.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
			button_OK.Font = new System.Drawing.Font( OS.gm(890), 8.65f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 204 ) ) );
			button_OK.Location = new System.Drawing.Point(362, 368);
			button_OK.Name = OS.gm(906);
			button_OK.Size = new System.Drawing.Size(97, 32);
			button_OK.TabIndex = 60;
			button_OK.Text = OS.gm(926);
			button_OK.UseVisualStyleBackColor = true;
			button_OK.Click += new System.EventHandler( this.button_OK_Click );

			// groupBox_VideoFormat

			groupBox_VideoFormat.Controls.Add( textBox_VideoFormat_FrameRate );
			groupBox_VideoFormat.Controls.Add( label_VideoFormat_FrameRate );
			groupBox_VideoFormat.Controls.Add( textBox_VideoFormat_BitRate );
			groupBox_VideoFormat.Controls.Add( label_VideoFormat_BitRate );
			groupBox_VideoFormat.Controls.Add( textBox_VideoFormat_Codec );
			groupBox_VideoFormat.Controls.Add( label_VideoFormat_Codec );
			groupBox_VideoFormat.Controls.Add( textBox_FrameInterval );
			groupBox_VideoFormat.Controls.Add( label_FrameInterval );
			groupBox_VideoFormat.Controls.Add( textBox_VideoFormat_Resolution );
			groupBox_VideoFormat.Controls.Add( label_VideoFormat_Resolution );
			groupBox_VideoFormat.Location = new System.Drawing.Point(10, 34);
			groupBox_VideoFormat.Name = OS.gm(934);
			groupBox_VideoFormat.Size = new System.Drawing.Size(449, 151);
			groupBox_VideoFormat.TabIndex = 61;
			groupBox_VideoFormat.TabStop = false;
			groupBox_VideoFormat.Text = OS.gm(976);

			// textBox_VideoFormat_FrameRate

			textBox_VideoFormat_FrameRate.Location = new System.Drawing.Point(189, 93);
			textBox_VideoFormat_FrameRate.Name = OS.gm(990);
			textBox_VideoFormat_FrameRate.ReadOnly = true;
			textBox_VideoFormat_FrameRate.Size = new System.Drawing.Size(243, 20);
			textBox_VideoFormat_FrameRate.TabIndex = 9;
			textBox_VideoFormat_FrameRate.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;

			// label_VideoFormat_FrameRate

			label_VideoFormat_FrameRate.AutoSize = true;
			label_VideoFormat_FrameRate.Location = new System.Drawing.Point(17, 94);
			label_VideoFormat_FrameRate.Name = OS.gm(1036);
			label_VideoFormat_FrameRate.Size = new System.Drawing.Size(68, 13);
			label_VideoFormat_FrameRate.TabIndex = 8;
			label_VideoFormat_FrameRate.Text = OS.gm(1078);

			// textBox_VideoFormat_BitRate

			textBox_VideoFormat_BitRate.Location = new System.Drawing.Point(189, 70);
			textBox_VideoFormat_BitRate.Name = OS.gm(1106);
			textBox_VideoFormat_BitRate.ReadOnly = true;
			textBox_VideoFormat_BitRate.Size = new System.Drawing.Size(243, 20);
			textBox_VideoFormat_BitRate.TabIndex = 7;
			textBox_VideoFormat_BitRate.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;

			// label_VideoFormat_BitRate

			label_VideoFormat_BitRate.AutoSize = true;
			label_VideoFormat_BitRate.Location = new System.Drawing.Point(17, 71);
			label_VideoFormat_BitRate.Name = OS.gm(1146);
			label_VideoFormat_BitRate.Size = new System.Drawing.Size(43, 13);
			label_VideoFormat_BitRate.TabIndex = 6;
			label_VideoFormat_BitRate.Text = OS.gm(1182);

			// textBox_VideoFormat_Codec

			textBox_VideoFormat_Codec.Location = new System.Drawing.Point(189, 116);
			textBox_VideoFormat_Codec.Name = OS.gm(1204);
			textBox_VideoFormat_Codec.ReadOnly = true;
			textBox_VideoFormat_Codec.Size = new System.Drawing.Size(243, 20);
			textBox_VideoFormat_Codec.TabIndex = 5;
			textBox_VideoFormat_Codec.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;

			// label_VideoFormat_Codec

			label_VideoFormat_Codec.AutoSize = true;
			label_VideoFormat_Codec.Location = new System.Drawing.Point(17, 117);
			label_VideoFormat_Codec.Name = OS.gm(1242);
			label_VideoFormat_Codec.Size = new System.Drawing.Size(44, 13);
			label_VideoFormat_Codec.TabIndex = 4;
			label_VideoFormat_Codec.Text = OS.gm(1276);

			// textBox_FrameInterval

			textBox_FrameInterval.Location = new System.Drawing.Point(189, 47);
			textBox_FrameInterval.Name = OS.gm(1294);
			textBox_FrameInterval.ReadOnly = true;
			textBox_FrameInterval.Size = new System.Drawing.Size(243, 20);
			textBox_FrameInterval.TabIndex = 3;
			textBox_FrameInterval.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;

			// label_FrameInterval

			label_FrameInterval.AutoSize = true;
			label_FrameInterval.Location = new System.Drawing.Point(17, 48);
			label_FrameInterval.Name = OS.gm(1342);
			label_FrameInterval.Size = new System.Drawing.Size(87, 13);
			label_FrameInterval.TabIndex = 2;
			label_FrameInterval.Text = OS.gm(1386);

			// textBox_VideoFormat_Resolution

			textBox_VideoFormat_Resolution.Location = new System.Drawing.Point(189, 25);
			textBox_VideoFormat_Resolution.Name = OS.gm(1420);
			textBox_VideoFormat_Resolution.ReadOnly = true;
			textBox_VideoFormat_Resolution.Size = new System.Drawing.Size(243, 20);
			textBox_VideoFormat_Resolution.TabIndex = 1;
			textBox_VideoFormat_Resolution.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;

			// label_VideoFormat_Resolution

			label_VideoFormat_Resolution.AutoSize = true;
			label_VideoFormat_Resolution.Location = new System.Drawing.Point(17, 26);
			label_VideoFormat_Resolution.Name = OS.gm(1466);
			label_VideoFormat_Resolution.Size = new System.Drawing.Size(65, 13);
			label_VideoFormat_Resolution.TabIndex = 0;
			label_VideoFormat_Resolution.Text = OS.gm(1508);

			// groupBox_AudioFormat

			groupBox_AudioFormat.Controls.Add( textBox_AudioFormat_Codec );
			groupBox_AudioFormat.Controls.Add( label_AudioFormat_Codec );
			groupBox_AudioFormat.Controls.Add( textBox_AudioFormat_Channels );
			groupBox_AudioFormat.Controls.Add( label_AudioFormat_Channels );
			groupBox_AudioFormat.Controls.Add( textBox_AudioFormat_SampleRate );
			groupBox_AudioFormat.Controls.Add( label_AudioFormat_SampleRate );
			groupBox_AudioFormat.Controls.Add( textBox_AudioFormat_BitRate );
			groupBox_AudioFormat.Controls.Add( label_AudioFormat_BitRate );
			groupBox_AudioFormat.Location = new System.Drawing.Point(10, 200);
			groupBox_AudioFormat.Name = OS.gm(1536);
			groupBox_AudioFormat.Size = new System.Drawing.Size(449, 131);
			groupBox_AudioFormat.TabIndex = 62;
			groupBox_AudioFormat.TabStop = false;
			groupBox_AudioFormat.Text = OS.gm(1578);

			// textBox_AudioFormat_Codec

			textBox_AudioFormat_Codec.Location = new System.Drawing.Point(189, 93);
			textBox_AudioFormat_Codec.Name = OS.gm(1592);
			textBox_AudioFormat_Codec.ReadOnly = true;
			textBox_AudioFormat_Codec.Size = new System.Drawing.Size(243, 20);
			textBox_AudioFormat_Codec.TabIndex = 7;
			textBox_AudioFormat_Codec.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;

			// label_AudioFormat_Codec

			label_AudioFormat_Codec.AutoSize = true;
			label_AudioFormat_Codec.Location = new System.Drawing.Point(17, 94);
			label_AudioFormat_Codec.Name = OS.gm(1630);
			label_AudioFormat_Codec.Size = new System.Drawing.Size(44, 13);
			label_AudioFormat_Codec.TabIndex = 6;
			label_AudioFormat_Codec.Text = OS.gm(1664);

			// textBox_AudioFormat_Channels

			textBox_AudioFormat_Channels.Location = new System.Drawing.Point(189, 70);
			textBox_AudioFormat_Channels.Name = OS.gm(1682);
			textBox_AudioFormat_Channels.ReadOnly = true;
			textBox_AudioFormat_Channels.Size = new System.Drawing.Size(243, 20);
			textBox_AudioFormat_Channels.TabIndex = 5;
			textBox_AudioFormat_Channels.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;

			// label_AudioFormat_Channels

			label_AudioFormat_Channels.AutoSize = true;
			label_AudioFormat_Channels.Location = new System.Drawing.Point(17, 71);
			label_AudioFormat_Channels.Name = OS.gm(1726);
			label_AudioFormat_Channels.Size = new System.Drawing.Size(57, 13);
			label_AudioFormat_Channels.TabIndex = 4;
			label_AudioFormat_Channels.Text = OS.gm(1766);

			// textBox_AudioFormat_SampleRate

			textBox_AudioFormat_SampleRate.Location = new System.Drawing.Point(189, 47);
			textBox_AudioFormat_SampleRate.Name = OS.gm(1790);
			textBox_AudioFormat_SampleRate.ReadOnly = true;
			textBox_AudioFormat_SampleRate.Size = new System.Drawing.Size(243, 20);
			textBox_AudioFormat_SampleRate.TabIndex = 3;
			textBox_AudioFormat_SampleRate.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;

			// label_AudioFormat_SampleRate

			label_AudioFormat_SampleRate.AutoSize = true;
			label_AudioFormat_SampleRate.Location = new System.Drawing.Point(17, 48);
			label_AudioFormat_SampleRate.Name = OS.gm(1838);
			label_AudioFormat_SampleRate.Size = new System.Drawing.Size(74, 13);
			label_AudioFormat_SampleRate.TabIndex = 2;
			label_AudioFormat_SampleRate.Text = OS.gm(1882);

			// textBox_AudioFormat_BitRate

			textBox_AudioFormat_BitRate.Location = new System.Drawing.Point(189, 25);
			textBox_AudioFormat_BitRate.Name = OS.gm(1912);
			textBox_AudioFormat_BitRate.ReadOnly = true;
			textBox_AudioFormat_BitRate.Size = new System.Drawing.Size(243, 20);
			textBox_AudioFormat_BitRate.TabIndex = 1;
			textBox_AudioFormat_BitRate.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;

			// label_AudioFormat_BitRate

			label_AudioFormat_BitRate.AutoSize = true;
			label_AudioFormat_BitRate.Location = new System.Drawing.Point(17, 26);
			label_AudioFormat_BitRate.Name = OS.gm(1954);
			label_AudioFormat_BitRate.Size = new System.Drawing.Size(43, 13);
			label_AudioFormat_BitRate.TabIndex = 0;
			label_AudioFormat_BitRate.Text = OS.gm(1992);

			// textBox_FileName

			textBox_FileName.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left ) | System.Windows.Forms.AnchorStyles.Right ) ) );
			textBox_FileName.BorderStyle = System.Windows.Forms.BorderStyle.None;
			textBox_FileName.Location = new System.Drawing.Point(10, 8);
			textBox_FileName.Name = OS.gm(2014);
			textBox_FileName.ReadOnly = true;
			textBox_FileName.Size = new System.Drawing.Size(449, 13);
			textBox_FileName.TabIndex = 64;

			// FileInformationForm

			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(469, 410);
			this.Controls.Add( textBox_FileName );
			this.Controls.Add( groupBox_AudioFormat );
			this.Controls.Add( groupBox_VideoFormat );
			this.Controls.Add( button_OK );
			this.Controls.Add( label_Separator );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = OS.gm(2048);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = OS.gm(2090);
			this.Load += new System.EventHandler( this.FileInformationFormLoad );
			groupBox_VideoFormat.ResumeLayout( false );
			groupBox_VideoFormat.PerformLayout();
			groupBox_AudioFormat.ResumeLayout( false );
			groupBox_AudioFormat.PerformLayout();
			this.ResumeLayout( false );
			this.PerformLayout();
		}
	}
}

/*
 * Keeps two frame intervals in step with two range selector controls, and runs media conversion on
 * a background worker. Each Resolve method reads one end of a selector's range as text. Once the
 * video engine has started, it writes that value into firstInterval or secondInterval, and the
 * createPreviewFrames flag swaps which interval each selector feeds. A valid interval is applied,
 * the selector's position is clamped into the range, and the selectors are reconfigured. The
 * DoWork handler starts the engine or saves the output file, the engine callbacks report
 * ConversionStatus objects through the worker, and the progress handler shows them.
 */
using System;
using Conversion;
using DVDVideoSoft.AppFx;

namespace Free3DVideoMaker
{
	public partial class Main : DvsMain
	{
		/// <summary>
		/// Reads outputRangeSelector.RangeFrom: with createPreviewFrames false it sets
		/// firstInterval's start, otherwise secondInterval's.
		/// </summary>
		private void ResolveSecondStartFrame(out string from)
		{
			// Set before the started check, so the caller gets the selector's text even on the
			// early return.
			from = outputRangeSelector.RangeFrom.ToString();

			// The intervals and selectors are left untouched until the video engine has started.
			if (!videoWrapper.IsStarted())
			{
				return;
			}

			UpdateHintToolTip(false);

			// Stays false when the text doesn't convert to a long, because the empty catch
			// swallows the error and then no range is applied.
			bool isInterval = false;

			try
			{
				long frame = Convert.ToInt64(from);

				if (!createPreviewFrames)
				{
					firstInterval.StartFrame = frame;

					isInterval = firstInterval.IsValidInterval();

					if (isInterval)
					{
						intervalProcessor.IntervalFromFirstSource.Contains(frame);
					}
				}
				else
				{
					secondInterval.StartFrame = frame;

					isInterval = secondInterval.IsValidInterval();

					if (isInterval)
					{
						intervalProcessor.IntervalFromSecondSource.Contains(frame);
					}
				}
			}
			catch { }

			if (isInterval)
			{
				if (!createPreviewFrames)
				{
					ApplyFirstSourceRange();
				}
				else
				{
					ApplySecondSourceRange();
				}
			}

			// Clamps the position into the new range: with RangeFrom 120 and Position 80, Position
			// becomes 120.
			if (outputRangeSelector.Position < outputRangeSelector.RangeFrom)
			{
				outputRangeSelector.Position = outputRangeSelector.RangeFrom;
			}

			// The configuration flags follow the same switch, and both are true only when
			// createPreviewFrames is set.
			if (!createPreviewFrames)
			{
				ConfigureRangeSelectors(false, false);
			}
			else
			{
				ConfigureRangeSelectors(true, true);
			}
		}

		/// <summary>
		/// Counterpart for outputRangeSelector.RangeTo: it sets EndFrame on the interval the flag
		/// picks and always reconfigures with both flags false.
		/// </summary>
		private void ResolveSecondEndFrame(out string to)
		{
			to = outputRangeSelector.RangeTo.ToString();

			if (!videoWrapper.IsStarted())
			{
				return;
			}

			bool isInterval = false;

			try
			{
				long frame = Convert.ToInt64(to);

				if (!createPreviewFrames)
				{
					firstInterval.EndFrame = frame;

					isInterval = firstInterval.IsValidInterval();

					if (isInterval)
					{
						intervalProcessor.IntervalFromFirstSource.Contains(frame);
					}
				}
				else
				{
					secondInterval.EndFrame = frame;

					isInterval = secondInterval.IsValidInterval();

					if (isInterval)
					{
						intervalProcessor.IntervalFromSecondSource.Contains(frame);
					}
				}
			}
			catch { }

			if (isInterval)
			{
				if (!createPreviewFrames)
				{
					ApplyFirstSourceRange();
				}
				else
				{
					ApplySecondSourceRange();
				}
			}

			// Clamps from above: with RangeTo 500 and Position 640, Position becomes 500.
			if (outputRangeSelector.Position > outputRangeSelector.RangeTo)
			{
				outputRangeSelector.Position = outputRangeSelector.RangeTo;
			}

			ConfigureRangeSelectors(false, false);
		}

		/// <summary>
		/// Same steps on secondRangeSelector with the interval choice reversed, so
		/// createPreviewFrames false feeds secondInterval.
		/// </summary>
		private void ResolveFirstStartFrame(out string from)
		{
			from = secondRangeSelector.RangeFrom.ToString();

			if (!videoWrapper.IsStarted())
			{
				return;
			}

			bool isInterval = false;

			try
			{
				long frame = Convert.ToInt64(from);

				if (!createPreviewFrames)
				{
					secondInterval.StartFrame = frame;

					isInterval = secondInterval.IsValidInterval();

					if (isInterval)
					{
						intervalProcessor.IntervalFromSecondSource.Contains(frame);
					}
				}
				else
				{
					firstInterval.StartFrame = frame;

					isInterval = firstInterval.IsValidInterval();

					if (isInterval)
					{
						intervalProcessor.IntervalFromFirstSource.Contains(frame);
					}
				}
			}
			catch { }

			if (isInterval)
			{
				if (!createPreviewFrames)
				{
					ApplySecondSourceRange();
				}
				else
				{
					ApplyFirstSourceRange();
				}
			}

			if (secondRangeSelector.Position < secondRangeSelector.RangeFrom)
			{
				secondRangeSelector.Position = secondRangeSelector.RangeFrom;
			}

			// The flags are reversed compared with ResolveSecondStartFrame: the true pair is used
			// when createPreviewFrames is false.
			if (!createPreviewFrames)
			{
				ConfigureRangeSelectors(true, true);
			}
			else
			{
				ConfigureRangeSelectors(false, false);
			}
		}

		/// <summary>
		/// End-frame counterpart for secondRangeSelector.RangeTo, again with the interval choice
		/// reversed.
		/// </summary>
		private void ResolveFirstEndFrame(out string to)
		{
			to = secondRangeSelector.RangeTo.ToString();

			if (!videoWrapper.IsStarted())
			{
				return;
			}

			bool isInterval = false;

			try
			{
				long frame = Convert.ToInt64(to);

				if (!createPreviewFrames)
				{
					secondInterval.EndFrame = frame;

					isInterval = secondInterval.IsValidInterval();

					if (isInterval)
					{
						intervalProcessor.IntervalFromSecondSource.Contains(frame);
					}
				}
				else
				{
					firstInterval.EndFrame = frame;

					isInterval = firstInterval.IsValidInterval();

					if (isInterval)
					{
						intervalProcessor.IntervalFromFirstSource.Contains(frame);
					}
				}
			}
			catch { }

			if (isInterval)
			{
				if (!createPreviewFrames)
				{
					ApplySecondSourceRange();
				}
				else
				{
					ApplyFirstSourceRange();
				}
			}

			if (secondRangeSelector.Position > secondRangeSelector.RangeTo)
			{
				secondRangeSelector.Position = secondRangeSelector.RangeTo;
			}

			ConfigureRangeSelectors(false, false);
		}

		/// <summary>
		/// Engine progress callback: wraps the status and error codes in a ConversionStatus marked
		/// incomplete and passes status.progress, cast to int, as the percentage.
		/// </summary>
		public void OnStatusOfFileConversion(
			Free3DVideoMaker.VDInterop.VDInteropDefs.StatusOfFileConversion status,
			ulong systemErrorCode, ulong customErrorCode, long param)
		{
			ConversionStatus cs = new ConversionStatus();
			cs.CurrentStatus = status;
			cs.StatusType = 0;
			cs.SystemErrorCode = systemErrorCode;
			cs.CustomErrorCode = customErrorCode;
			cs.Param = param;
			cs.Complete = false;

			// ReportProgress raises ProgressChanged, where OnConversionProgressChanged reads this
			// object back from UserState.
			this.conversionWorker.ReportProgress((int)status.progress, cs);
		}

		/// <summary>
		/// Completion callback: reports 100 percent with Complete set, leaving CurrentStatus and
		/// StatusType at their defaults.
		/// </summary>
		public void OnFileConversionComplete(
			ulong status,
			ulong systemErrorCode, ulong customErrorCode, long param)
		{
			ConversionStatus cs = new ConversionStatus();
			cs.SystemErrorCode = systemErrorCode;
			cs.CustomErrorCode = customErrorCode;
			cs.Param = param;
			cs.Complete = true;

			this.conversionWorker.ReportProgress(100, cs);
		}

		/// <summary>
		/// Applies culture s through locMgr, then refills the anaglyph combo box after the switch.
		/// </summary>
		private void ApplyLanguage(string s)
		{
			locMgr.ApplyCultureForAll(s);
			// The culture is written once it is applied, so the chosen one is kept.
			locMgr.WriteCurrentCulture();

			MainFormHelper.FillComboboxByAnaglyphMethods(anaglyphComboBox);
		}

		private void OnCheckForUpdatesClicked(object sender, EventArgs e)
		{
			this.CheckForUpdates(false);
		}

		/// <summary>
		/// BackgroundWorker DoWork handler where GetCurrentAction picks the work; exceptions not
		/// caught here surface in the worker's completion event.
		/// </summary>
		private void OnConversionDoWork2(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			Free3DVideoMaker.Defs.ActionType at = GetCurrentAction();

			switch (at)
			{
				case Free3DVideoMaker.Defs.ActionType.ServerInitializing:
					try
					{
						videoWrapper.Start();
					}
					catch (Exception ex)
					{
						// A failed start is shown as a translated message and the handler ends
						// normally.
						DvsSimpleMessageBox.ShowMessageBox(
							GetTranslationForException(ex), appAsmName);
					}
					break;

				case Free3DVideoMaker.Defs.ActionType.MediaFileConversion:

					// The argument must be a TextHolder whose text is the output path; any other
					// type throws an InvalidCastException here.
					TextHolder holder = (TextHolder)e.Argument;

					if (!videoWrapper.IsStarted())
					{
						return;
					}

					// Conversion runs only with both media files open; otherwise this case does
					// nothing.
					if (videoWrapper.IsBothMediaFilesOpened())
					{
						try
						{
							currentFileName = (string)holder.GetText();

							VDInterop.VDInteropDefs.FileConversionCallbackOptions fc =
								new VDInterop.VDInteropDefs.FileConversionCallbackOptions();

							// Both callbacks are attached before saving, so status and completion
							// reports reach the worker.
							fc.statusOfFileConversionEventHandler +=
								new VDInterop.VDInteropDefs.StatusOfFileConversion_EventHandler(OnStatusOfFileConversion);

							fc.fileConversionCompleteEventHandler +=
								new VDInterop.VDInteropDefs.FileConversionComplete_EventHandler(OnFileConversionComplete);

							// The compressor picked in compressorOptions is activated before
							// SaveMediaFile writes the file.
							videoWrapper.ActivateCompressor(compressorOptions.id);

							videoWrapper.SaveMediaFile((string)holder.GetText(), fc);
						}
						catch (VDException fileConversion)
						{
							// A VDException is shown as an editable error message with the
							// exception text appended.
							ShowModifiableErrorMessage(Strings.Messages.gm(3990) + fileConversion);
							return;
						}
					}

					break;

				// Uninitializing does no work here.
				case Free3DVideoMaker.Defs.ActionType.ServerUninitializing:
					break;
			}
		}

		private void OnConversionProgressChanged(
			object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			// Progress is shown only while a media conversion is the current action.
			if (GetCurrentAction() ==
				Free3DVideoMaker.Defs.ActionType.MediaFileConversion)
			{
				ConversionStatus cs = (ConversionStatus)e.UserState;

				progressBar.Value = e.ProgressPercentage;

				statusLabel.Text = Strings.Messages.gm(4038) +
					cs.CurrentStatus.progress;
			}
		}
	}
}

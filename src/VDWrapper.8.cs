/*
 * Loads two native libraries and passes each procedure slot field, together with one of the two
 * library handles, to a binding helper. The first library's handle goes into nativeHandle and the
 * second into frameBufferHandle. The second load is tried only after the first succeeds, and no
 * binding runs until both handles are non-zero. A failed load reads the Win32 error, runs
 * DispatchSteps, and throws VDException carrying that code. Code that relies on the slot fields
 * therefore depends on LoadNativeLibrary returning without an exception.
 */
using Free3DVideoMaker.Win32Interop;
using System;
using System.Runtime.CompilerServices;
using System.Text;

namespace Free3DVideoMaker
{
    public partial class VDWrapper
    {
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadNativeLibrary()
		{
			// Starts at zero and is set only on a failed load, right before it is passed into the
			// exception.
			uint errorCode = 0u;

			// The library name comes from the message string table. LoadLibrary returns
			// IntPtr.Zero on failure, which the next check tests for.
			nativeHandle = Win32SysUtils.LoadLibrary(Strings.Messages.GetString(22172));
			if (nativeHandle == IntPtr.Zero)
			{
				// The error is read first, before DispatchSteps runs, so that anything
				// DispatchSteps calls cannot overwrite the value captured for the exception.
				errorCode = (uint)ReadLastWin32Error();
				DispatchSteps();
				// Both load failures pass 22UL as the second argument. Only the Win32 code and the
				// message string tell the two failures apart.
				throw new VDException(errorCode, 22UL, Strings.Messages.GetString(22200));
			}

			// This runs only when the first load succeeded. If it fails, nativeHandle stays set
			// when the exception leaves this method.
			frameBufferHandle = Win32SysUtils.LoadLibrary(Strings.Messages.GetString(22262));
			if (frameBufferHandle == IntPtr.Zero)
			{
				errorCode = (uint)ReadLastWin32Error();
				DispatchSteps();
				throw new VDException(errorCode, 22UL, Strings.Messages.GetString(22292));
			}

			// Each binding helper takes a slot field and a module handle. Where a helper is called
			// twice in a row, the first call gets nativeHandle and the second gets
			// frameBufferHandle, using a separate slot for each library.
			BindFrameRead(procedureSlot01, nativeHandle);
			BindFrameRead(procedureSlot02, frameBufferHandle);
			BindFrameWrite(procedureSlot03, nativeHandle);
			BindFrameWrite(procedureSlot04, frameBufferHandle);
			BindFilterInit(procedureSlot05, nativeHandle);
			BindFilterInit(procedureSlot06, frameBufferHandle);
			BindFilterRun(procedureSlot07, nativeHandle);
			BindFilterRun(procedureSlot08, frameBufferHandle);
			BindFilterStop(procedureSlot09, nativeHandle);
			BindFilterStop(procedureSlot10, frameBufferHandle);
			BindConfigure(procedureSlot11, nativeHandle);
			// BindProbe and BindOpen are called only with frameBufferHandle, unlike the paired
			// helpers around them.
			BindProbe(procedureSlot12, frameBufferHandle);
			BindEnumerate(procedureSlot13, nativeHandle);
			BindOpen(procedureSlot14, frameBufferHandle);
			BindClose(procedureSlot15, nativeHandle);
			BindClose(procedureSlot16, frameBufferHandle);
			BindInit(procedureSlot17, nativeHandle);
			BindInit(procedureSlot18, frameBufferHandle);
			BindShutdown(primaryCountProc, nativeHandle);
			BindShutdown(procedureSlot20, frameBufferHandle);
			BindCopy(primaryFilterByIndexProc, nativeHandle);
			BindCopy(procedureSlot22, frameBufferHandle);
			BindResize(primaryActiveCountProc, nativeHandle);
			BindResize(procedureSlot24, frameBufferHandle);
			BindSeek(primaryActiveFilterProc, nativeHandle);
			BindSeek(procedureSlot26, frameBufferHandle);
			BindRewind(primaryParamCountProc, nativeHandle);
			BindRewind(procedureSlot28, frameBufferHandle);
			BindPrepare(primaryParamProc, nativeHandle);
			BindPrepare(procedureSlot30, frameBufferHandle);
			BindApply(primaryActivateProc, nativeHandle);
			BindApply(procedureSlot32, frameBufferHandle);
			BindChunkSize(primaryDeactivateProc, nativeHandle);
			BindChunkSize(procedureSlot34, frameBufferHandle);
			BindPixelRead(primaryMoveProc, nativeHandle);
			BindPixelRead(procedureSlot36, frameBufferHandle);
			BindFilterOption(procedureSlot37, nativeHandle);
			BindFilterOption(procedureSlot38, frameBufferHandle);
			// From here the one-library calls mostly use nativeHandle, such as BindParameterless,
			// the compressor holders and BindAlpha. Only the paired calls also reach
			// frameBufferHandle.
			BindParameterless(procedureSlot39, nativeHandle);
			// The compressor holder fields are bound only against nativeHandle. Nothing in this
			// method binds a matching slot for the second library.
			BindRelease(compressorCountHolder, nativeHandle);
			BindSize(compressorInfoHolder, nativeHandle);
			BindDecode(compressorByIdHolder, nativeHandle);
			BindEncode(activeCompressorHolder, nativeHandle);
			BindTimestamp(activateCompressorHolder, nativeHandle);
			BindProperty(procedureSlot45, nativeHandle);
			BindProperty(procedureSlot46, frameBufferHandle);
			BindMetadata(openFileHolder, nativeHandle);
			BindMetadata(openFileRetryHolder, frameBufferHandle);
			BindStatus(procedureSlot49, nativeHandle);
			BindStatus(procedureSlot50, frameBufferHandle);
			BindColor(firstFileNameHolder, nativeHandle);
			BindColor(procedureSlot52, frameBufferHandle);
			BindAlpha(convertFilesHolder, nativeHandle);
			BindErrorCode(procedureSlot54, nativeHandle);
			BindRegionSeek(procedureSlot55, nativeHandle);
			BindRegionSeek(procedureSlot56, frameBufferHandle);
			BindRegionWrite(procedureSlot57, nativeHandle);
			BindFlagSeek(procedureSlot58, nativeHandle);
			BindFlagSeek(procedureSlot59, frameBufferHandle);
			BindFlagWrite(procedureSlot60, nativeHandle);
			BindBoolProbe(procedureSlot61, nativeHandle);
			BindBoolProbe(procedureSlot62, frameBufferHandle);
			BindBoolState(outputFrameShowProc, nativeHandle);
			BindCount(procedureSlot64, nativeHandle);
			BindCount(procedureSlot65, frameBufferHandle);
			BindMode(procedureSlot66, nativeHandle);
			BindLength(procedureSlot67, nativeHandle);
			BindHandle(procedureSlot68, nativeHandle);
			BindHandle(procedureSlot69, frameBufferHandle);
			BindCapability(procedureSlot70, nativeHandle);
			BindVersion(procedureSlot71, nativeHandle);
			BindWidth(procedureSlot72, nativeHandle);
			BindWidth(procedureSlot73, frameBufferHandle);
			BindHeight(outputFrameDestroyProc, nativeHandle);
			BindToggle(procedureSlot75, nativeHandle);
			BindToggle(procedureSlot76, frameBufferHandle);
			BindToggleApply(outputFrameAspectRatioProc, nativeHandle);
			BindOffset(procedureSlot78, nativeHandle);
			BindOffset(procedureSlot79, frameBufferHandle);
			BindRangeCallback(procedureSlot80, nativeHandle);
			BindRangeCallback(procedureSlot81, frameBufferHandle);
			BindSeekCallback(procedureSlot82, nativeHandle);
			BindRangeApply(procedureSlot83, nativeHandle);
			BindBuffer(procedureSlot84, nativeHandle);
			BindBuffer(procedureSlot85, frameBufferHandle);
			BindStream(procedureSlot86, nativeHandle);
			BindPairRange(procedureSlot87, nativeHandle);
			BindPairRange(procedureSlot88, frameBufferHandle);
			BindFlush(procedureSlot89, nativeHandle);
			BindFlush(startFrameSecondGetter, frameBufferHandle);
			BindChannel(procedureSlot91, nativeHandle);
			BindChannel(procedureSlot92, frameBufferHandle);
			BindSample(procedureSlot93, nativeHandle);
			BindSample(procedureSlot94, frameBufferHandle);
			BindTrack(procedureSlot95, nativeHandle);
			BindTrack(procedureSlot96, frameBufferHandle);
			BindClip(procedureSlot97, nativeHandle);
			BindClip(procedureSlot98, frameBufferHandle);
			BindMarker(procedureSlot99, nativeHandle);
			BindMarker(procedureSlot100, frameBufferHandle);
			BindTimeline(procedureSlot101, nativeHandle);
			BindTimeline(procedureSlot102, frameBufferHandle);
			// The Init helpers follow the same pattern as the Bind helpers: a field plus a module
			// handle, and paired calls for the two libraries.
			InitOpenFileProcedure(procedureSlot103, nativeHandle);
			InitOpenFileProcedure(procedureSlot104, frameBufferHandle);
			InitSetAudioStreamOptions(procedureSlot105, nativeHandle);
			InitSetAudioStreamOptions(procedureSlot106, frameBufferHandle);
			// The swap and anaglyph getter and setter fields are bound only against nativeHandle.
			InitReadIntByRef(isSwapGetter, nativeHandle);
			InitStartPlaybackProcedure(isSwapSetter, nativeHandle);
			InitReadIntRef2(anaglyphMethodGetter, nativeHandle);
			InitSetVideoTargetProcedure(anaglyphMethodSetter, nativeHandle);
			InitReadUintByRef(anaglyphMethodsCountGetter, nativeHandle);
			InitGetIntOutput(anaglyphMethodByIndexGetter, nativeHandle);
			InitStartEngine(firstInputFrameCopier, nativeHandle);
			InitStartEngine(procedureSlot114, frameBufferHandle);
			// This final binding uses only nativeHandle, while the InitStartEngine call just above
			// is made once for each library.
			InitResumeEngine(outputFrameCopier, nativeHandle);
		}
	}
}

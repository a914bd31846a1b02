/*
 * Releases the wrapper's native resources, prepares the program's working folder and selects the
 * video filters. DispatchSteps frees two native library handles and passes every stored procedure
 * slot to a reset helper matched to its signature, doing nothing once the wrapper is disposed.
 * EnsureFileAccess points the current directory at the assembly's folder, requires one file to
 * exist, and copies a file when its target is missing, reporting failures as VDException codes 12
 * and 13. EnumerateFilters searches the primary and slave filter lists separately and activates
 * the first named two-source 3D filter in each. The remaining members are mutable message strings
 * and static helpers that cast an untyped callback to a delegate type and invoke it.
 */
using System;
using System.IO;
using System.Reflection;
using Free3DVideoMaker;
using Free3DVideoMaker.Win32Interop;

namespace Free3DVideoMaker
{
    public partial class VDWrapper
    {
        #region Helpers

        /// <summary>
        /// private - do not use outside the class
        /// </summary>
        private void DispatchSteps()
        {
            // Once the wrapper is marked disposed, the whole teardown is skipped, so handles and
            // slots are not touched a second time.
            if(isDisposed)
                return;

            // A zero handle means the library was never loaded or was already freed, so
            // FreeLibrary is called only for a live handle.
            if(nativeHandle.ToInt64() != 0)
            {
                Win32SysUtils.FreeLibrary(nativeHandle);
                // Zeroing the field right after freeing makes a later pass see it as released and
                // skip the FreeLibrary call.
                nativeHandle = new IntPtr(0);
            }

            if(frameBufferHandle.ToInt64() != 0)
            {
                Win32SysUtils.FreeLibrary(frameBufferHandle);
                frameBufferHandle = new IntPtr(0);
            }

            // Each slot goes to the Reset helper for its procedure signature, which is why most
            // helpers appear twice, once for a primary slot and once for its counterpart.
            ResetSetBoolState(procedureSlot01);
            ResetSetBoolState(procedureSlot02);
            ResetShutdownProcedure(procedureSlot03);
            ResetShutdownProcedure(procedureSlot04);
            ResetReadBoolRef(procedureSlot05);
            ResetReadBoolRef(procedureSlot06);
            ResetReadBoolByRef(procedureSlot07);
            ResetReadBoolByRef(procedureSlot08);
            ResetCloseFileProcedure(procedureSlot09);
            ResetCloseFileProcedure(procedureSlot10);
            ResetFlushOutputProcedure(procedureSlot11);
            ResetApplyMaskProcedure(procedureSlot12);
            ResetBindSlaveServerKey(procedureSlot13);
            ResetBindPrimaryServerKey(procedureSlot14);
            ResetResetEngine(procedureSlot15);
            ResetResetEngine(procedureSlot16);
            ResetRunSimple(procedureSlot17);
            ResetRunSimple(procedureSlot18);

            // Slots that have descriptive names are reset through the same signature-based helpers
            // as the numbered slots around them.
            ResetReadUintStatus(primaryCountProc);
            ResetReadUintStatus(procedureSlot20);
            ResetResetTimelineProcedure(primaryFilterByIndexProc);
            ResetResetTimelineProcedure(procedureSlot22);
            ResetStopRecordingProcedure(primaryActiveCountProc);
            ResetStopRecordingProcedure(procedureSlot24);
            ResetUpdateFilterOptions(primaryActiveFilterProc);
            ResetUpdateFilterOptions(procedureSlot26);
            ResetStartPlaybackProcedure(primaryParamCountProc);
            ResetStartPlaybackProcedure(procedureSlot28);
            ResetApplyFilterParameter(primaryParamProc);
            ResetApplyFilterParameter(procedureSlot30);
            ResetApplyHandle(primaryActivateProc);
            ResetApplyHandle(procedureSlot32);
            ResetSetULongOnly(primaryDeactivateProc);
            ResetSetULongOnly(procedureSlot34);
            ResetCloseOutputProcedure(primaryMoveProc);
            ResetCloseOutputProcedure(procedureSlot36);
            ResetFilterOptionsHolder(procedureSlot37);
            ResetFilterOptionsHolder(procedureSlot38);
            ResetFlushBuffers(procedureSlot39);

            ResetReadUintOut(compressorCountHolder);
            ResetSetCompressorOptions(compressorInfoHolder);
            ResetPauseProcedure(compressorByIdHolder);
            ResetReadULongByRef(activeCompressorHolder);
            ResetApplyConfigProcedure(activateCompressorHolder);
            ResetClearCacheProcedure(procedureSlot45);
            ResetClearCacheProcedure(procedureSlot46);
            ResetExportProcedure(openFileHolder);
            ResetExportProcedure(openFileRetryHolder);
            ResetCloseEngine(procedureSlot49);
            ResetCloseEngine(procedureSlot50);
            ResetReadUshortArray(firstFileNameHolder);
            ResetReadUshortArray(procedureSlot52);
            ResetConvertFileWithCallback(convertFilesHolder);
            ResetInitAudioProcedure(procedureSlot54);

            ResetFinishProcedure(procedureSlot55);
            ResetFinishProcedure(procedureSlot56);
            ResetSetULongIntPair(procedureSlot57);
            ResetSetIntPairBoolFlag(procedureSlot58);
            ResetSetIntPairBoolFlag(procedureSlot59);
            ResetSetIntPairFlag(procedureSlot60);
            ResetRenderProcedure(procedureSlot61);
            ResetRenderProcedure(procedureSlot62);
            ResetSetBoolOption2(outputFrameShowProc);
            ResetSeekProcedure(procedureSlot64);
            ResetSeekProcedure(procedureSlot65);
            ResetMixAudioProcedure(procedureSlot66);
            ResetLoadFrameProcedure(procedureSlot67);
            ResetDetachProcedure(procedureSlot68);
            ResetDetachProcedure(procedureSlot69);
            ResetCheckState(procedureSlot70);
            ResetReleaseEngine(procedureSlot71);
            ResetCloseSession(procedureSlot72);
            ResetCloseSession(procedureSlot73);
            ResetPollStatus(outputFrameDestroyProc);
            ResetSetBoolFlag(procedureSlot75);
            ResetSetBoolFlag(procedureSlot76);
            ResetSetBoolOption(outputFrameAspectRatioProc);

            ResetSetLongOnly(procedureSlot78);
            ResetSetLongOnly(procedureSlot79);
            ResetSetBoolBoolLong(procedureSlot80);
            ResetSetBoolBoolLong(procedureSlot81);
            ResetSetLongValue(procedureSlot82);
            ResetSetBoolBoolLong2(procedureSlot83);
            ResetEncodeProcedure(procedureSlot84);
            ResetEncodeProcedure(procedureSlot85);
            ResetDecodeProcedure(procedureSlot86);
            ResetExitProcedure(procedureSlot87);
            ResetExitProcedure(procedureSlot88);
            ResetReadLongByRef(procedureSlot89);
            ResetReadLongByRef(startFrameSecondGetter);
            ResetSaveStateProcedure(procedureSlot91);
            ResetSaveStateProcedure(procedureSlot92);
            ResetRestoreStateProcedure(procedureSlot93);
            ResetRestoreStateProcedure(procedureSlot94);
            ResetReadTwoIntsByRef(procedureSlot95);
            ResetReadTwoIntsByRef(procedureSlot96);
            ResetScanProcedure(procedureSlot97);
            ResetScanProcedure(procedureSlot98);
            ResetQueryUintByRef(procedureSlot99);
            ResetQueryUintByRef(procedureSlot100);
            ResetSetVideoStreamOptions(procedureSlot101);
            ResetSetVideoStreamOptions(procedureSlot102);
            ResetOpenFileProcedure(procedureSlot103);
            ResetOpenFileProcedure(procedureSlot104);
            ResetSetAudioStreamOptions(procedureSlot105);
            ResetSetAudioStreamOptions(procedureSlot106);

            // The swap and anaglyph accessors and the frame copiers are the last slots reset in
            // this pass.
            ResetReadIntByRef(isSwapGetter);
            ResetStartPlaybackProcedureAlt(isSwapSetter);
            ResetReadIntRef2(anaglyphMethodGetter);
            ResetSetVideoTargetProcedure(anaglyphMethodSetter);
            ResetReadUintByRef(anaglyphMethodsCountGetter);
            ResetGetIntOutput(anaglyphMethodByIndexGetter);
            ResetStartEngine(firstInputFrameCopier);
            ResetStartEngine(procedureSlot114);
            ResetResumeEngine(outputFrameCopier);
        }

        /// <summary>
        /// private - do not use outside the class
        /// </summary>
        private void EnsureFileAccess()
        {
            // The folder that holds the running assembly is the base both for the working
            // directory and for the paths shown in error messages.
            string directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // Prefix and suffix wrap the full path in every error message this method builds.
            string prefix = Strings.Messages.gm(22356);
            string suffix = Strings.Messages.gm(22390);

            // Any relative path passed to File.Exists and File.Copy below resolves against the
            // assembly's folder, not the folder the process started in.
            Directory.SetCurrentDirectory(directory);

            // A missing required file is fatal: error code 12 with a message of prefix, full path,
            // suffix.
            if(!File.Exists(Strings.Messages.gm(22416)))
                throw new VDException(0, 12, prefix + Path.Combine(directory, Strings.Messages.gm(22444)) + suffix);

            // File.Copy without an overwrite flag throws when the destination exists, so returning
            // early here lets the method run again without failing.
            if(File.Exists(Strings.Messages.gm(22472)))
                return;

            try
            {
                // The copy runs only when the destination is absent, as checked above.
                File.Copy(Strings.Messages.gm(22502), Strings.Messages.gm(22530));
            }
            catch(System.UnauthorizedAccessException e)
            {
                // Access denial is caught on its own but produces the same code 13 and message
                // shape, with the system's reason appended after the suffix.
                throw new VDException(0, 13, prefix + Path.Combine(directory, Strings.Messages.gm(22560)) + suffix + e.Message);
            }
            catch(System.Exception e)
            {
                // Any other copy failure is turned into the same code 13 error, so callers see one
                // exception type for every failure.
                throw new VDException(0, 13, prefix + Path.Combine(directory, Strings.Messages.gm(22590)) + suffix + e.Message);
            }
        }

        /// <summary>
        /// private - do not use outside the class
        /// </summary>
        private void EnumerateFilters()
        {
            // The count is read once; when it is zero the loop never runs and no primary filter is
            // activated.
            uint count = ReadPrimaryFiltersCount();
            for(uint i = 0; i < count; i++)
            {
                VDInterop.VDInteropDefs.FilterOptions filter = ReadPrimaryFilterByIndex(i);
                // Entries with a null or empty name are skipped even when their type matches. For
                // example, if entry 0 is an unnamed two-source 3D filter, entry 1 is named but of
                // another type and entry 2 is a named two-source 3D filter, only entry 2's id is
                // activated.
                if(!string.IsNullOrEmpty(filter.name) && filter.filterType == VDInterop.VDInteropDefs.FilterType.FILTER_TYPE_3DVIDEO_FROM_TWO_SOURCES)
                {
                    ActivatePrimaryFilter(filter.id);
                    // Stopping at the first match means at most one primary filter is activated
                    // per call.
                    break;
                }
            }

            // The slave list is searched independently, so a miss in the primary list does not
            // stop the slave search and a slave filter can be activated alone.
            count = ReadSlaveFiltersCount();
            for(uint i = 0; i < count; i++)
            {
                VDInterop.VDInteropDefs.FilterOptions filter = ReadSlaveFilterByIndex(i);
                if(!string.IsNullOrEmpty(filter.name) && filter.filterType == VDInterop.VDInteropDefs.FilterType.FILTER_TYPE_3DVIDEO_FROM_TWO_SOURCES)
                {
                    ActivateSlaveFilter(filter.id);
                    break;
                }
            }
        }

        #endregion

        #region Error handling

        /// <summary>
        /// These messages are static and not readonly, so any code can reassign them and every
        /// instance sees the new text.
        /// </summary>
        public static string OpenMediaFileFailed = "Opening media file failed!";
        public static string CannotLoadFileUnsupported = "Error! Media file cannot be loaded, check if your media format is supported!";
        public static string MissingFileMessage = "eYyXycp5RS";
        public static string UnsupportedFileFormat = "UjCXsiq55P";
        public static string InvalidFileNameFormat = "3DVideoMakerSetup.exe file is corrupted. It is not save for further file processing! Please download setup from original location! \n";

        #endregion

        #region Operations & Information

        /// <summary>
        /// Parameterless delegate returning an unsigned status; InvokeValueCallback casts its
        /// callback to this type.
        /// </summary>
        private delegate UInt32 FrameWriteProc();

        /// <summary>
        /// The object must hold a delegate of exactly the cast type; any other delegate type throws
        /// InvalidCastException, and a null callback casts to null and throws
        /// NullReferenceException when invoked.
        /// </summary>
        internal static uint InvokeFlagCallback(object callback, bool flag)
        {
            return ((FlagToValueCallback)callback)(flag);
        }

        /// <summary>
        /// The same cast-then-invoke pattern applies here and in the helpers below, each bound to
        /// one delegate type and passing its arguments through unchanged.
        /// </summary>
        internal static uint InvokeValueCallback(object callback)
        {
            return ((FrameWriteProc)callback)();
        }

        internal static uint InvokeCounterCallback(object callback)
        {
            return ((CloseProc)callback)();
        }

        internal static uint InvokeSlaveKeyCallback(object callback, VDInterop.VDInteropDefs.KeyToBindWithSlaveServer key)
        {
            return ((BindSlaveServerKey)callback)(key);
        }

        internal static uint InvokePrimaryKeyCallback(object callback, VDInterop.VDInteropDefs.KeyToBindWithPrimaryServer key)
        {
            return ((BindPrimaryServerKey)callback)(key);
        }

        internal static uint InvokeProviderCallback(object callback)
        {
            return ((FilterListProvider)callback)();
        }

        /// <summary>
        /// The ulong value is handed straight to the ActivateProc delegate, and its unsigned result
        /// is returned as-is.
        /// </summary>
        internal static uint InvokeOffsetCallback(object callback, ulong value)
        {
            return ((ActivateProc)callback)(value);
        }

        #endregion

    }
}

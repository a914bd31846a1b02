/*
 * Binds native engine procedures to typed delegates and calls them. The constructor creates four
 * lock objects and every procedure holder, all empty. Each static Bind method takes a holder as
 * object, casts it to the NativeProcedureHolder of one delegate type and calls Init with a module
 * handle. Init looks up the export named after that delegate type, so the Bind method's own name
 * plays no part in which export is bound. A holder must be bound before its procedure is fetched,
 * because GetProc returns null until then. The Invoke methods cast an untyped callback to a
 * delegate type, call it and return its UInt32 code unchanged.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Free3DVideoMaker.VDInterop;

namespace Free3DVideoMaker
{
    public partial class VDWrapper
    {
        // Each delegate type's name is the name of the engine export it binds.
        private delegate UInt32 CloseFileProcedure(ref UInt64 systemError, ref UInt64 customError);
        /// <summary>
        /// The key struct goes by ref, so the engine receives a pointer to its single 8-byte field
        /// rather than the value itself.
        /// </summary>
        private delegate UInt32 BindPrimaryKeyDelegate(ref VDInteropDefs.KeyToBindWithPrimaryServer key);
        private delegate UInt32 ApplyMaskProcedure(ref VDInteropDefs.KeyToBindWithSlaveServer key);
        /// <summary>
        /// The index goes by value, and the options struct goes by ref with its inline 64-character
        /// name buffer. As a ref parameter its fields are marshalled in and back out, so values the
        /// engine writes reach the caller.
        /// </summary>
        private delegate UInt32 ApplyFilterDelegate(UInt32 index, ref VDInteropDefs.FilterOptions options);
        /// <summary>
        /// The count is written into the ref argument; the UInt32 return is a separate result code,
        /// not the count.
        /// </summary>
        private delegate UInt32 ActiveCountProc(ref UInt32 count);
        /// <summary>
        /// Both arguments go by value: a 64-bit filter id, the same width as FilterOptions.id, and
        /// a 32-bit group index.
        /// </summary>
        private delegate UInt32 CloseOutputProcedure(UInt64 filterId, UInt32 newGroupIndex);
        /// <summary>
        /// Takes an id by value and the compressor options by ref, so their 64- and 256-character
        /// buffers are copied in and back out around the call.
        /// </summary>
        private delegate UInt32 CompressMediaDelegate(UInt64 id, ref VDInteropDefs.MediaCompressorOptions options);
        private delegate UInt32 ActivateCompressorProc(UInt64 id);
        /// <summary>
        /// A bool without MarshalAs is marshalled as the 4-byte Win32 BOOL, so the native side
        /// reads and writes a 32-bit value here.
        /// </summary>
        private delegate UInt32 BoolQueryProc(ref bool value);
        /// <summary>
        /// The file name is passed as a pointer to a null-terminated UTF-16 copy that exists only
        /// for the duration of the call, so the engine must not keep the pointer.
        /// </summary>
        private delegate UInt32 ExportProcedure([MarshalAs(UnmanagedType.LPWStr)] string fileName);
        private delegate UInt32 ErrorCodeQuery();
        /// <summary>
        /// The window handle travels as UInt64, as MainFormHelper hands handles to the wrapper via
        /// Handle.ToInt64(), so the full handle fits in both 32- and 64-bit processes. Width and
        /// height go as Int32.
        /// </summary>
        private delegate UInt32 FinishProcedure(UInt64 window, Int32 width, Int32 height);
        /// <summary>
        /// The flag goes by value as a 4-byte BOOL, with true sent as 1 and false as 0.
        /// </summary>
        private delegate UInt32 BoolProbeCallback(bool show);
        private delegate UInt32 CountQuery();
        private delegate UInt32 MixAudioProcedure();
        private delegate UInt32 InitializeDelegate();
        private delegate UInt32 DetachProcedure();
        /// <summary>
        /// The frame position comes back through the ref Int64.
        /// </summary>
        private delegate UInt32 BufferProc(ref Int64 frame);
        private delegate UInt32 DecodeProcedure(ref Int64 frame);
        /// <summary>
        /// The start and end frames go by value as Int64, the same width as the first and last
        /// positions in MediaFileOptions.
        /// </summary>
        private delegate UInt32 ExitProcedure(Int64 startFrame, Int64 endFrame);
        private delegate UInt32 ChannelProc(ref Int64 frame);
        /// <summary>
        /// The frame count comes back in the ref Int64, matching the 64-bit frame positions used
        /// elsewhere in this file.
        /// </summary>
        private delegate UInt32 FramesCountGetter(ref Int64 count);
        /// <summary>
        /// MediaFileOptions holds only two Int64 fields, so it is blittable and the engine reads
        /// and writes the caller's struct in place through the pointer.
        /// </summary>
        private delegate UInt32 ClipProc(ref VDInteropDefs.MediaFileOptions options);
        private delegate UInt32 AudioCountGetter(ref UInt32 count);
        /// <summary>
        /// Called through InvokeModeSet, which passes its bool straight through.
        /// </summary>
        private delegate UInt32 IsSwapSetter(bool swap);
        /// <summary>
        /// Called through InvokeIndex, which passes its int straight through as this Int32.
        /// </summary>
        private delegate UInt32 AnaglyphMethodSetter(Int32 method);

        /// <summary>
        /// Only allocates: no module is loaded and nothing is bound, so every holder still returns
        /// null from GetProc when the constructor finishes.
        /// </summary>
        public VDWrapper()
        {
            // The lock objects are created once per wrapper, so every lock statement on one of
            // them in this instance uses the same object.
            loadLock = new object();
            openLock = new object();
            playbackLock = new object();
            writeLock = new object();
            // Each new() takes its type from the field's declaration, and a fresh holder has no
            // procedure until a Bind method calls Init on it.
            procedureSlot01 = new();
            procedureSlot02 = new();
            procedureSlot03 = new();
            procedureSlot04 = new();
            procedureSlot05 = new();
            procedureSlot06 = new();
            procedureSlot07 = new();
            procedureSlot08 = new();
            procedureSlot09 = new();
            procedureSlot10 = new();
            procedureSlot11 = new();
            procedureSlot12 = new();
            procedureSlot13 = new();
            procedureSlot14 = new();
            procedureSlot15 = new();
            procedureSlot16 = new();
            procedureSlot17 = new();
            procedureSlot18 = new();
            primaryCountProc = new();
            procedureSlot20 = new();
            primaryFilterByIndexProc = new();
            procedureSlot22 = new();
            primaryActiveCountProc = new();
            procedureSlot24 = new();
            primaryActiveFilterProc = new();
            procedureSlot26 = new();
            primaryParamCountProc = new();
            procedureSlot28 = new();
            primaryParamProc = new();
            procedureSlot30 = new();
            primaryActivateProc = new();
            procedureSlot32 = new();
            primaryDeactivateProc = new();
            procedureSlot34 = new();
            primaryMoveProc = new();
            procedureSlot36 = new();
            procedureSlot37 = new();
            procedureSlot38 = new();
            procedureSlot39 = new();
            compressorCountHolder = new();
            compressorInfoHolder = new();
            compressorByIdHolder = new();
            activeCompressorHolder = new();
            activateCompressorHolder = new();
            procedureSlot45 = new();
            procedureSlot46 = new();
            openFileHolder = new();
            openFileRetryHolder = new();
            procedureSlot49 = new();
            procedureSlot50 = new();
            firstFileNameHolder = new();
            procedureSlot52 = new();
            convertFilesHolder = new();
            procedureSlot54 = new();
            procedureSlot55 = new();
            procedureSlot56 = new();
            procedureSlot57 = new();
            procedureSlot58 = new();
            procedureSlot59 = new();
            procedureSlot60 = new();
            procedureSlot61 = new();
            procedureSlot62 = new();
            outputFrameShowProc = new();
            procedureSlot64 = new();
            procedureSlot65 = new();
            procedureSlot66 = new();
            procedureSlot67 = new();
            procedureSlot68 = new();
            procedureSlot69 = new();
            procedureSlot70 = new();
            procedureSlot71 = new();
            procedureSlot72 = new();
            procedureSlot73 = new();
            outputFrameDestroyProc = new();
            procedureSlot75 = new();
            procedureSlot76 = new();
            outputFrameAspectRatioProc = new();
            procedureSlot78 = new();
            procedureSlot79 = new();
            procedureSlot80 = new();
            procedureSlot81 = new();
            procedureSlot82 = new();
            procedureSlot83 = new();
            procedureSlot84 = new();
            procedureSlot85 = new();
            procedureSlot86 = new();
            procedureSlot87 = new();
            procedureSlot88 = new();
            procedureSlot89 = new();
            startFrameSecondGetter = new();
            procedureSlot91 = new();
            procedureSlot92 = new();
            procedureSlot93 = new();
            procedureSlot94 = new();
            procedureSlot95 = new();
            procedureSlot96 = new();
            procedureSlot97 = new();
            procedureSlot98 = new();
            procedureSlot99 = new();
            procedureSlot100 = new();
            procedureSlot101 = new();
            procedureSlot102 = new();
            procedureSlot103 = new();
            procedureSlot104 = new();
            procedureSlot105 = new();
            procedureSlot106 = new();
            isSwapGetter = new();
            isSwapSetter = new();
            anaglyphMethodGetter = new();
            anaglyphMethodSetter = new();
            anaglyphMethodsCountGetter = new();
            anaglyphMethodByIndexGetter = new();
            firstInputFrameCopier = new();
            procedureSlot114 = new();
            outputFrameCopier = new();
        }

        /// <summary>
        /// Casts the untyped holder back to its exact generic type, so a holder of any other
        /// delegate type throws InvalidCastException before any lookup.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindFrameRead(object holder, IntPtr handle)
        { ((NativeProcedureHolder<FlagToValueCallback>)holder).Init(handle); }

        /// <summary>
        /// NoInlining stops the JIT from folding this method into its caller, so a failed bind
        /// shows as its own frame in a stack trace.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindFrameWrite(object holder, IntPtr handle)
        { ((NativeProcedureHolder<FrameWriteProc>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindFilterInit(object holder, IntPtr handle)
        { ((NativeProcedureHolder<FilterInitProc>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindFilterRun(object holder, IntPtr handle)
        { ((NativeProcedureHolder<FilterRunProc>)holder).Init(handle); }

        /// <summary>
        /// The export looked up is CloseFileProcedure, the delegate type's name; the method's name
        /// does not enter the lookup.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindFilterStop(object holder, IntPtr handle)
        { ((NativeProcedureHolder<CloseFileProcedure>)holder).Init(handle); }

        /// <summary>
        /// Binds the export named BindPrimaryKeyDelegate, whose key struct reaches the engine by
        /// pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindConfigure(object holder, IntPtr handle)
        { ((NativeProcedureHolder<BindPrimaryKeyDelegate>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindProbe(object holder, IntPtr handle)
        { ((NativeProcedureHolder<ApplyMaskProcedure>)holder).Init(handle); }

        /// <summary>
        /// Calling a Bind method again replaces the holder's procedure with a fresh lookup in the
        /// given module, so rebinding needs no Clear first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindEnumerate(object holder, IntPtr handle)
        { ((NativeProcedureHolder<BindSlaveServerKey>)holder).Init(handle); }

        /// <summary>
        /// If the address lookup yields zero, GetDelegateForFunctionPointer throws
        /// ArgumentNullException and the holder keeps the procedure it had before.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindOpen(object holder, IntPtr handle)
        { ((NativeProcedureHolder<BindPrimaryServerKey>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindClose(object holder, IntPtr handle)
        { ((NativeProcedureHolder<CloseProc>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindInit(object holder, IntPtr handle)
        { ((NativeProcedureHolder<FilterListProvider>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindShutdown(object holder, IntPtr handle)
        { ((NativeProcedureHolder<CountFiltersProc>)holder).Init(handle); }

        /// <summary>
        /// Binds ApplyFilterDelegate, whose options struct is marshalled in and out by ref around
        /// each call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindCopy(object holder, IntPtr handle)
        { ((NativeProcedureHolder<ApplyFilterDelegate>)holder).Init(handle); }

        /// <summary>
        /// Binds ActiveCountProc, whose count arrives through the ref argument rather than the
        /// return code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindResize(object holder, IntPtr handle)
        { ((NativeProcedureHolder<ActiveCountProc>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindSeek(object holder, IntPtr handle)
        { ((NativeProcedureHolder<ActiveFilterProc>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindRewind(object holder, IntPtr handle)
        { ((NativeProcedureHolder<ParamCountProc>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindPrepare(object holder, IntPtr handle)
        { ((NativeProcedureHolder<ApplyFilterParameter>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindApply(object holder, IntPtr handle)
        { ((NativeProcedureHolder<ActivateProc>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindChunkSize(object holder, IntPtr handle)
        { ((NativeProcedureHolder<ChunkSizeQuery>)holder).Init(handle); }

        /// <summary>
        /// Binds CloseOutputProcedure, which takes a 64-bit filter id and a 32-bit group index by
        /// value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindPixelRead(object holder, IntPtr handle)
        { ((NativeProcedureHolder<CloseOutputProcedure>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindFilterOption(object holder, IntPtr handle)
        { ((NativeProcedureHolder<FilterOptionCallback>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindParameterless(object holder, IntPtr handle)
        { ((NativeProcedureHolder<FlushBuffers>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindRelease(object holder, IntPtr handle)
        { ((NativeProcedureHolder<CompressorCountProc>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindSize(object holder, IntPtr handle)
        { ((NativeProcedureHolder<CompressorInfoProc>)holder).Init(handle); }

        /// <summary>
        /// Binds CompressMediaDelegate. The cast must match that type exactly, because holders are
        /// passed as object and are checked only at run time.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindDecode(object holder, IntPtr handle)
        { ((NativeProcedureHolder<CompressMediaDelegate>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindEncode(object holder, IntPtr handle)
        { ((NativeProcedureHolder<ActiveCompressorProc>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindTimestamp(object holder, IntPtr handle)
        { ((NativeProcedureHolder<ActivateCompressorProc>)holder).Init(handle); }

        /// <summary>
        /// Binds BoolQueryProc, whose ref bool is a 4-byte BOOL on the native side.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindProperty(object holder, IntPtr handle)
        { ((NativeProcedureHolder<BoolQueryProc>)holder).Init(handle); }

        /// <summary>
        /// Binds ExportProcedure, which hands the engine a UTF-16 file name pointer that is valid
        /// only during the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindMetadata(object holder, IntPtr handle)
        { ((NativeProcedureHolder<ExportProcedure>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindStatus(object holder, IntPtr handle)
        { ((NativeProcedureHolder<CloseEngine>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindColor(object holder, IntPtr handle)
        { ((NativeProcedureHolder<ColorProc>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindAlpha(object holder, IntPtr handle)
        { ((NativeProcedureHolder<AlphaProc>)holder).Init(handle); }

        /// <summary>
        /// Binds ErrorCodeQuery, which takes no arguments and returns its UInt32 directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindErrorCode(object holder, IntPtr handle)
        { ((NativeProcedureHolder<ErrorCodeQuery>)holder).Init(handle); }

        /// <summary>
        /// Binds FinishProcedure, which takes a 64-bit window handle and an Int32 width and height.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindRegionSeek(object holder, IntPtr handle)
        { ((NativeProcedureHolder<FinishProcedure>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindRegionWrite(object holder, IntPtr handle)
        { ((NativeProcedureHolder<OutputFrameWindowInitializer>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindFlagSeek(object holder, IntPtr handle)
        { ((NativeProcedureHolder<FlagSeekCallback>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindFlagWrite(object holder, IntPtr handle)
        { ((NativeProcedureHolder<FlagWriteCallback>)holder).Init(handle); }

        /// <summary>
        /// Binds BoolProbeCallback, whose bool argument goes by value as a 4-byte BOOL.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindBoolProbe(object holder, IntPtr handle)
        { ((NativeProcedureHolder<BoolProbeCallback>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindBoolState(object holder, IntPtr handle)
        { ((NativeProcedureHolder<BoolStateCallback>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindCount(object holder, IntPtr handle)
        { ((NativeProcedureHolder<CountQuery>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindMode(object holder, IntPtr handle)
        { ((NativeProcedureHolder<MixAudioProcedure>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindLength(object holder, IntPtr handle)
        { ((NativeProcedureHolder<InitializeDelegate>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindHandle(object holder, IntPtr handle)
        { ((NativeProcedureHolder<DetachProcedure>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindCapability(object holder, IntPtr handle)
        { ((NativeProcedureHolder<CapabilityQuery>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindVersion(object holder, IntPtr handle)
        { ((NativeProcedureHolder<InputAndOutputFrameForceRepainter>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindWidth(object holder, IntPtr handle)
        { ((NativeProcedureHolder<CloseSession>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindHeight(object holder, IntPtr handle)
        { ((NativeProcedureHolder<HeightQuery>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindToggle(object holder, IntPtr handle)
        { ((NativeProcedureHolder<InputFrameAspectRatioKeeper>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindToggleApply(object holder, IntPtr handle)
        { ((NativeProcedureHolder<OutputFrameAspectRatioKeeper>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindOffset(object holder, IntPtr handle)
        { ((NativeProcedureHolder<InputFrameFeeder>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindRangeCallback(object holder, IntPtr handle)
        { ((NativeProcedureHolder<InputExFrameFeeder>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindSeekCallback(object holder, IntPtr handle)
        { ((NativeProcedureHolder<OutputFrameFeeder>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindRangeApply(object holder, IntPtr handle)
        { ((NativeProcedureHolder<OutputExFrameFeeder>)holder).Init(handle); }

        /// <summary>
        /// Binds BufferProc, which returns a frame position through its ref Int64.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindBuffer(object holder, IntPtr handle)
        { ((NativeProcedureHolder<BufferProc>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindStream(object holder, IntPtr handle)
        { ((NativeProcedureHolder<DecodeProcedure>)holder).Init(handle); }

        /// <summary>
        /// Binds ExitProcedure, which takes a start frame and an end frame by value as two Int64s.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindPairRange(object holder, IntPtr handle)
        { ((NativeProcedureHolder<ExitProcedure>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindFlush(object holder, IntPtr handle)
        { ((NativeProcedureHolder<FlushProc>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindChannel(object holder, IntPtr handle)
        { ((NativeProcedureHolder<ChannelProc>)holder).Init(handle); }

        /// <summary>
        /// Binds FramesCountGetter, whose count is a 64-bit value written into the ref argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindSample(object holder, IntPtr handle)
        { ((NativeProcedureHolder<FramesCountGetter>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindTrack(object holder, IntPtr handle)
        { ((NativeProcedureHolder<FrameSizeGetter>)holder).Init(handle); }

        /// <summary>
        /// Binds ClipProc, whose blittable MediaFileOptions the engine accesses in place through a
        /// pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindClip(object holder, IntPtr handle)
        { ((NativeProcedureHolder<ClipProc>)holder).Init(handle); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindMarker(object holder, IntPtr handle)
        { ((NativeProcedureHolder<MarkerProc>)holder).Init(handle); }

        /// <summary>
        /// Binds ProcedureSignature63. As in every method above, the lookup name is exactly the
        /// type's name, so renaming the type changes which export is found.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BindTimeline(object holder, IntPtr handle)
        { ((NativeProcedureHolder<ProcedureSignature63>)holder).Init(handle); }

        /// <summary>
        /// Takes the callback as object and casts it to IsSwapSetter. A callback of another
        /// delegate type throws InvalidCastException, and a null one throws NullReferenceException
        /// when invoked.
        /// </summary>
        internal static uint InvokeModeSet(object callback, bool mode)
        {
            // The bool reaches the engine as a 4-byte BOOL, and the engine's UInt32 code is
            // returned unchanged.
            return ((IsSwapSetter)callback)(mode);
        }

        /// <summary>
        /// The int goes to AnaglyphMethodSetter as is, so any value, for example 7, reaches the
        /// engine; IntToAnaglyphMethod is not applied here.
        /// </summary>
        internal static uint InvokeIndex(object callback, int index)
        {
            return ((AnaglyphMethodSetter)callback)(index);
        }

        /// <summary>
        /// Casts to CloseQuery and calls it with no arguments, returning its UInt32 code.
        /// </summary>
        internal static uint InvokeClose(object callback)
        {
            return ((CloseQuery)callback)();
        }

        /// <summary>
        /// Casts to FlushQuery. Like the other Invoke helpers it adds no error handling, so
        /// exceptions from the cast or the call reach the caller.
        /// </summary>
        internal static uint InvokeFlush(object callback)
        {
            return ((FlushQuery)callback)();
        }

        /// <summary>
        /// Returns the error code the runtime saved after the most recent native call made with
        /// SetLastError; it reads that saved value and does not call into the engine.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ReadLastWin32Error()
        { return Marshal.GetLastWin32Error(); }
    }
}

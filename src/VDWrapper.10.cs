/*
 * Declares private delegate signatures for calling native procedures, along with static helpers
 * that bind or release a NativeProcedureHolder for each signature and a few file-system helpers
 * that take object-typed arguments. Each Init helper casts an untyped holder to
 * NativeProcedureHolder of one specific delegate type and passes the native handle to its Init.
 * Each Reset helper makes the same kind of cast and calls Clear. The holder passed in must be
 * exactly the generic type named in the cast, or the cast throws InvalidCastException. The
 * remaining helpers wrap Assembly, Path, Directory and File calls, casting each object argument
 * back to its real type.
 */
#pragma warning disable 1591

namespace Free3DVideoMaker
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System.Reflection;
    using System.IO;
    using Free3DVideoMaker.VDInterop;

    /// <summary>
    /// .NET implementation of using VD library.
    /// </summary>
    public partial class VDWrapper
    {
        //----------------------------------------------------------------------
        // Delegates
        // 

        private delegate UInt32 ActiveCompressorProc(
            ref UInt64  value
            );

        /// <summary>
        /// The id is passed by value as a 64-bit integer, so the only data that comes back is the
        /// returned UInt32.
        /// </summary>
        private delegate UInt32 ActivateProc(
            UInt64  id
            );

        /// <summary>
        /// The parameter struct is passed by ref, so the marshaler hands the native side a pointer
        /// to the caller's struct. filterId and index go by value alongside it.
        /// </summary>
        private delegate UInt32 ApplyFilterParameter(
            UInt64  filterId,
            UInt32  index,
            ref VDInteropDefs.FilterParameter parameter
            );

        /// <summary>
        /// This signature and the other parameterless ones below exchange no data except the
        /// returned UInt32.
        /// </summary>
        private delegate UInt32 FilterListProvider();
        
        private delegate UInt32 CloseProc();

        /// <summary>
        /// ActiveFilterProc takes FilterOptions by ref, but this signature passes it without ref.
        /// </summary>
        private delegate UInt32 FilterOptionCallback(
            UInt64  filterId,
            VDInteropDefs.FilterOptions options
            );

        /// <summary>
        /// Both ints are passed by ref, each as a pointer to a 32-bit value, so one call can fill
        /// width and height together.
        /// </summary>
        private delegate UInt32 FrameSizeGetter(
            ref int width,
            ref int height
            );

        /// <summary>
        /// The primary-server key type is passed by value. BindSlaveServerKey uses a different key
        /// type, so the two signatures cannot be swapped.
        /// </summary>
        private delegate UInt32 BindPrimaryServerKey(
            VDInteropDefs.KeyToBindWithPrimaryServer key
            );

        /// <summary>
        /// The frame number is a signed 64-bit value passed by value. OutputFrameFeeder has the
        /// same shape, but the two are distinct delegate types.
        /// </summary>
        private delegate UInt32 InputFrameFeeder(
            Int64   frame
            );

        /// <summary>
        /// A bool in a delegate signature marshals by default as a 4-byte Win32 BOOL, so this ref
        /// passes a pointer to a 4-byte value, not a 1-byte one.
        /// </summary>
        private delegate UInt32 FilterInitProc(
            ref bool value
            );

        private delegate UInt32 AnaglyphMethodGetter(
            ref int method
            );

        /// <summary>
        /// Each bool here marshals by default as a 4-byte BOOL, so the native side sees two 32-bit
        /// flags followed by a 64-bit frame.
        /// </summary>
        private delegate UInt32 OutputExFrameFeeder(
            bool first,
            bool second,
            Int64 frame
            );

        /// <summary>
        /// The size goes in by value as an unsigned 64-bit integer, and nothing is written back
        /// through it.
        /// </summary>
        private delegate UInt32 ChunkSizeQuery(
            UInt64 size
            );

        /// <summary>
        /// FlagSeekCallback has the same parameter shape, but
        /// NativeProcedureHolder&lt;FlagWriteCallback&gt; and
        /// NativeProcedureHolder&lt;FlagSeekCallback&gt; are different generic types. A holder
        /// built for one fails the cast in the other's Reset helper.
        /// </summary>
        private delegate UInt32 FlagWriteCallback(
            Int32 first,
            Int32 second,
            bool flag
            );

        private delegate UInt32 OutputFrameFeeder(
            Int64   frame 
            );

        /// <summary>
        /// OutputFrameAspectRatioKeeper has the same single-bool shape. As with every bool
        /// parameter here, the value crosses as a 4-byte BOOL.
        /// </summary>
        private delegate UInt32 InputFrameAspectRatioKeeper(
            bool keep 
            );

        /// <summary>
        /// The UInt32 is passed by ref so the callee can write a value back into the caller's
        /// variable.
        /// </summary>
        private delegate UInt32 MarkerProc(
            ref UInt32 value            
            );

        private delegate UInt32 CloseSession();

        private delegate UInt32 CapabilityQuery();

        private delegate UInt32 HeightQuery();

        private delegate UInt32 FlushBuffers();

        /// <summary>
        /// This signature passes a pointer to a signed 64-bit value that the callee can write.
        /// </summary>
        private delegate UInt32 FlushProc(
            ref Int64    value
            );

        private delegate UInt32 FilterRunProc(
            ref bool value
            );

        private delegate UInt32 CloseQuery();

        /// <summary>
        /// Despite the getter name, the parameter is a 32-bit Int32 by ref, not a bool.
        /// </summary>
        private delegate UInt32 IsSwapGetter(
            ref Int32    value
            );

        private delegate UInt32 CloseEngine();

        /// <summary>
        /// The slave-server key type is passed by value.
        /// </summary>
        private delegate UInt32 BindSlaveServerKey(
            VDInteropDefs.KeyToBindWithSlaveServer  key
            );

        /// <summary>
        /// The index goes by value and FilterOptions by ref, so the native side can fill the
        /// caller's struct in place.
        /// </summary>
        private delegate UInt32 ActiveFilterProc(
            UInt32  index,
            ref VDInteropDefs.FilterOptions  options
            );

        /// <summary>
        /// The count is passed as a pointer to an unsigned 32-bit value that the callee can write.
        /// </summary>
        private delegate UInt32 AnaglyphMethodsCountGetter(
           ref UInt32 count
           );

        /// <summary>
        /// The VideoStreamOptions struct is passed by ref next to an index.
        /// AudioStreamOptionsGetter follows the same pattern with AudioStreamOptions.
        /// </summary>
        private delegate UInt32 ProcedureSignature63(
            UInt32  index,
            ref VDInteropDefs.VideoStreamOptions  options
            );

        private delegate UInt32 FlushQuery();

        /// <summary>
        /// Same ref UInt32 shape as AnaglyphMethodsCountGetter and CompressorCountProc, but the
        /// three are separate delegate types.
        /// </summary>
        private delegate UInt32 CountFiltersProc(
            ref UInt32  count
            );

        /// <summary>
        /// The two Int32 values and the bool are passed by value, and the bool crosses as a 4-byte
        /// BOOL.
        /// </summary>
        private delegate UInt32 FlagSeekCallback(
            Int32 first,
            Int32 second,
            bool flag
            );

        private delegate UInt32 OutputFrameAspectRatioKeeper(
            bool keep
            );

        /// <summary>
        /// The index goes by value, and MediaCompressorOptions is passed by ref so the callee works
        /// on the caller's struct.
        /// </summary>
        private delegate UInt32 CompressorInfoProc(
            UInt32  index,
            ref VDInteropDefs.MediaCompressorOptions  options
            );

        /// <summary>
        /// LPWStr marshals the string as a pointer to a null-terminated UTF-16 copy that lives only
        /// for the duration of the call. A null fileName becomes a null pointer.
        /// </summary>
        private delegate UInt32 AlphaProc(
            [MarshalAs(UnmanagedType.LPWStr)]
            string  fileName,
            VDInteropDefs.FileConversionCallbackOptions  options
            );

        private delegate UInt32 FlagToValueCallback(
            bool value
            );

        /// <summary>
        /// The window value travels as an unsigned 64-bit integer, with the two dimensions as
        /// signed 32-bit integers.
        /// </summary>
        private delegate UInt32 OutputFrameWindowInitializer(
            UInt64  window,
            Int32   width,
            Int32   height
            );

        private delegate UInt32 InputAndOutputFrameForceRepainter();

        /// <summary>
        /// The count is passed by ref, so the callee writes through a pointer to an unsigned 32-bit
        /// value.
        /// </summary>
        private delegate UInt32 CompressorCountProc(
            ref UInt32    count       
            );

        /// <summary>
        /// Same layout as OutputExFrameFeeder: two 4-byte BOOLs and then a signed 64-bit frame.
        /// </summary>
        private delegate UInt32 InputExFrameFeeder(
            bool first,
            bool second,
            Int64   frame
            );

        /// <summary>
        /// LPArray passes the native side a pointer to the first UInt16 element, and a null array
        /// becomes a null pointer. The length is marshaled explicitly as a ref unsigned 32-bit
        /// value, so the callee can read it and write a new value.
        /// </summary>
        private delegate UInt32 ColorProc(
            [MarshalAs(UnmanagedType.LPArray)]
            UInt16[]  buffer,
            [MarshalAs(UnmanagedType.U4)]
            ref UInt32 length
            );

        /// <summary>
        /// The index goes by value and the method value comes back through a pointer to an Int32.
        /// </summary>
        private delegate UInt32 AnaglyphMethodByIndexGetter(
            UInt32 index,
            ref Int32  method
            );

        /// <summary>
        /// The index goes by value, and AudioStreamOptions is passed by ref so the struct is shared
        /// with the callee.
        /// </summary>
        private delegate UInt32 AudioStreamOptionsGetter(
            UInt32  index,
            ref VDInteropDefs.AudioStreamOptions  options
            );

        /// <summary>
        /// filterId is a 64-bit value by value, and the count is written through a pointer to an
        /// unsigned 32-bit value.
        /// </summary>
        private delegate UInt32 ParamCountProc(
            UInt64  filterId,
            ref UInt32 count
            );

        /// <summary>
        /// The single bool crosses as a 4-byte BOOL.
        /// </summary>
        private delegate UInt32 BoolStateCallback(
            bool value 
            );

        /// <summary>
        /// Binds a holder typed for AudioCountGetter. ResetOpenFileProcedure clears a holder of
        /// that same type. A null holder passes the cast and then throws NullReferenceException at
        /// the Init call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitOpenFileProcedure(object holder, IntPtr handle)
        { ((NativeProcedureHolder<AudioCountGetter>)holder).Init(handle); }

        /// <summary>
        /// Takes the AudioStreamOptionsGetter holder, which ResetSetAudioStreamOptions also
        /// expects.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitSetAudioStreamOptions(object holder, IntPtr handle)
        { ((NativeProcedureHolder<AudioStreamOptionsGetter>)holder).Init(handle); }

        /// <summary>
        /// The holder must be NativeProcedureHolder&lt;IsSwapGetter&gt;, the type ResetReadIntByRef
        /// expects as well.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitReadIntByRef(object holder, IntPtr handle)
        { ((NativeProcedureHolder<IsSwapGetter>)holder).Init(handle); }

        /// <summary>
        /// Binds an IsSwapSetter holder. The matching clear is ResetStartPlaybackProcedureAlt,
        /// because ResetStartPlaybackProcedure casts to a ParamCountProc holder instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitStartPlaybackProcedure(object holder, IntPtr handle)
        { ((NativeProcedureHolder<IsSwapSetter>)holder).Init(handle); }

        /// <summary>
        /// The holder type here is AnaglyphMethodGetter, the same type ResetReadIntRef2 expects.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitReadIntRef2(object holder, IntPtr handle)
        { ((NativeProcedureHolder<AnaglyphMethodGetter>)holder).Init(handle); }

        /// <summary>
        /// Expects an AnaglyphMethodSetter holder, which ResetSetVideoTargetProcedure also clears.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitSetVideoTargetProcedure(object holder, IntPtr handle)
        { ((NativeProcedureHolder<AnaglyphMethodSetter>)holder).Init(handle); }

        /// <summary>
        /// The holder must be typed for AnaglyphMethodsCountGetter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitReadUintByRef(object holder, IntPtr handle)
        { ((NativeProcedureHolder<AnaglyphMethodsCountGetter>)holder).Init(handle); }

        /// <summary>
        /// Pairs with ResetGetIntOutput through the AnaglyphMethodByIndexGetter holder type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitGetIntOutput(object holder, IntPtr handle)
        { ((NativeProcedureHolder<AnaglyphMethodByIndexGetter>)holder).Init(handle); }

        /// <summary>
        /// Binds a CloseQuery holder, and ResetStartEngine clears the same type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitStartEngine(object holder, IntPtr handle)
        { ((NativeProcedureHolder<CloseQuery>)holder).Init(handle); }

        /// <summary>
        /// Binds a FlushQuery holder, and ResetResumeEngine clears the same type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitResumeEngine(object holder, IntPtr handle)
        { ((NativeProcedureHolder<FlushQuery>)holder).Init(handle); }

        /// <summary>
        /// Each Reset helper from here on casts to one holder type and calls Clear. Passing a
        /// holder of any other generic type throws InvalidCastException before Clear runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetSetBoolState(object holder)
        { ((NativeProcedureHolder<FlagToValueCallback>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetShutdownProcedure(object holder)
        { ((NativeProcedureHolder<FrameWriteProc>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetReadBoolRef(object holder)
        { ((NativeProcedureHolder<FilterInitProc>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetReadBoolByRef(object holder)
        { ((NativeProcedureHolder<FilterRunProc>)holder).Clear(); }

        /// <summary>
        /// Clears a holder typed for CloseFileProcedure.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetCloseFileProcedure(object holder)
        { ((NativeProcedureHolder<CloseFileProcedure>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetFlushOutputProcedure(object holder)
        { ((NativeProcedureHolder<BindPrimaryKeyDelegate>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetApplyMaskProcedure(object holder)
        { ((NativeProcedureHolder<ApplyMaskProcedure>)holder).Clear(); }

        /// <summary>
        /// Only a NativeProcedureHolder&lt;BindSlaveServerKey&gt; passes this cast. A primary-key
        /// holder must go to ResetBindPrimaryServerKey.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetBindSlaveServerKey(object holder)
        { ((NativeProcedureHolder<BindSlaveServerKey>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetBindPrimaryServerKey(object holder)
        { ((NativeProcedureHolder<BindPrimaryServerKey>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetResetEngine(object holder)
        { ((NativeProcedureHolder<CloseProc>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetRunSimple(object holder)
        { ((NativeProcedureHolder<FilterListProvider>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetReadUintStatus(object holder)
        { ((NativeProcedureHolder<CountFiltersProc>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetResetTimelineProcedure(object holder)
        { ((NativeProcedureHolder<ApplyFilterDelegate>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetStopRecordingProcedure(object holder)
        { ((NativeProcedureHolder<ActiveCountProc>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetUpdateFilterOptions(object holder)
        { ((NativeProcedureHolder<ActiveFilterProc>)holder).Clear(); }

        /// <summary>
        /// This helper clears a ParamCountProc holder, not the IsSwapSetter holder that
        /// InitStartPlaybackProcedure binds.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetStartPlaybackProcedure(object holder)
        { ((NativeProcedureHolder<ParamCountProc>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetApplyFilterParameter(object holder)
        { ((NativeProcedureHolder<ApplyFilterParameter>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetApplyHandle(object holder)
        { ((NativeProcedureHolder<ActivateProc>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetSetULongOnly(object holder)
        { ((NativeProcedureHolder<ChunkSizeQuery>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetCloseOutputProcedure(object holder)
        { ((NativeProcedureHolder<CloseOutputProcedure>)holder).Clear(); }

        /// <summary>
        /// Clears a holder typed for FilterOptionCallback.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetFilterOptionsHolder(object holder)
        { ((NativeProcedureHolder<FilterOptionCallback>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetFlushBuffers(object holder)
        { ((NativeProcedureHolder<FlushBuffers>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetReadUintOut(object holder)
        { ((NativeProcedureHolder<CompressorCountProc>)holder).Clear(); }

        /// <summary>
        /// Clears the holder typed for CompressorInfoProc.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetSetCompressorOptions(object holder)
        { ((NativeProcedureHolder<CompressorInfoProc>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetPauseProcedure(object holder)
        { ((NativeProcedureHolder<CompressMediaDelegate>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetReadULongByRef(object holder)
        { ((NativeProcedureHolder<ActiveCompressorProc>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetApplyConfigProcedure(object holder)
        { ((NativeProcedureHolder<ActivateCompressorProc>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetClearCacheProcedure(object holder)
        { ((NativeProcedureHolder<BoolQueryProc>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetExportProcedure(object holder)
        { ((NativeProcedureHolder<ExportProcedure>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetCloseEngine(object holder)
        { ((NativeProcedureHolder<CloseEngine>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetReadUshortArray(object holder)
        { ((NativeProcedureHolder<ColorProc>)holder).Clear(); }

        /// <summary>
        /// Clears the holder for AlphaProc, the signature that takes the LPWStr file name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetConvertFileWithCallback(object holder)
        { ((NativeProcedureHolder<AlphaProc>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetInitAudioProcedure(object holder)
        { ((NativeProcedureHolder<ErrorCodeQuery>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetFinishProcedure(object holder)
        { ((NativeProcedureHolder<FinishProcedure>)holder).Clear(); }

        /// <summary>
        /// Clears the OutputFrameWindowInitializer holder.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetSetULongIntPair(object holder)
        { ((NativeProcedureHolder<OutputFrameWindowInitializer>)holder).Clear(); }

        /// <summary>
        /// Clears the FlagSeekCallback holder. ResetSetIntPairFlag does the same for
        /// FlagWriteCallback.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetSetIntPairBoolFlag(object holder)
        { ((NativeProcedureHolder<FlagSeekCallback>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetSetIntPairFlag(object holder)
        { ((NativeProcedureHolder<FlagWriteCallback>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetRenderProcedure(object holder)
        { ((NativeProcedureHolder<BoolProbeCallback>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetSetBoolOption2(object holder)
        { ((NativeProcedureHolder<BoolStateCallback>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetSeekProcedure(object holder)
        { ((NativeProcedureHolder<CountQuery>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetMixAudioProcedure(object holder)
        { ((NativeProcedureHolder<MixAudioProcedure>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetLoadFrameProcedure(object holder)
        { ((NativeProcedureHolder<InitializeDelegate>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetDetachProcedure(object holder)
        { ((NativeProcedureHolder<DetachProcedure>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetCheckState(object holder)
        { ((NativeProcedureHolder<CapabilityQuery>)holder).Clear(); }

        /// <summary>
        /// Clears the holder typed for InputAndOutputFrameForceRepainter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetReleaseEngine(object holder)
        { ((NativeProcedureHolder<InputAndOutputFrameForceRepainter>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetCloseSession(object holder)
        { ((NativeProcedureHolder<CloseSession>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetPollStatus(object holder)
        { ((NativeProcedureHolder<HeightQuery>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetSetBoolFlag(object holder)
        { ((NativeProcedureHolder<InputFrameAspectRatioKeeper>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetSetBoolOption(object holder)
        { ((NativeProcedureHolder<OutputFrameAspectRatioKeeper>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetSetLongOnly(object holder)
        { ((NativeProcedureHolder<InputFrameFeeder>)holder).Clear(); }

        /// <summary>
        /// Clears the InputExFrameFeeder holder. ResetSetBoolBoolLong2 clears OutputExFrameFeeder.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetSetBoolBoolLong(object holder)
        { ((NativeProcedureHolder<InputExFrameFeeder>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetSetLongValue(object holder)
        { ((NativeProcedureHolder<OutputFrameFeeder>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetSetBoolBoolLong2(object holder)
        { ((NativeProcedureHolder<OutputExFrameFeeder>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetEncodeProcedure(object holder)
        { ((NativeProcedureHolder<BufferProc>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetDecodeProcedure(object holder)
        { ((NativeProcedureHolder<DecodeProcedure>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetExitProcedure(object holder)
        { ((NativeProcedureHolder<ExitProcedure>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetReadLongByRef(object holder)
        { ((NativeProcedureHolder<FlushProc>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetSaveStateProcedure(object holder)
        { ((NativeProcedureHolder<ChannelProc>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetRestoreStateProcedure(object holder)
        { ((NativeProcedureHolder<FramesCountGetter>)holder).Clear(); }

        /// <summary>
        /// Clears the holder for FrameSizeGetter, the signature with two ref ints.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetReadTwoIntsByRef(object holder)
        { ((NativeProcedureHolder<FrameSizeGetter>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetScanProcedure(object holder)
        { ((NativeProcedureHolder<ClipProc>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetQueryUintByRef(object holder)
        { ((NativeProcedureHolder<MarkerProc>)holder).Clear(); }

        /// <summary>
        /// Clears the ProcedureSignature63 holder, the signature with an index and a ref
        /// VideoStreamOptions.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetSetVideoStreamOptions(object holder)
        { ((NativeProcedureHolder<ProcedureSignature63>)holder).Clear(); }

        /// <summary>
        /// Counterpart of InitOpenFileProcedure, using the same AudioCountGetter holder type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetOpenFileProcedure(object holder)
        { ((NativeProcedureHolder<AudioCountGetter>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetSetAudioStreamOptions(object holder)
        { ((NativeProcedureHolder<AudioStreamOptionsGetter>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetReadIntByRef(object holder)
        { ((NativeProcedureHolder<IsSwapGetter>)holder).Clear(); }

        /// <summary>
        /// Counterpart of InitStartPlaybackProcedure, sharing its IsSwapSetter holder type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetStartPlaybackProcedureAlt(object holder)
        { ((NativeProcedureHolder<IsSwapSetter>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetReadIntRef2(object holder)
        { ((NativeProcedureHolder<AnaglyphMethodGetter>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetSetVideoTargetProcedure(object holder)
        { ((NativeProcedureHolder<AnaglyphMethodSetter>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetReadUintByRef(object holder)
        { ((NativeProcedureHolder<AnaglyphMethodsCountGetter>)holder).Clear(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetGetIntOutput(object holder)
        { ((NativeProcedureHolder<AnaglyphMethodByIndexGetter>)holder).Clear(); }

        /// <summary>
        /// Clears the CloseQuery holder bound by InitStartEngine.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetStartEngine(object holder)
        { ((NativeProcedureHolder<CloseQuery>)holder).Clear(); }

        /// <summary>
        /// Clears the FlushQuery holder bound by InitResumeEngine.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetResumeEngine(object holder)
        { ((NativeProcedureHolder<FlushQuery>)holder).Clear(); }

        /// <summary>
        /// Assembly.GetExecutingAssembly reports the assembly that contains the method making the
        /// call. With NoInlining this method is never inlined into a caller, so the result is
        /// always this wrapper's assembly. It is returned as object, and GetAssemblyLocation
        /// accepts it back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetExecutingAssemblyObject()
        { return Assembly.GetExecutingAssembly(); }

        /// <summary>
        /// The argument must be an Assembly, or the cast throws InvalidCastException. Location
        /// gives the path of the loaded assembly file, returned as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAssemblyLocation(object assembly)
        { return ((Assembly)assembly).Location; }

        /// <summary>
        /// Path.GetDirectoryName removes the last path segment. For example, "C:\app\lib.dll"
        /// becomes "C:\app". A null input returns null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDirectoryName(object path)
        { return Path.GetDirectoryName((String)path); }

        /// <summary>
        /// Changes the current directory for the whole process, so every thread's relative paths
        /// resolve against the new directory. A missing directory throws
        /// DirectoryNotFoundException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCurrentDirectory(object path)
        { Directory.SetCurrentDirectory((String)path); }

        /// <summary>
        /// Path.Combine joins with a separator, so "C:\app" and "data.bin" give "C:\app\data.bin".
        /// If the second path is rooted, it is returned unchanged. A null argument throws
        /// ArgumentNullException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CombinePaths(object first, object second)
        { return Path.Combine((String)first, (String)second); }

        /// <summary>
        /// The two-argument File.Copy does not overwrite. If the destination file already exists it
        /// throws IOException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CopyFile(object source, object destination)
        { File.Copy((String)source, (String)destination); }

        /// <summary>
        /// String concatenation treats null as empty, so "a", null, "b" and "c" give "abc". A
        /// non-string argument throws InvalidCastException at its cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatFourStrings(object first, object second, object third, object fourth)
        { return (String)first + (String)second + (String)third + (String)fourth; }
    }
}

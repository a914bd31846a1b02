/*
 * Declares the stored state of one part of the partial class VDWrapper: four boolean status flags,
 * two native pointers, four lock objects, and a long run of NativeProcedureHolder fields, each
 * typed by a delegate. No methods are declared here, so whatever sets these fields and whatever
 * order of calls they need must come from other code. Many delegate types appear in two fields,
 * while others, such as the compressor, swap and anaglyph ones, appear in just one.
 */
using System;

namespace Free3DVideoMaker
{
	public partial class VDWrapper
	{
		/// <summary>
		/// Because these are bool fields, all four start false, so a new instance reads as not
		/// loaded, with no file opened, not playing and not disposed until some other code sets
		/// them.
		/// </summary>
		private bool isLoaded;
		private bool isFileOpened;
		private bool isPlaying;
		private bool isDisposed;
		/// <summary>
		/// Both pointers start as IntPtr.Zero and stay that way until assigned, so a zero value
		/// here can only mean the field has never been set.
		/// </summary>
		private IntPtr nativeHandle;
		private IntPtr frameBufferHandle;
		/// <summary>
		/// These four lock objects start null, and a lock statement on a null reference throws
		/// ArgumentNullException, so each must be assigned before any code locks on it. Volatile
		/// applies only to reads and writes of the reference itself, not to anything guarded by the
		/// lock.
		/// </summary>
		private volatile object loadLock;
		private volatile object openLock;
		private volatile object playbackLock;
		private volatile object writeLock;
		/// <summary>
		/// From here on the fields often come in pairs of the same delegate type, such as
		/// procedureSlot01 and procedureSlot02. The type alone does not tell a pair apart; only the
		/// code that assigns them can.
		/// </summary>
		private NativeProcedureHolder<FlagToValueCallback> procedureSlot01;
		private NativeProcedureHolder<FlagToValueCallback> procedureSlot02;
		private NativeProcedureHolder<FrameWriteProc> procedureSlot03;
		private NativeProcedureHolder<FrameWriteProc> procedureSlot04;
		private NativeProcedureHolder<FilterInitProc> procedureSlot05;
		private NativeProcedureHolder<FilterInitProc> procedureSlot06;
		private NativeProcedureHolder<FilterRunProc> procedureSlot07;
		private NativeProcedureHolder<FilterRunProc> procedureSlot08;
		private NativeProcedureHolder<CloseFileProcedure> procedureSlot09;
		private NativeProcedureHolder<CloseFileProcedure> procedureSlot10;
		private NativeProcedureHolder<BindPrimaryKeyDelegate> procedureSlot11;
		private NativeProcedureHolder<ApplyMaskProcedure> procedureSlot12;
		private NativeProcedureHolder<BindSlaveServerKey> procedureSlot13;
		private NativeProcedureHolder<BindPrimaryServerKey> procedureSlot14;
		private NativeProcedureHolder<CloseProc> procedureSlot15;
		private NativeProcedureHolder<CloseProc> procedureSlot16;
		private NativeProcedureHolder<FilterListProvider> procedureSlot17;
		private NativeProcedureHolder<FilterListProvider> procedureSlot18;
		/// <summary>
		/// In these pairs the first field has a descriptive name and the second a numbered one, but
		/// both hold the same delegate type.
		/// </summary>
		private NativeProcedureHolder<CountFiltersProc> primaryCountProc;
		private NativeProcedureHolder<CountFiltersProc> procedureSlot20;
		private NativeProcedureHolder<ApplyFilterDelegate> primaryFilterByIndexProc;
		private NativeProcedureHolder<ApplyFilterDelegate> procedureSlot22;
		private NativeProcedureHolder<ActiveCountProc> primaryActiveCountProc;
		private NativeProcedureHolder<ActiveCountProc> procedureSlot24;
		private NativeProcedureHolder<ActiveFilterProc> primaryActiveFilterProc;
		private NativeProcedureHolder<ActiveFilterProc> procedureSlot26;
		private NativeProcedureHolder<ParamCountProc> primaryParamCountProc;
		private NativeProcedureHolder<ParamCountProc> procedureSlot28;
		private NativeProcedureHolder<ApplyFilterParameter> primaryParamProc;
		private NativeProcedureHolder<ApplyFilterParameter> procedureSlot30;
		private NativeProcedureHolder<ActivateProc> primaryActivateProc;
		private NativeProcedureHolder<ActivateProc> procedureSlot32;
		/// <summary>
		/// What this field can hold is set by its delegate type, ChunkSizeQuery, not by its name;
		/// the same holds for ChunkSizeQuery in procedureSlot34.
		/// </summary>
		private NativeProcedureHolder<ChunkSizeQuery> primaryDeactivateProc;
		private NativeProcedureHolder<ChunkSizeQuery> procedureSlot34;
		/// <summary>
		/// This field holds a CloseOutputProcedure, whatever its name says; so does
		/// procedureSlot36.
		/// </summary>
		private NativeProcedureHolder<CloseOutputProcedure> primaryMoveProc;
		private NativeProcedureHolder<CloseOutputProcedure> procedureSlot36;
		private NativeProcedureHolder<FilterOptionCallback> procedureSlot37;
		private NativeProcedureHolder<FilterOptionCallback> procedureSlot38;
		private NativeProcedureHolder<FlushBuffers> procedureSlot39;
		/// <summary>
		/// These five compressor holders each use a different delegate type, so each signature has
		/// only one field here, unlike the paired slots above.
		/// </summary>
		private NativeProcedureHolder<CompressorCountProc> compressorCountHolder;
		private NativeProcedureHolder<CompressorInfoProc> compressorInfoHolder;
		private NativeProcedureHolder<CompressMediaDelegate> compressorByIdHolder;
		private NativeProcedureHolder<ActiveCompressorProc> activeCompressorHolder;
		private NativeProcedureHolder<ActivateCompressorProc> activateCompressorHolder;
		private NativeProcedureHolder<BoolQueryProc> procedureSlot45;
		private NativeProcedureHolder<BoolQueryProc> procedureSlot46;
		/// <summary>
		/// openFileHolder and openFileRetryHolder share the ExportProcedure type, so a value stored
		/// in either one could be stored in the other.
		/// </summary>
		private NativeProcedureHolder<ExportProcedure> openFileHolder;
		private NativeProcedureHolder<ExportProcedure> openFileRetryHolder;
		private NativeProcedureHolder<CloseEngine> procedureSlot49;
		private NativeProcedureHolder<CloseEngine> procedureSlot50;
		/// <summary>
		/// This field is typed ColorProc and the one two lines below is typed AlphaProc; use those
		/// types, not the names, to work out what is stored.
		/// </summary>
		private NativeProcedureHolder<ColorProc> firstFileNameHolder;
		private NativeProcedureHolder<ColorProc> procedureSlot52;
		private NativeProcedureHolder<AlphaProc> convertFilesHolder;
		private NativeProcedureHolder<ErrorCodeQuery> procedureSlot54;
		private NativeProcedureHolder<FinishProcedure> procedureSlot55;
		private NativeProcedureHolder<FinishProcedure> procedureSlot56;
		private NativeProcedureHolder<OutputFrameWindowInitializer> procedureSlot57;
		private NativeProcedureHolder<FlagSeekCallback> procedureSlot58;
		private NativeProcedureHolder<FlagSeekCallback> procedureSlot59;
		private NativeProcedureHolder<FlagWriteCallback> procedureSlot60;
		private NativeProcedureHolder<BoolProbeCallback> procedureSlot61;
		private NativeProcedureHolder<BoolProbeCallback> procedureSlot62;
		private NativeProcedureHolder<BoolStateCallback> outputFrameShowProc;
		private NativeProcedureHolder<CountQuery> procedureSlot64;
		private NativeProcedureHolder<CountQuery> procedureSlot65;
		private NativeProcedureHolder<MixAudioProcedure> procedureSlot66;
		private NativeProcedureHolder<InitializeDelegate> procedureSlot67;
		private NativeProcedureHolder<DetachProcedure> procedureSlot68;
		private NativeProcedureHolder<DetachProcedure> procedureSlot69;
		private NativeProcedureHolder<CapabilityQuery> procedureSlot70;
		private NativeProcedureHolder<InputAndOutputFrameForceRepainter> procedureSlot71;
		private NativeProcedureHolder<CloseSession> procedureSlot72;
		private NativeProcedureHolder<CloseSession> procedureSlot73;
		/// <summary>
		/// The delegate type here is HeightQuery, which is not the same type as in the neighbouring
		/// aspect ratio fields.
		/// </summary>
		private NativeProcedureHolder<HeightQuery> outputFrameDestroyProc;
		private NativeProcedureHolder<InputFrameAspectRatioKeeper> procedureSlot75;
		private NativeProcedureHolder<InputFrameAspectRatioKeeper> procedureSlot76;
		private NativeProcedureHolder<OutputFrameAspectRatioKeeper> outputFrameAspectRatioProc;
		private NativeProcedureHolder<InputFrameFeeder> procedureSlot78;
		private NativeProcedureHolder<InputFrameFeeder> procedureSlot79;
		private NativeProcedureHolder<InputExFrameFeeder> procedureSlot80;
		private NativeProcedureHolder<InputExFrameFeeder> procedureSlot81;
		private NativeProcedureHolder<OutputFrameFeeder> procedureSlot82;
		private NativeProcedureHolder<OutputExFrameFeeder> procedureSlot83;
		private NativeProcedureHolder<BufferProc> procedureSlot84;
		private NativeProcedureHolder<BufferProc> procedureSlot85;
		private NativeProcedureHolder<DecodeProcedure> procedureSlot86;
		private NativeProcedureHolder<ExitProcedure> procedureSlot87;
		private NativeProcedureHolder<ExitProcedure> procedureSlot88;
		private NativeProcedureHolder<FlushProc> procedureSlot89;
		/// <summary>
		/// startFrameSecondGetter has the same FlushProc type as procedureSlot89 above it.
		/// </summary>
		private NativeProcedureHolder<FlushProc> startFrameSecondGetter;
		private NativeProcedureHolder<ChannelProc> procedureSlot91;
		private NativeProcedureHolder<ChannelProc> procedureSlot92;
		private NativeProcedureHolder<FramesCountGetter> procedureSlot93;
		private NativeProcedureHolder<FramesCountGetter> procedureSlot94;
		private NativeProcedureHolder<FrameSizeGetter> procedureSlot95;
		private NativeProcedureHolder<FrameSizeGetter> procedureSlot96;
		private NativeProcedureHolder<ClipProc> procedureSlot97;
		private NativeProcedureHolder<ClipProc> procedureSlot98;
		private NativeProcedureHolder<MarkerProc> procedureSlot99;
		private NativeProcedureHolder<MarkerProc> procedureSlot100;
		private NativeProcedureHolder<ProcedureSignature63> procedureSlot101;
		private NativeProcedureHolder<ProcedureSignature63> procedureSlot102;
		private NativeProcedureHolder<AudioCountGetter> procedureSlot103;
		private NativeProcedureHolder<AudioCountGetter> procedureSlot104;
		private NativeProcedureHolder<AudioStreamOptionsGetter> procedureSlot105;
		private NativeProcedureHolder<AudioStreamOptionsGetter> procedureSlot106;
		/// <summary>
		/// The swap and anaglyph holders have one field per delegate type, with getters and setters
		/// kept apart, and three fields for the method count and lookup by index.
		/// </summary>
		private NativeProcedureHolder<IsSwapGetter> isSwapGetter;
		private NativeProcedureHolder<IsSwapSetter> isSwapSetter;
		private NativeProcedureHolder<AnaglyphMethodGetter> anaglyphMethodGetter;
		private NativeProcedureHolder<AnaglyphMethodSetter> anaglyphMethodSetter;
		private NativeProcedureHolder<AnaglyphMethodsCountGetter> anaglyphMethodsCountGetter;
		private NativeProcedureHolder<AnaglyphMethodByIndexGetter> anaglyphMethodByIndexGetter;
		/// <summary>
		/// firstInputFrameCopier holds a CloseQuery, the same type as procedureSlot114, and
		/// outputFrameCopier below holds a FlushQuery; in both cases the type decides what can be
		/// stored.
		/// </summary>
		private NativeProcedureHolder<CloseQuery> firstInputFrameCopier;
		private NativeProcedureHolder<CloseQuery> procedureSlot114;
		private NativeProcedureHolder<FlushQuery> outputFrameCopier;
	}
}

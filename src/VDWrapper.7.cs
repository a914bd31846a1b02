/*
 * Wraps native procedures for 3D video settings: swapping the two sources, choosing and listing
 * anaglyph methods, and copying input or output frames to the clipboard. Each public method first
 * calls EnsureStarted, which throws VDException when the wrapper is not started. It then fetches a
 * native procedure and calls it, either directly for getters or through an Invoke helper for
 * setters and copy actions. Getters turn a nonzero error code into a fallback value (false, 0 or
 * the unknown anaglyph method) instead of throwing.
 */
using System.Runtime.CompilerServices;
using DVDVideoSoft.AppFx;
using DVDVideoSoft.Utils;
using Free3DVideoMaker.VDInterop;

namespace Free3DVideoMaker
{
  public partial class VDWrapper
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool GetIsSwap3DVideoSources()
    {
      EnsureStarted();

      int data = 0;
      uint errorCode = isSwapGetter.GetProc()(ref data);

      // A failed read returns false, so callers cannot tell an error from "not swapped".
      if (0 != errorCode)
      {
        return false;
      }

      // The native flag is an int, and any nonzero value, such as 1 or -1, counts as true.
      return (0 != data);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetIsSwap3DVideoSources(bool swap)
    {
      EnsureStarted();
      InvokeModeSet(isSwapSetter.GetProc(), swap);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public VDInteropDefs.Video3DAnaglyphMethod GetCurrentAnaglyphMethod()
    {
      uint errorCode;
      VDInteropDefs.Video3DAnaglyphMethod anaglyphMethod = VDInteropDefs.Video3DAnaglyphMethod.VIDEO_3D_ANAGLYPH_METHOD_UNKNOWN;
      EnsureStarted();

      int data = 0;
      errorCode = anaglyphMethodGetter.GetProc()(ref data);
      anaglyphMethod = VDInteropDefs.Video3DAnaglyphMethod.VIDEO_3D_ANAGLYPH_METHOD_UNKNOWN;

      // The raw int is cast only when the error code is zero, and the cast does not check that the
      // value is a defined enum member.
      if (0 == errorCode)
      {
        anaglyphMethod = (VDInteropDefs.Video3DAnaglyphMethod)data;
      }

      return anaglyphMethod;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetCurrentAnaglyphMethod(VDInteropDefs.Video3DAnaglyphMethod methodId)
    {
      EnsureStarted();
      InvokeIndex(anaglyphMethodSetter.GetProc(), (int)methodId);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public uint GetAnaglyphMethodsCount()
    {
      uint errorCode;
      EnsureStarted();

      uint count = 0;
      errorCode = anaglyphMethodsCountGetter.GetProc()(ref count);

      // On failure the count is 0, so a loop over indices runs zero times.
      if (0 == errorCode)
      {
        return count;
      }

      return 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public VDInteropDefs.Video3DAnaglyphMethod GetAnaglyphMethodByIndex(uint index)
    {
      uint errorCode;
      EnsureStarted();

      int method = 0;
      errorCode = anaglyphMethodByIndexGetter.GetProc()(index, ref method);

      // The index is not range-checked here, and a nonzero native error code yields the unknown
      // method.
      if (0 == errorCode)
      {
        return (VDInteropDefs.Video3DAnaglyphMethod)method;
      }
      else
      {
        return VDInteropDefs.Video3DAnaglyphMethod.VIDEO_3D_ANAGLYPH_METHOD_UNKNOWN;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CopyInputFrameFromFirstSrcToClipboard()
    {
      EnsureStarted();
      InvokeClose(firstInputFrameCopier.GetProc());
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CopyInputFrameFromSecondSrcToClipboard()
    {
      EnsureStarted();
      InvokeClose(procedureSlot114.GetProc());
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CopyOutputFrameToClipboard()
    {
      EnsureStarted();
      InvokeFlush(outputFrameCopier.GetProc());
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void EnsureStarted()
    {
      if (!IsStarted())
      {
        // The exception carries code 2 and a localized message looked up by id.
        throw new VDException(0UL, 2UL, Strings.Messages.gm(22014));
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void EnsureFirstMediaFileOpened()
    {
      // The start check runs first, so a stopped wrapper reports the start error rather than the
      // file error.
      EnsureStarted();

      if (!IsFirstMediaFileOpened())
      {
        throw new VDException(0UL, 26UL, Strings.Messages.gm(22054));
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void EnsureSecondMediaFileOpened()
    {
      // As with the first file, the start error takes precedence over the missing-second-file
      // error, code 27.
      EnsureStarted();

      if (!IsSecondMediaFileOpened())
      {
        throw new VDException(0UL, 27UL, Strings.Messages.gm(22112));
      }
    }
  }
}

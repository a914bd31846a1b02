/*
 * Wraps native procedures that count, read, activate, deactivate, reorder and update filters on
 * two servers, primary and slave, which are handled by near-identical pairs of methods. Each call
 * gets a delegate from its own procedure holder through GetProc, invokes it, and treats the
 * delegate's own return value as a status, while any result comes back through a ref argument.
 * Every public method calls EnsureStarted before the native call. For counts, filter reads by
 * index and activation, that check sits in the public method and the native call sits in a private
 * helper. Any nonzero status is turned into a VDException that carries the status, a numeric code
 * and a message from Strings.Messages.
 */
namespace Free3DVideoMaker
{
    using System;
    using System.Runtime.CompilerServices;
    using Free3DVideoMaker.VDInterop;

    public partial class VDWrapper
    {
        /// <summary>
        /// The helper does not call EnsureStarted itself, so GetFiltersCountInPrimaryServer is the
        /// caller that makes sure the wrapper is started. Despite its name, hr holds the filter
        /// count, and num holds the status returned by the procedure.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        uint ReadPrimaryFiltersCount()
        {
            CountFiltersProc dd = null;
            UInt32 hr = 0;
            UInt32 num = 0;

            dd = primaryCountProc.GetProc();

            // hr goes in as zero and is passed by ref, so the method returns whatever the
            // procedure wrote into it, or 0 if it wrote nothing.
            hr = 0;
            num = dd(ref hr);

            // Only the status decides failure. A count of zero with status zero is a normal empty
            // result and is returned, not thrown.
            if (num != 0)
            {
                throw new VDException(num, 9, Strings.Messages.gm(19294));
            }
            return hr;
        }

        /// <summary>
        /// Checks the started state first, then hands off to the private helper, so the native
        /// count procedure is never reached before EnsureStarted has run.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public uint GetFiltersCountInPrimaryServer()
        {
            EnsureStarted();
            return ReadPrimaryFiltersCount();
        }

        /// <summary>
        /// Same steps as the primary count, but the procedure comes from procedureSlot20 and a
        /// different message is used, so a failure can be told apart from a primary-server failure.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        uint ReadSlaveFiltersCount()
        {
            CountFiltersProc dd = null;
            UInt32 hr = 0;
            UInt32 num = 0;

            dd = procedureSlot20.GetProc();
            hr = 0;
            num = dd(ref hr);

            if (num != 0)
            {
                throw new VDException(num, 9, Strings.Messages.gm(19420));
            }
            return hr;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public uint GetFiltersCountInSlaveServer()
        {
            EnsureStarted();
            return ReadSlaveFiltersCount();
        }

        /// <summary>
        /// The procedure fills a fresh FilterOptions through the ref argument. The index is passed
        /// on unchecked, so an out-of-range value is the procedure's to report, and any nonzero
        /// status becomes a VDException with code 10.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Free3DVideoMaker.VDInterop.VDInteropDefs.FilterOptions ReadPrimaryFilterByIndex(UInt32 index)
        {
            ApplyFilterDelegate dd = null;
            Free3DVideoMaker.VDInterop.VDInteropDefs.FilterOptions filter = new Free3DVideoMaker.VDInterop.VDInteropDefs.FilterOptions();
            UInt32 num = 0;

            dd = primaryFilterByIndexProc.GetProc();
            filter = new Free3DVideoMaker.VDInterop.VDInteropDefs.FilterOptions();
            num = dd(index, ref filter);

            if (num != 0)
            {
                throw new VDException(num, 10, Strings.Messages.gm(19542));
            }
            return filter;
        }

        /// <summary>
        /// Public entry point for a primary filter read. It pairs with
        /// GetFiltersCountInPrimaryServer, whose result gives the number of filters a caller can
        /// step through by index.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Free3DVideoMaker.VDInterop.VDInteropDefs.FilterOptions GetFilterByIndexFromPrimaryServer(uint index)
        {
            EnsureStarted();
            return ReadPrimaryFilterByIndex(index);
        }

        /// <summary>
        /// Slave counterpart of the primary filter read. The procedure comes from procedureSlot22,
        /// and the exception code and steps are otherwise the same.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Free3DVideoMaker.VDInterop.VDInteropDefs.FilterOptions ReadSlaveFilterByIndex(UInt32 index)
        {
            ApplyFilterDelegate dd = null;
            Free3DVideoMaker.VDInterop.VDInteropDefs.FilterOptions filter = new Free3DVideoMaker.VDInterop.VDInteropDefs.FilterOptions();
            UInt32 num = 0;
            dd = procedureSlot22.GetProc();
            filter = new Free3DVideoMaker.VDInterop.VDInteropDefs.FilterOptions();
            num = dd(index, ref filter);

            if (num != 0)
            {
                throw new VDException(num, 10, Strings.Messages.gm(19628));
            }
            return filter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Free3DVideoMaker.VDInterop.VDInteropDefs.FilterOptions GetFilterByIndexFromSlaveServer(uint index)
        {
            EnsureStarted();
            return ReadSlaveFilterByIndex(index);
        }

        /// <summary>
        /// Unlike the plain filter count, the started check and the native call are in one public
        /// method, using the ActiveCountProc delegate type. A failure is reported with code 32
        /// instead of 9.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public uint GetActiveFiltersCountInPrimaryServer()
        {
            ActiveCountProc dd = null;
            UInt32 hr = 0;
            UInt32 num = 0;

            EnsureStarted();
            dd = primaryActiveCountProc.GetProc();
            hr = 0;
            num = dd(ref hr);

            if (num != 0)
            {
                throw new VDException(num, 32, Strings.Messages.gm(19710));
            }
            return hr;
        }

        /// <summary>
        /// Slave version of the active count, read through procedureSlot24.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public uint GetActiveFiltersCountInSlaveServer()
        {
            ActiveCountProc dd = null;
            UInt32 hr = 0;
            UInt32 num = 0;

            EnsureStarted();
            dd = procedureSlot24.GetProc();
            hr = 0;
            num = dd(ref hr);

            if (num != 0)
            {
                throw new VDException(num, 32, Strings.Messages.gm(19842));
            }
            return hr;
        }

        /// <summary>
        /// Reads by index through ActiveFilterProc rather than ApplyFilterDelegate, so it uses a
        /// different native procedure from GetFilterByIndexFromPrimaryServer. Failures carry code
        /// 33.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Free3DVideoMaker.VDInterop.VDInteropDefs.FilterOptions GetActiveFilterByIndexFromPrimaryServer(uint index)
        {
            ActiveFilterProc dd = null;
            Free3DVideoMaker.VDInterop.VDInteropDefs.FilterOptions filter = new Free3DVideoMaker.VDInterop.VDInteropDefs.FilterOptions();
            UInt32 num = 0;

            EnsureStarted();
            dd = primaryActiveFilterProc.GetProc();
            filter = new Free3DVideoMaker.VDInterop.VDInteropDefs.FilterOptions();
            num = dd(index, ref filter);

            if (num != 0)
            {
                throw new VDException(num, 33, Strings.Messages.gm(19970));
            }
            return filter;
        }

        /// <summary>
        /// Slave version of the active filter read, taking its procedure from procedureSlot26.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Free3DVideoMaker.VDInterop.VDInteropDefs.FilterOptions GetActiveFilterByIndexFromSlaveServer(uint index)
        {
            ActiveFilterProc dd = null;
            Free3DVideoMaker.VDInterop.VDInteropDefs.FilterOptions filter = new Free3DVideoMaker.VDInterop.VDInteropDefs.FilterOptions();
            UInt32 num = 0;

            EnsureStarted();
            dd = procedureSlot26.GetProc();
            filter = new Free3DVideoMaker.VDInterop.VDInteropDefs.FilterOptions();
            num = dd(index, ref filter);

            if (num != 0)
            {
                throw new VDException(num, 33, Strings.Messages.gm(20070));
            }
            return filter;
        }

        /// <summary>
        /// Unlike the index-based reads, this query is keyed by a 64-bit filterId. The parameter
        /// count comes back in hr the same way the filter counts do, and a failure is reported with
        /// code 31.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public uint GetFilterParametersCountFromPrimaryServer(ulong filterId)
        {
            ParamCountProc dd = null;
            UInt32 hr = 0;
            UInt32 num = 0;

            EnsureStarted();
            dd = primaryParamCountProc.GetProc();
            hr = 0;
            num = dd(filterId, ref hr);

            if (num != 0)
            {
                throw new VDException(num, 31, Strings.Messages.gm(20166));
            }
            return hr;
        }

        /// <summary>
        /// Slave counterpart, using procedureSlot28 and the same code 31.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public uint GetFilterParametersCountFromSlaveServer(ulong filterId)
        {
            ParamCountProc dd = null;
            UInt32 hr = 0;
            UInt32 num = 0;

            EnsureStarted();
            dd = procedureSlot28.GetProc();
            hr = 0;
            num = dd(filterId, ref hr);

            if (num != 0)
            {
                throw new VDException(num, 31, Strings.Messages.gm(20304));
            }
            return hr;
        }

        /// <summary>
        /// Returns nothing. The procedure writes the parameter straight into the caller's variable
        /// through the ref argument, so on success the caller's own FilterParameter holds the
        /// result. The count from GetFilterParametersCountFromPrimaryServer gives the range of
        /// parameterIndex values a caller can pass. Errors share code 31 with the parameter count.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetFilterParameterByIndexFromPrimaryServer(UInt64 filterId, UInt32 parameterIndex, ref Free3DVideoMaker.VDInterop.VDInteropDefs.FilterParameter filterParameter)
        {
            ApplyFilterParameter dd = null;
            UInt32 num = 0;
            EnsureStarted();
            dd = primaryParamProc.GetProc();
            num = dd(filterId, parameterIndex, ref filterParameter);
            if (num != 0)
            {
                throw new VDException(num, 31, Strings.Messages.gm(20438));
            }
        }

        /// <summary>
        /// Slave counterpart, using procedureSlot30. The caller's FilterParameter is again filled
        /// in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetFilterParameterByIndexFromSlaveServer(UInt64 filterId, UInt32 parameterIndex, ref Free3DVideoMaker.VDInterop.VDInteropDefs.FilterParameter filterParameter)
        {
            ApplyFilterParameter dd = null;
            UInt32 num = 0;

            EnsureStarted();
            dd = procedureSlot30.GetProc();
            num = dd(filterId, parameterIndex, ref filterParameter);

            if (num != 0)
            {
                throw new VDException(num, 31, Strings.Messages.gm(20544));
            }
        }

        /// <summary>
        /// Private helper whose only output is the status. Its public wrapper,
        /// ActivateFilterInPrimaryServer, runs EnsureStarted first, and a failure here is reported
        /// with code 11.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ActivatePrimaryFilter(UInt64 filterId)
        {
            ActivateProc dd = null;
            UInt32 num = 0;

            dd = primaryActivateProc.GetProc();
            num = dd(filterId);

            if (num != 0)
            {
                throw new VDException(num, 11, Strings.Messages.gm(20646));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ActivateFilterInPrimaryServer(ulong filterId)
        {
            EnsureStarted();
            ActivatePrimaryFilter(filterId);
        }

        /// <summary>
        /// Slave activation through procedureSlot32. As with the primary helper, the started check
        /// is left to the public wrapper below.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ActivateSlaveFilter(UInt64 filterId)
        {
            ActivateProc dd = null;
            UInt32 num = 0;

            dd = procedureSlot32.GetProc();
            num = dd(filterId);

            if (num != 0)
            {
                throw new VDException(num, 11, Strings.Messages.gm(20742));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ActivateFilterInSlaveServer(ulong filterId)
        {
            EnsureStarted();
            ActivateSlaveFilter(filterId);
        }

        /// <summary>
        /// The delegate type here is ChunkSizeQuery. It is called with the filter id alone and
        /// returns only a status, and a failure is reported with code 30.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeactivateFilterInPrimaryServer(ulong filterId)
        {
            ChunkSizeQuery dd = null;
            UInt32 num = 0;

            EnsureStarted();
            dd = primaryDeactivateProc.GetProc();
            num = dd(filterId);

            if (num != 0)
            {
                throw new VDException(num, 30, Strings.Messages.gm(20834));
            }
        }

        /// <summary>
        /// Slave deactivation, calling the procedure held in procedureSlot34.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeactivateFilterInSlaveServer(ulong filterId)
        {
            ChunkSizeQuery dd = null;
            UInt32 num = 0;

            EnsureStarted();
            dd = procedureSlot34.GetProc();
            num = dd(filterId);

            if (num != 0)
            {
                throw new VDException(num, 30, Strings.Messages.gm(20934));
            }
        }

        /// <summary>
        /// The CloseOutputProcedure delegate is called with the filter id and newGroupIndex. The
        /// new position is passed on unchecked, so only a nonzero status from the procedure raises
        /// a VDException with code 28.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MoveFilterPositionInPrimaryServer(ulong filterId, uint newGroupIndex)
        {
            CloseOutputProcedure dd = null;
            UInt32 num = 0;

            EnsureStarted();
            dd = primaryMoveProc.GetProc();
            num = dd(filterId, newGroupIndex);

            if (num != 0)
            {
                throw new VDException(num, 28, Strings.Messages.gm(21030));
            }
        }

        /// <summary>
        /// Slave move, using procedureSlot36 with the same arguments and code 28.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MoveFilterPositionInSlaveServer(ulong filterId, uint newGroupIndex)
        {
            CloseOutputProcedure dd = null;
            UInt32 num = 0;

            EnsureStarted();
            dd = procedureSlot36.GetProc();
            num = dd(filterId, newGroupIndex);

            if (num != 0)
            {
                throw new VDException(num, 28, Strings.Messages.gm(21146));
            }
        }

        /// <summary>
        /// Only a primary-server update exists here, and its procedure is taken from
        /// procedureSlot37 rather than a primary-named holder. Unlike the reads, FilterOptions is
        /// passed without ref, and a failure is reported with code 29.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateFilterInPrimaryServer(ulong filterId, VDInteropDefs.FilterOptions filter)
        {
            FilterOptionCallback dd = null;
            UInt32 num = 0;

            EnsureStarted();
            dd = procedureSlot37.GetProc();
            num = dd(filterId, filter);

            if (num != 0)
            {
                throw new VDException(num, 29, Strings.Messages.gm(21258));
            }
        }
    }
}

/*
 * Wraps a native library that runs a primary and a slave server, exposing state queries,
 * start/stop control and thin calls to native entry points resolved through numbered procedure
 * slots. State flags (isLoaded, isFileOpened, isPlaying) are read under their own locks. Start
 * loads the library, opens both servers, binds them with keys, then loads the compressor and
 * filter lists. Any failure during Start runs the same teardown as Stop before rethrowing as a
 * VDException. Each native call returns a uint error code, and a nonzero code becomes a
 * VDException carrying that code plus a fixed second code (5, 6, 7, 34 or 35) for the failing
 * stage.
 */
using System;

namespace Free3DVideoMaker
{
    public partial class VDWrapper
    {
		// -------------------- //
		// state query
		
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool IsStarted()
        {
			bool isStarted;
			
			// openLock guards isLoaded, which only Start and Stop write.
			lock (openLock)
			{
				isStarted = isLoaded;
			}
			return isStarted;
		}
		
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool IsFirstMediaFileOpened()
		{
			// Returns false before Start without taking loadLock, so the flag is only consulted
			// once the library is loaded.
			if (!IsStarted())
				return false;
			
			bool isFirstMediaFileOpened = false;
			lock (loadLock)
			{
				isFirstMediaFileOpened = isFileOpened;
			}
			return isFirstMediaFileOpened;
		}
		
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool IsSecondMediaFileOpened()
		{
			if (!IsStarted())
				return false;
			
			bool isSecondMediaFileOpened = false;
			// The second file's state is the isPlaying flag, guarded by writeLock rather than
			// loadLock.
			lock (writeLock)
			{
				isSecondMediaFileOpened = isPlaying;
			}
			return isSecondMediaFileOpened;
		}
		
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool IsAnyMediaFilesOpened()
		{
			if (!IsStarted())
				return false;
			
			// Each query takes its lock separately, so the two flags are not read as one atomic
			// snapshot.
			bool isFirstMediaFileOpened = IsFirstMediaFileOpened();
			bool isSecondMediaFileOpened = IsSecondMediaFileOpened();
			
			if (isFirstMediaFileOpened == true)
				return true;
			
			return isSecondMediaFileOpened;
		}
		
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool IsBothMediaFilesOpened()
		{
			if (!IsStarted())
				return false;
			
			bool isFirstMediaFileOpened = IsFirstMediaFileOpened();
			bool isSecondMediaFileOpened = IsSecondMediaFileOpened();
			
			if (isFirstMediaFileOpened == true && isSecondMediaFileOpened == true)
				return true;
			
			return false;
		}
			
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool IsBusy()
		{
			if (!IsStarted())
				return false;
			
			// Both native queries run before the results are combined, so an error code from
			// either throws a VDException with second code 35 even when the other reports busy.
			bool isFirstMediaFileBusy = QueryPrimaryState();
			bool isSecondMediaFileBusy = QuerySlaveState();
			
			if (isFirstMediaFileBusy == true)
				return true;
			
			return isSecondMediaFileBusy;
		}

        // -------------------- //
        // control
		
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Start()
		{
			if (IsStarted())
				return;
			
			// Runs outside the try, so a failure here propagates without the teardown below.
			EnsureFileAccess();
			
			try
			{
				// Steps run in this order, and a throw from any step skips every later step and
				// jumps to the teardown.
				LoadNativeLibrary();
				OpenPrimaryServer();
				OpenSlaveServer();
				BindServers();
				LoadCompressorList();
				LoadPrimaryFilters();
				LoadSlaveFilters();
				EnumerateFilters();
			}
			catch (VDException vdException)
			{
				// Each release or dispose helper swallows its own exceptions, so all four run even
				// if an earlier one fails; isLoaded is never set on this path.
				ReleasePrimaryProc();
				ReleaseSlaveProc();
				DisposePrimaryHandle();
				DisposeSlaveHandle();
				DispatchSteps();

				throw vdException;
			}
			catch (Exception exception)
			{
				ReleasePrimaryProc();
				ReleaseSlaveProc();
				DisposePrimaryHandle();
				DisposeSlaveHandle();
				DispatchSteps();
				
				// Non-VDException failures are wrapped with system code 0 and second code 5, the
				// message prefixed with "Start(): ".
				throw new VDException(0ul, 5ul,
					"Start(): " + exception.Message);
			}
			
			lock (openLock)
			{
				// Set only after every step succeeded, so state queries report false throughout
				// startup.
				isLoaded = true;
			}
		}
		
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Stop()
		{
			if (!IsStarted())
				return;
			
			// Same teardown order as the failure path in Start.
			ReleasePrimaryProc();
			ReleaseSlaveProc();

			DisposePrimaryHandle();
			
			DisposeSlaveHandle();
			DispatchSteps();
			
			lock (openLock)
			{
				isLoaded = false;
			}
		}
		
		// -------------------- //
        // execute native function
		
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OpenPrimaryServer()
		{
			FlagToValueCallback openPrimaryServer = procedureSlot01.GetProc();

			// The primary server is opened with true and the slave with false; any nonzero return
			// is an error.
			uint vd_error_code = openPrimaryServer(true);
			
			if (vd_error_code != 0)
				throw new VDException(vd_error_code, 5ul, "OpenPrimaryServer() failed");
		}
		
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OpenSlaveServer()
		{
			FlagToValueCallback openSlaveServer = procedureSlot02.GetProc();

			uint vd_error_code = openSlaveServer(false);
			
			if (vd_error_code != 0)
				throw new VDException(vd_error_code, 5ul, "OpenSlaveServer() failed");
		}
		
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void DisposePrimaryHandle()
		{
			try
			{
				// Exceptions are swallowed so teardown continues through the remaining steps.
				FrameWriteProc disposePrimaryHandle = procedureSlot03.GetProc();
				disposePrimaryHandle();
			}
			catch (Exception)
			{
			}
		}
		
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void DisposeSlaveHandle()
		{
			try
			{
				FrameWriteProc disposeSlaveHandle = procedureSlot04.GetProc();
				disposeSlaveHandle();
			}
			catch (Exception)
			{
			}
		}
		
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private bool TryReadPrimaryFlag()
		{
			FilterInitProc readPrimaryFlag = procedureSlot05.GetProc();

			bool result = false;
			// result stays false unless the native call writes it; a nonzero code throws with
			// second code 34 before result is used.
			uint vd_error_code = readPrimaryFlag(ref result);
			
			if (vd_error_code != 0)
				throw new VDException(vd_error_code, 34ul, "TryReadPrimaryFlag() failed");
			return result;
		}
		
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private bool TryReadSlaveFlag()
		{
			FilterInitProc readSlaveFlag = procedureSlot06.GetProc();

			bool result = false;
			uint vd_error_code = readSlaveFlag(ref result);
			
			if (vd_error_code != 0)
				throw new VDException(vd_error_code, 34ul, "TryReadSlaveFlag() failed");
			return result;
		}
		
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private bool QueryPrimaryState()
		{
			FilterRunProc isFirstMediaFileBusy = procedureSlot07.GetProc();

			bool result = false;
			// Used by IsBusy; a nonzero code throws with second code 35.
			uint vd_error_code = isFirstMediaFileBusy(ref result);
			
			if (vd_error_code != 0)
				throw new VDException(vd_error_code, 35ul, "VD_IsFirstMediaFileBusy() failed");
			return result;
		}
		
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private bool QuerySlaveState()
		{
			FilterRunProc isSecondMediaFileBusy = procedureSlot08.GetProc();

			bool result = false;
			uint vd_error_code = isSecondMediaFileBusy(ref result);
			
			if (vd_error_code != 0)
				throw new VDException(vd_error_code, 35ul, "VD_IsSecondMediaFileBusy() failed");
			return result;
		}
		
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ReleasePrimaryProc()
		{
			try
			{
				// Exceptions are swallowed so Start and Stop can always call this during teardown.
				CloseProc releasePrimaryProc = procedureSlot15.GetProc();
				releasePrimaryProc();
			}
			catch (Exception)
			{
			}
		}
		
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ReleaseSlaveProc()
		{
			try
			{
				CloseProc releaseSlaveProc = procedureSlot16.GetProc();
				releaseSlaveProc();
			}
			catch (Exception)
			{
			}
		}
		
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void BindServers()
		{
			// Both keys start at zero and are filled by the native create calls; the slave key is
			// then bound before the primary key.
			Free3DVideoMaker.VDInterop.VDInteropDefs.KeyToBindWithPrimaryServer keyToBindWithPrimaryServer = new Free3DVideoMaker.VDInterop.VDInteropDefs.KeyToBindWithPrimaryServer();
			Free3DVideoMaker.VDInterop.VDInteropDefs.KeyToBindWithSlaveServer keyToBindWithSlaveServer = new Free3DVideoMaker.VDInterop.VDInteropDefs.KeyToBindWithSlaveServer();
			
			keyToBindWithPrimaryServer.key = 0;
			keyToBindWithSlaveServer.key = 0;
			
			// Declared outside the try so the generic catch can report the last native code, which
			// is 0 if no call has returned yet.
			uint vd_error_code = 0;
			
			try
			{
				BindPrimaryKeyDelegate createNewKeyToBindWithPrimaryServer = procedureSlot11.GetProc();
				vd_error_code = createNewKeyToBindWithPrimaryServer(ref keyToBindWithPrimaryServer);
				if (vd_error_code != 0)
					throw new VDException(vd_error_code, 6ul, "VD_CreateNewKeyToBindWithPrimaryServer() failed");
				
				ApplyMaskProcedure createNewKeyToBindWithSlaveServer = procedureSlot12.GetProc();
				vd_error_code = createNewKeyToBindWithSlaveServer(ref keyToBindWithSlaveServer);
				if (vd_error_code != 0)
					throw new VDException(vd_error_code, 6ul, "VD_CreateNewKeyToBindWithSlaveServer() failed");
				
				BindSlaveServerKey bindSlaveServerKey = procedureSlot13.GetProc();
				// The filled keys are passed by value once creation has succeeded.
				vd_error_code = bindSlaveServerKey(keyToBindWithSlaveServer);
				if (vd_error_code != 0)
					throw new VDException(vd_error_code, 6ul, "VD_SetSlaveServerMustProcessMarkedA7T6Files_KeyToBindWithSlaveServer_key() failed");
				
				BindPrimaryServerKey bindPrimaryServerKey = procedureSlot14.GetProc();
				vd_error_code = bindPrimaryServerKey(keyToBindWithPrimaryServer);
				if (vd_error_code != 0)
					throw new VDException(vd_error_code, 6ul, "VD_LoadListOfFiltersForProcessingServers_KeyToBindWithPrimaryServer_key() failed");
			}
			catch (VDException vdException)
			{
				// Only the procs are released here; when called from Start, Start's own catch then
				// repeats this release and also disposes the handles.
				ReleasePrimaryProc();
				ReleaseSlaveProc();
				
				throw vdException;
			}
			catch (Exception exception)
			{
				ReleasePrimaryProc();
				ReleaseSlaveProc();
				
				throw new VDException(vd_error_code, 6ul,
					"InitKeyToBind(): " + exception.Message);
			}
		}
		
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void GetPrimaryServerLastError(ref ulong systemError, ref ulong customError)
		{
			// Outputs are zeroed first, so callers get 0 and 0 when the library is not started.
			ulong systemError1 = 0;
			ulong customError1 = 0;
			
			systemError = 0;
			customError = 0;
			
			if (!IsStarted())
				return;
			
			CloseFileProcedure getPrimaryServerLastError = procedureSlot09.GetProc();
			// The native call's return value is ignored; only the two out values are copied back.
			getPrimaryServerLastError(ref systemError1, ref customError1);
			
			systemError = systemError1;
			customError = customError1;
		}
		
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void GetSlaveServerLastError(ref ulong systemError, ref ulong customError)
		{
			ulong systemError1 = 0;
			ulong customError1 = 0;
			
			systemError = 0;
			customError = 0;
			
			if (!IsStarted())
				return;
			
			CloseFileProcedure getSlaveServerLastError = procedureSlot10.GetProc();
			getSlaveServerLastError(ref systemError1, ref customError1);
			
			systemError = systemError1;
			customError = customError1;
		}
		
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public VDError GetPrimaryServerLastError()
		{
			ulong systemError = 0;
			ulong customError = 0;
			
			GetPrimaryServerLastError(ref systemError, ref customError);
			
			// Yields a VDError of zeros when not started.
			return new VDError(systemError, customError);
		}
		
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public VDError GetSlaveServerLastError()
		{
			ulong systemError = 0;
			ulong customError = 0;
			
			GetSlaveServerLastError(ref systemError, ref customError);
			
			return new VDError(systemError, customError);
		}
		
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void LoadPrimaryFilters()
		{
			FilterListProvider loadListOfFiltersInPrimaryServer = procedureSlot17.GetProc();
			// A nonzero code is widened to ulong and thrown with second code 7.
			uint vd_error_code = loadListOfFiltersInPrimaryServer();
			if (vd_error_code != 0)
				throw new VDException((ulong)vd_error_code, 7ul, "LoadPrimaryFilters() failed");
		}
		
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void ReloadListOfFiltersInPrimaryServer()
		{
			// EnsureStarted runs before the native reload, which uses the same slot as the load
			// during Start.
			EnsureStarted();
			LoadPrimaryFilters();
		}
		
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void LoadSlaveFilters()
		{
			FilterListProvider loadListOfFiltersInSlaveServer = procedureSlot18.GetProc();
			uint vd_error_code = loadListOfFiltersInSlaveServer();
			if (vd_error_code != 0)
				throw new VDException((ulong)vd_error_code, 7ul, "VD_LoadListOfFiltersInSlaveServer_key() failed");
		}
		
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void ReloadListOfFiltersInSlaveServer()
		{
			// Mirrors the primary reload, using the slave filter slot.
			EnsureStarted();
			LoadSlaveFilters();
		}
    }
}

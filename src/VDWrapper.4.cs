/*
 * Wraps native interop procedures for updating filters on a secondary server, listing, finding and
 * activating compressors, opening, naming, releasing and converting media files, and mapping error
 * codes to messages. Each method gets its native function from a holder field through GetProc,
 * calls it, and turns a nonzero status into a VDException or a fallback value. Most public entry
 * points call EnsureStarted first. The private helpers do not, and leave that to their callers.
 * After the first media file opens successfully, the success is recorded in isFileOpened under
 * loadLock.
 */
using Free3DVideoMaker.VDInterop;
using static Free3DVideoMaker.VDInterop.VDInteropDefs;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Free3DVideoMaker
{
    public partial class VDWrapper
    {
        /// <summary>
        /// A nonzero native status becomes a VDException, with that status passed as its first
        /// argument.
        /// </summary>
        public void UpdateFilterInSlaveServer(ulong filterId, FilterOptions filter)
        {
            EnsureStarted();
            FilterOptionCallback functionPointer = this.procedureSlot38.GetProc();
            uint returnValue = functionPointer(filterId, filter);
            if (returnValue != 0u)
            {
                throw new VDException(returnValue, 29uL, Strings.Messages.gm(21350));
            }
        }

        /// <summary>
        /// Has no EnsureStarted check of its own; ReloadListOfCompressors performs that check
        /// before calling it.
        /// </summary>
        private void LoadCompressorList()
        {
            FlushBuffers functionPointer = this.procedureSlot39.GetProc();
            uint returnValue = functionPointer();
            if (returnValue != 0u)
            {
                throw new VDException(returnValue, 8uL, Strings.Messages.gm(21438));
            }
        }

        public void ReloadListOfCompressors()
        {
            EnsureStarted();
            this.LoadCompressorList();
        }

        /// <summary>
        /// Reads the count first, then fetches each entry by index from 0 to count minus one. A
        /// failed count call or a count of zero yields an empty list, not an exception.
        /// </summary>
        public IList<MediaCompressorOptions> GetListOfCompressors()
        {
            EnsureStarted();
            CompressorCountProc native = this.compressorCountHolder.GetProc();
            CompressorInfoProc native2 = this.compressorInfoHolder.GetProc();
            IList<MediaCompressorOptions> list = new List<MediaCompressorOptions>();
            uint num = 0u;
            uint num2 = native(ref num);
            if (num2 == 0u && num > 0u)
            {
                for (uint num3 = 0u; num3 < num; num3 += 1u)
                {
                    MediaCompressorOptions item = default(MediaCompressorOptions);
                    // An entry whose fetch fails is skipped silently, so the list can be shorter
                    // than the count and positions can shift: with a count of 3 and index 1
                    // failing, the result holds the entries from indices 0 and 2 at positions 0
                    // and 1.
                    num2 = native2(num3, ref item);
                    if (num2 == 0u)
                    {
                        list.Add(item);
                    }
                }
            }
            return list;
        }

        public MediaCompressorOptions GetCompressorById(ulong id)
        {
            EnsureStarted();
            CompressMediaDelegate native = this.compressorByIdHolder.GetProc();
            // Starts as a default struct, so the caller gets whatever the native call writes into
            // it.
            MediaCompressorOptions result = default(MediaCompressorOptions);
            native(id, ref result);
            return result;
        }

        /// <summary>
        /// Looks for the first entry whose name or desc equals the argument, ignoring case. A null
        /// or empty argument returns a default struct without querying the native side, and so does
        /// finding no match.
        /// </summary>
        public MediaCompressorOptions GetCompressorByName(string name)
        {
            EnsureStarted();
            CompressorCountProc vdinterop_Get_Compressor_Count = this.compressorCountHolder.GetProc();
            CompressorInfoProc vdinterop_Get_Compressor = this.compressorInfoHolder.GetProc();
            MediaCompressorOptions mediaCompressorOptions = default(MediaCompressorOptions);
            if (string.IsNullOrEmpty(name))
            {
                return mediaCompressorOptions;
            }
            uint num = 0u;
            uint num2 = vdinterop_Get_Compressor_Count(ref num);
            if (num2 == 0u && num > 0u)
            {
                for (uint num3 = 0u; num3 < num; num3++)
                {
                    MediaCompressorOptions mediaCompressorOptions2 = default(MediaCompressorOptions);
                    num2 = vdinterop_Get_Compressor(num3, ref mediaCompressorOptions2);
                    // Entries that fail to load or have an empty name are passed over, even if
                    // their desc would match.
                    if (num2 != 0u || string.IsNullOrEmpty(mediaCompressorOptions2.name))
                    {
                        continue;
                    }
                    if (string.Compare(mediaCompressorOptions2.name, name, true) == 0 || string.Compare(mediaCompressorOptions2.desc, name, true) == 0)
                    {
                        mediaCompressorOptions = mediaCompressorOptions2;
                        // The first match wins, so when two entries share a name only the earlier
                        // index is returned.
                        break;
                    }
                }
            }
            return mediaCompressorOptions;
        }

        /// <summary>
        /// Returns 0 when the native query fails, so a result of 0 cannot be told apart from a
        /// failed query.
        /// </summary>
        public ulong GetActiveCompressor()
        {
            EnsureStarted();
            ActiveCompressorProc functionPointer = this.activeCompressorHolder.GetProc();
            ulong result = 0uL;
            uint num2 = functionPointer(ref result);
            if (num2 == 0u)
            {
                return result;
            }
            return 0uL;
        }

        public void ActivateCompressor(ulong compressorId)
        {
            EnsureStarted();
            ActivateCompressorProc native = this.activateCompressorHolder.GetProc();
            native(compressorId);
        }

        /// <summary>
        /// A failed native query reads as not ready instead of throwing.
        /// </summary>
        private bool IsSlaveServerReady()
        {
            BoolQueryProc native = this.procedureSlot45.GetProc();
            bool result = false;
            uint num2 = native(ref result);
            if (num2 == 0u)
            {
                return result;
            }
            return false;
        }

        private bool IsServerRunning()
        {
            BoolQueryProc native = this.procedureSlot46.GetProc();
            bool result = false;
            uint num = native(ref result);
            // True only when the call succeeds and the reported flag is also true.
            return num == 0u && result;
        }

        /// <summary>
        /// A managed exception thrown by the call is wrapped together with its text. A nonzero
        /// status triggers a query of the primary server's last error, and that error's system and
        /// custom codes go into the thrown exception.
        /// </summary>
        private void TryOpenFile(string fileName)
        {
            ExportProcedure functionPointer = this.openFileHolder.GetProc();
            uint num = 0u;
            try
            {
                num = functionPointer(fileName);
            }
            catch (Exception ex)
            {
                throw new VDException(0uL, 18uL, string.Concat(OpenMediaFileFailed, Strings.Messages.gm(21502), ex.ToString()));
            }
            if (num != 0u)
            {
                VDError lastError = GetPrimaryServerLastError();
                throw new VDException(lastError.SytemError, lastError.CustomError, CannotLoadFileUnsupported);
            }
        }

        /// <summary>
        /// Follows the same steps as TryOpenFile but calls through openFileRetryHolder and uses a
        /// different message.
        /// </summary>
        private void OpenMediaFileInternal(string fileName)
        {
            ExportProcedure functionPointer = this.openFileRetryHolder.GetProc();
            uint num = 0u;
            try
            {
                num = functionPointer(fileName);
            }
            catch (Exception ex)
            {
                throw new VDException(0uL, 18uL, string.Concat(OpenMediaFileFailed, Strings.Messages.gm(21508), ex.ToString()));
            }
            if (num != 0u)
            {
                VDError lastError = GetPrimaryServerLastError();
                throw new VDException(lastError.SytemError, lastError.CustomError, CannotLoadFileUnsupported);
            }
        }

        /// <summary>
        /// Swallows any exception so the release never throws to its caller.
        /// </summary>
        private void ReleaseFirstMediaFile()
        {
            CloseEngine closeEngine = this.procedureSlot49.GetProc();
            try
            {
                closeEngine();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same swallow-everything release, through the server-side slot.
        /// </summary>
        private void ReleaseFirstMediaFileOnServer()
        {
            CloseEngine closeEngine = this.procedureSlot50.GetProc();
            try
            {
                closeEngine();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns an empty string if the engine is not started or no first file is open, instead
        /// of throwing.
        /// </summary>
        public string GetFirstMediaFileName()
        {
            if (!this.IsStarted())
            {
                return "";
            }
            if (!this.IsFirstMediaFileOpened())
            {
                return "";
            }
            ColorProc function = this.firstFileNameHolder.GetProc();
            ushort[] value2 = new ushort[512];
            // Goes in as the buffer capacity of 512 UTF-16 units and comes back as the number of
            // units written. If the native side sets it to 10, only the first 10 units are copied.
            uint value = 512u;
            function(value2, ref value);
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < value; i++)
            {
                // Each unit is cast directly to char, so surrogate pairs pass through unchanged.
                stringBuilder.Append((char)value2[i]);
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Mirrors GetFirstMediaFileName, but checks IsSecondMediaFileOpened and reads through
        /// procedureSlot52.
        /// </summary>
        public string GetSecondMediaFileName()
        {
            if (!this.IsStarted())
            {
                return "";
            }
            if (!this.IsSecondMediaFileOpened())
            {
                return "";
            }
            ColorProc function = this.procedureSlot52.GetProc();
            ushort[] value2 = new ushort[512];
            uint value = 512u;
            function(value2, ref value);
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < value; i++)
            {
                stringBuilder.Append((char)value2[i]);
            }
            return stringBuilder.ToString();
        }

        private void ConvertMediaFiles(string fileName, FileConversionCallbackOptions callbackOptions)
        {
            // A null or empty name is rejected with ArgumentException before the native call.
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException(Strings.Messages.gm(21514));
            }
            uint num = 0u;
            AlphaProc function = this.convertFilesHolder.GetProc();
            try
            {
                num = function(fileName, callbackOptions);
            }
            catch (Exception value)
            {
                // A managed exception from the call is wrapped together with its text. A nonzero
                // status is reported separately below, with that status as the first argument.
                throw new VDException(20uL, 20uL, string.Concat(Strings.Messages.gm(21560), value.ToString()));
            }
            if (num != 0u)
            {
                throw new VDException(num, 20uL, Strings.Messages.gm(21624));
            }
        }

        /// <summary>
        /// Swallows any exception so shutdown never throws to its caller.
        /// </summary>
        private void ShutdownSlaveServer()
        {
            ErrorCodeQuery errorCodeQuery = this.procedureSlot54.GetProc();
            try
            {
                errorCodeQuery();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only five codes have messages. Any other code yields an empty string, not null.
        /// </summary>
        public static string GetVerboseError(ulong dubError)
        {
            switch (dubError)
            {
                case 71uL:
                    return Strings.Messages.gm(21684);
                case 72uL:
                    return Strings.Messages.gm(21762);
                case 73uL:
                    return Strings.Messages.gm(21834);
                case 100uL:
                    return Strings.Messages.gm(21910);
                case 101uL:
                    return Strings.Messages.gm(21952);
                default:
                    return "";
            }
        }

        /// <summary>
        /// Checks run in a fixed order: engine started, name non-empty, file exists on disk, no
        /// first file already open. Only after all four pass is the native open attempted.
        /// </summary>
        public void OpenFirstMediaFile(string fileName)
        {
            EnsureStarted();
            if (string.IsNullOrEmpty(fileName))
            {
                throw new VDException(0uL, 16uL, string.Format(InvalidFileNameFormat, fileName));
            }
            if (!File.Exists(fileName))
            {
                throw new VDException(0uL, 17uL, string.Format(UnsupportedFileFormat, fileName));
            }
            if (this.IsFirstMediaFileOpened())
            {
                throw new VDException(0uL, 19uL, MissingFileMessage);
            }
            ExportProcedure function = this.openFileHolder.GetProc();
            // Unlike TryOpenFile, this puts the returned status straight into the exception
            // instead of querying GetPrimaryServerLastError.
            uint value = function(fileName);
            if (value != 0u)
            {
                throw new VDException(value, 18uL, CannotLoadFileUnsupported);
            }
            // The flag is set only after a successful native open, and under loadLock, so a failed
            // open leaves it unchanged.
            lock (loadLock)
            {
                isFileOpened = true;
            }
        }
    }
}

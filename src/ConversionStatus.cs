/*
 * Groups the state reported for one file conversion: a status value from the interop definitions,
 * a status type, separate system and custom error codes, a signed extra parameter and a completion
 * flag. Each property is a plain get/set over its backing field with no checks, so readers see
 * exactly what the last writer stored.
 */
using System.Drawing.Design;
using System.Windows.Forms;
using System.Resources;

using DVDVideoSoft.Utils;
using DVDVideoSoft.DialogForms;
using DVDVideoSoft.Controls;
using DVDVideoSoft.AppFx;

using Free3DVideoMaker.Defs;
using Free3DVideoMaker.VDInterop;

namespace Free3DVideoMaker
{
    public class ConversionStatus
    {
        private VDInteropDefs.StatusOfFileConversion currentStatus;
        private ulong statusType;
        private ulong systemErrorCode;
        private ulong customErrorCode;
        /// <summary>
        /// Param is signed, unlike the three unsigned code fields.
        /// </summary>
        private long param;
        private bool complete;
        /// <summary>
        /// Starts from a freshly constructed status value, zero codes and parameter, and Complete
        /// false, so a new instance reads as unfinished.
        /// </summary>
        public ConversionStatus()
        {
            CurrentStatus = new VDInteropDefs.StatusOfFileConversion();
            StatusType = 0;
            SystemErrorCode = 0;
            CustomErrorCode = 0;
            Param = 0;
            Complete = false;
        }
        public VDInteropDefs.StatusOfFileConversion CurrentStatus
        {
            get { return currentStatus; }
            set { currentStatus = value; }
        }
        public ulong StatusType
        {
            get { return statusType; }
            set { statusType = value; }
        }
        public ulong SystemErrorCode
        {
            get { return systemErrorCode; }
            set { systemErrorCode = value; }
        }
        public ulong CustomErrorCode
        {
            get { return customErrorCode; }
            set { customErrorCode = value; }
        }
        public long Param
        {
            get { return param; }
            set { param = value; }
        }
        public bool Complete
        {
            get { return complete; }
            set { complete = value; }
        }
    };
}

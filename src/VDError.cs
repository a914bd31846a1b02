/*
 * Holds a pair of unsigned error codes, system and custom, and counts as success only while both
 * are zero; a nonzero value in either makes it an error.
 */
using System;

namespace Free3DVideoMaker
{
    public class VDError
    {
        /// <summary>
        /// Both codes start at zero, so a new instance reports success until a setter assigns a
        /// nonzero code.
        /// </summary>
        public VDError() { systemError = customError = 0; }

        public VDError(ulong systemErrorCode, ulong customErrorCode)
        {
            systemError = systemErrorCode;
            customError = customErrorCode;
        }

        public bool IsSuccess() { return systemError == 0 && customError == 0; }
        public bool IsError() { return systemError != 0 || customError != 0; }
        public ulong SytemError { get { return systemError; } set { systemError = value; } }
        public ulong CustomError { get { return customError; } set { customError = value; } }

        private UInt64 systemError;
        private UInt64 customError;
    }
}

using System;

namespace Free3DVideoMaker
{
    /// <summary>
    /// An engine failure: the native (system) code and the wrapper's own (custom) code.
    /// </summary>
    public class VDException : Exception
    {
        public VDException(ulong systemError, ulong customError, string message) : base(message)
        {
            SystemError = systemError;
            CustomError = customError;
        }

        public ulong SystemError { get; private set; }
        public ulong CustomError { get; private set; }
    }
}

using System;
using System.Runtime.InteropServices;
using Free3DVideoMaker.Win32Interop;

namespace Free3DVideoMaker
{
    /// <summary>
    /// Holds one engine procedure, bound from a loaded module by the name of its delegate type.
    /// </summary>
    internal class NativeProcedureHolder<T> where T : class
    {
        private T proc;

        public void Init(IntPtr module)
        {
            proc = (T)(object)Marshal.GetDelegateForFunctionPointer(Win32SysUtils.GetProcAddress(module, typeof(T).Name), typeof(T));
        }

        public void Clear()
        {
            proc = null;
        }

        public T GetProc()
        {
            return proc;
        }
    }
}

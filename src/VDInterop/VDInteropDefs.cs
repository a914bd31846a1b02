/*
 * Declares the enums, marshalled structs and callback delegate types that cross into the native
 * engine, plus one conversion from a stored number to an anaglyph method. Field order and field
 * widths form the binary contract, so reordering or resizing any field changes what the engine
 * reads.
 */
using System;
using System.Runtime.InteropServices;

namespace Free3DVideoMaker.VDInterop
{
    /// <summary>
    /// Types shared with the native engine; every struct has the same field order and layout on
    /// the C side, and strings are fixed-size UTF-16 buffers.
    /// </summary>
    public class VDInteropDefs
    {
        /// <summary>
        /// These numbers are part of the contract and are also the stored setting form, which is
        /// read back through IntToAnaglyphMethod.
        /// </summary>
        public enum Video3DAnaglyphMethod
        {
            /// <summary>
            /// Zero is never chosen as a method: the combo lists only the four real methods, and
            /// the number conversion never yields it.
            /// </summary>
            VIDEO_3D_ANAGLYPH_METHOD_UNKNOWN = 0,
            TrueDark = 1,
            Gray = 2,
            ColorRedCyan = 3,
            Optimized = 4
        }

        public enum FilterType
        {
            FILTER_TYPE_UNKNOWN = 0,
            FILTER_TYPE_3DVIDEO_FROM_TWO_SOURCES = 1
        }

        /// <summary>
        /// Each ByValTStr string is an inline buffer of SizeConst UTF-16 characters, so the struct
        /// has a fixed size: an 8-byte id, then 64 characters, then 256 characters.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct MediaCompressorOptions
        {
            public UInt64 id;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string name;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string desc;
        }

        /// <summary>
        /// Holds no strings, so every field is blittable and the struct needs no CharSet.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct MediaFileOptions
        {
            public Int64 firstVideoFramePos;
            public Int64 lastVideoFramePos;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct CodecOptions
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string name;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string desc;
        }

        /// <summary>
        /// CodecOptions is embedded inline, not by pointer, so its two fixed buffers sit directly
        /// after frameRate.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct VideoStreamOptions
        {
            public Int32 width;
            public Int32 height;
            public Int64 bitRate;
            public Double frameRate;
            public CodecOptions codec;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct AudioStreamOptions
        {
            public Int64 bitRate;
            public Int32 sampleRate;
            public Int32 channels;
            public CodecOptions codec;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct FilterOptions
        {
            public UInt64 id;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string name;
            /// <summary>
            /// The enum is marshalled as its underlying Int32.
            /// </summary>
            public FilterType filterType;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct FilterParameter
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string name;
        }

        /// <summary>
        /// A lone UInt64 wrapped in a struct and passed by ref, so the engine receives a pointer to
        /// 8 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct KeyToBindWithPrimaryServer
        {
            public UInt64 key;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct KeyToBindWithSlaveServer
        {
            public UInt64 key;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct StatusOfFileConversion
        {
            public Double progress;
        }

        public delegate void StatusOfFileConversion_EventHandler(StatusOfFileConversion status, ulong systemErrorCode, ulong customErrorCode, long param);

        public delegate void FileConversionComplete_EventHandler(ulong status, ulong systemErrorCode, ulong customErrorCode, long param);

        /// <summary>
        /// Delegate fields are marshalled as native function pointers, so the delegates must stay
        /// referenced from managed code while the engine may still call them, or the garbage
        /// collector can free them.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct FileConversionCallbackOptions
        {
            public StatusOfFileConversion_EventHandler statusOfFileConversionEventHandler;
            public FileConversionComplete_EventHandler fileConversionCompleteEventHandler;
        }

        /// <summary>
        /// Any number that is not a known method falls back to TrueDark, so a damaged setting
        /// still loads.
        /// </summary>
        public static Video3DAnaglyphMethod IntToAnaglyphMethod(int val)
        {
            // For example, 3 returns ColorRedCyan, while 0 (the unknown value) and 9 both return
            // TrueDark.
            if (val == (int)Video3DAnaglyphMethod.TrueDark
                || val == (int)Video3DAnaglyphMethod.Gray
                || val == (int)Video3DAnaglyphMethod.ColorRedCyan
                || val == (int)Video3DAnaglyphMethod.Optimized)
            {
                return (Video3DAnaglyphMethod)val;
            }

            return Video3DAnaglyphMethod.TrueDark;
        }
    }
}

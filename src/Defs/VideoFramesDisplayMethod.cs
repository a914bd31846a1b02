/*
 * Pairs a display mode for video frames with the text shown for it, and converts raw integers and
 * enum values into a mode and its label. ToString returns the stored name, so an instance appears
 * as its label wherever it is turned into text.
 */
using System;

namespace Free3DVideoMaker.Defs
{
    public class VideoFramesDisplayMethod
    {
        public VideoFramesDisplayMethodType Type
        {
            get
            {
                return fType;
            }
            set
            {
                fType = value;
            }
        }

        public string Name
        {
            get
            {
                return fName;
            }
            set
            {
                fName = value;
            }
        }

        /// <summary>
        /// Defaults to DisplayAll with the same label that VideoFramesDisplayTypeToString gives
        /// that value.
        /// </summary>
        public VideoFramesDisplayMethod()
        {
            fType = VideoFramesDisplayMethodType.DisplayAll;
            fName = "Display all";
        }

        /// <summary>
        /// Type and name are stored as given, with no check that the name matches the type.
        /// </summary>
        public VideoFramesDisplayMethod(VideoFramesDisplayMethodType type, string name)
        {
            fType = type;
            fName = name;
        }

        /// <summary>
        /// Accepts an integer only if it equals one of the seven listed modes; any other number
        /// falls back to DisplayAll instead of producing an undefined enum value.
        /// </summary>
        public static VideoFramesDisplayMethodType IntToVideoFramesDisplayType(int val)
        {
            if (val == (int)VideoFramesDisplayMethodType.DisplayAll
                || val == (int)VideoFramesDisplayMethodType.DisplayFirstInput
                || val == (int)VideoFramesDisplayMethodType.DisplaySecondInput
                || val == (int)VideoFramesDisplayMethodType.DisplayOutput
                || val == (int)VideoFramesDisplayMethodType.DisplayFirstInputAndSecondInput
                || val == (int)VideoFramesDisplayMethodType.DisplayFirstInputAndOutput
                || val == (int)VideoFramesDisplayMethodType.DisplaySecondInputAndOutput)
            {
                return (VideoFramesDisplayMethodType)val;
            }

            return VideoFramesDisplayMethodType.DisplayAll;
        }

        /// <summary>
        /// Maps each of the seven modes to its label; a value outside the switch reaches the final
        /// return.
        /// </summary>
        public static string VideoFramesDisplayTypeToString(VideoFramesDisplayMethodType val)
        {
            switch (val)
            {
                case VideoFramesDisplayMethodType.DisplayAll:
                    return "Display all";
                case VideoFramesDisplayMethodType.DisplayFirstInput:
                    return "Display first";
                case VideoFramesDisplayMethodType.DisplaySecondInput:
                    return "Display second";
                case VideoFramesDisplayMethodType.DisplayOutput:
                    return "Display output";
                case VideoFramesDisplayMethodType.DisplayFirstInputAndSecondInput:
                    return "Display first and second";
                case VideoFramesDisplayMethodType.DisplayFirstInputAndOutput:
                    return "Display first and output";
                case VideoFramesDisplayMethodType.DisplaySecondInputAndOutput:
                    return "Display second and output";

            }
            return "";
        }

        public override string ToString()
        {
            return fName;
        }

        private VideoFramesDisplayMethodType fType;
        private string fName;
    }

}

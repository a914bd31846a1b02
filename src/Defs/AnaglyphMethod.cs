/*
 * Pairs an anaglyph method id from the interop enumeration with a display name. ToString returns
 * the name, so anything that formats the object shows that name rather than the type.
 */
using System.Drawing.Design;
using System.Windows.Forms;
using System.Resources;

namespace Free3DVideoMaker.Defs
{
	public class AnaglyphMethod
	{
		private Free3DVideoMaker.VDInterop.VDInteropDefs.Video3DAnaglyphMethod methodId;
		private string methodName;
		/// <summary>
		/// The parameterless form uses the UNKNOWN id and an empty name.
		/// </summary>
		public AnaglyphMethod()
		{
			methodId = Free3DVideoMaker.VDInterop.VDInteropDefs.Video3DAnaglyphMethod.VIDEO_3D_ANAGLYPH_METHOD_UNKNOWN;
			methodName = "";
		}
		public AnaglyphMethod(Free3DVideoMaker.VDInterop.VDInteropDefs.Video3DAnaglyphMethod id, string name)
		{
			methodId = id;
			methodName = name;
		}
		public Free3DVideoMaker.VDInterop.VDInteropDefs.Video3DAnaglyphMethod Id
		{
			get
			{
				return methodId;
			}
			set
			{
				methodId = value;
			}
		}
		public string Name
		{
			get
			{
				return methodName;
			}
			set
			{
				methodName = value;
			}
		}
		public override string ToString()
		{
			// Returns the name as stored, including null if null was passed in.
			return methodName;
		}
	}
}

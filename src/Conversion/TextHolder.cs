/*
 * Holds one mutable string, starting empty, which callers read with GetText and replace with
 * SetText.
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

namespace Conversion
{
	internal class TextHolder
	{
		private object text;

		public TextHolder()
		{
			text = "";
		}

		public string GetText()
		{
			// The cast holds because only strings are ever stored in the private field; a null
			// passed to SetText comes back as null.
			return (string)text;
		}

		public void SetText(string e)
		{
			text = e;
		}
	}
}

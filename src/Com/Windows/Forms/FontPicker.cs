/*
 * A PickerBase specialised for fonts, which starts at the system default font and exposes the base
 * value cast to Font.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Net.Sockets;
using SquawkBox;

namespace Com.Windows.Forms
{
    using System.Windows.Forms;
	
	public class FontPicker : PickerBase
	{
		public FontPicker()
			: base(typeof (System.Drawing.Font))
		{
			this.Value = SystemFonts.DefaultFont;
		}
		
		public new Font Value
		{
			get { return (Font)base.Value; }
			set { base.Value = value; }
		}
	}
}

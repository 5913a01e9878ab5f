/*
 * Holds one alert's display text and colour, along with a sound file path and a play count, all
 * freely settable and defaulting to empty, black and zero.
 */
using System.Drawing;

namespace SquawkBox
{
	public class AlertListBoxTextDef
	{
		private ushort iSoundPlayTimes;
		private string iText = string.Empty;	
		private Color iColour = Color.Black;
		private string iSoundFile = string.Empty;

		public AlertListBoxTextDef()
		{
			iText = string.Empty;
			iColour = Color.Black;
			iSoundFile = string.Empty;
			iSoundPlayTimes = 0;
		}
		public string Text 
		{ 
			get { return iText; }
			set { iText = value; } 
		}
		public Color Colour 
		{ 
			get { return iColour; }
			set { iColour = value; } 
		}
		public string SoundFile
		{
			get { return iSoundFile; }
			set { iSoundFile = value; }
		}
		/// <summary>
		/// Unsigned, so the count can never be set below zero.
		/// </summary>
		public ushort SoundPlayTimes
		{
			get { return iSoundPlayTimes; }
			set { iSoundPlayTimes = value; }
		}
	}
}

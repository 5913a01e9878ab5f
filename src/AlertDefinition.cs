/*
 * Holds the settings for one alert over a range of squawk codes: which window effects to apply,
 * the text colour, and which sound to play and how many times. SoundPlayed and FlashState hold the
 * alert's own progress rather than settings. Every member is a plain get/set property with no
 * range or null checks, so From may exceed To and SoundFile may be set to null.
 */
using System;
using System.Drawing;

namespace SquawkBox
{
	public class AlertDefinition
	{
		private int iFromSquawkCode;
		/// <summary>
		/// Defaults to the top of the range, so a new alert covers every code from 0 up to
		/// SquawkForm.KMaxSquawkCode.
		/// </summary>
		private int iToSquawkCode = SquawkForm.KMaxSquawkCode;

		private bool iRestoreMinimizedWindow;
		private bool iFlashWindow;
		private bool iChangeColour;
		private bool iSoundPlayed;

		private Color iTextColour = Color.Black;
		private string iSoundFile = string.Empty;
		private ushort iTimesToPlaySound = 1;
		private FlashingState iFlashingState;

		private FilterType iType;

      /// <summary>
      /// Repeats the field initializers. iSoundPlayed and iType are not set here and keep their
      /// type defaults: false, and the enum's zero value.
      /// </summary>
      public AlertDefinition()
      {
			iFromSquawkCode			= 0;
			iToSquawkCode				= SquawkForm.KMaxSquawkCode;

			iRestoreMinimizedWindow	= false;
			iFlashWindow				= false;
			iChangeColour				= false;
			
			iTextColour					= System.Drawing.Color.Black;
			iSoundFile					= string.Empty;
			iTimesToPlaySound			= 1;

			iFlashingState				= FlashingState.Ready;
      }

		public int From
		{
			get { return iFromSquawkCode; }
			set { iFromSquawkCode = value; }
		}

		public int To
		{
			get { return iToSquawkCode; }
			set { iToSquawkCode = value; }
		}

		public bool RestoreMinimizedWindow
		{
			get { return iRestoreMinimizedWindow; }
			set { iRestoreMinimizedWindow = value; }
		}

		public bool FlashWindow
		{
			get { return iFlashWindow; }
			set { iFlashWindow = value; }
		}

		public bool ChangeColour
		{
			get { return iChangeColour; }
			set { iChangeColour = value; }
		}

		public System.Drawing.Color TextColour
		{
			get { return iTextColour; }
			set { iTextColour = value; }
		}

		public string SoundFile
		{
			get { return iSoundFile; }
			set { iSoundFile = value; }
		}

		public ushort TimesToPlaySound
		{
			get { return iTimesToPlaySound; }
			set { iTimesToPlaySound = value; }
		}

		public bool SoundPlayed
		{
			get { return iSoundPlayed; }
			set { iSoundPlayed = value; }
		}

		public FlashingState FlashState
		{
			get { return iFlashingState; }
			set { iFlashingState = value; }
		}

		public FilterType Type
		{
			get { return iType; }
			set { iType = value; }
		}

		/// <summary>
		/// The constructor starts each alert in Ready. Nothing in this class moves it to another
		/// state.
		/// </summary>
		public enum FlashingState
		{ 
			Ready,
			Flashing,
			FlashComplete
		}
	}
}

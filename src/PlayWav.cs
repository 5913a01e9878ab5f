using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.IO;
using System.Windows.Forms;

namespace SquawkBox
{
    /// <summary>
    /// Multi Thread safe way of playing a WAV file through the PlaySound call.
    /// </summary>
    public class PlayWav 
    {
        string iNameOfFileToPlay = string.Empty;
        int iNumOfTimesToPlay;
        /// <summary>
        /// Constructor that sets the parameters for playing a wav file
        /// </summary>
        public PlayWav(string nameOfFileToPlay, int numOfTimesToPlay)
        {
            iNameOfFileToPlay = nameOfFileToPlay;
            iNumOfTimesToPlay = numOfTimesToPlay;
        }

        /// <summary>
        /// Play the file giving a pause between plays otherwise the second plays are never heard
        /// </summary>
        public void PlaySoundFile()
        {
            // Plays the file the requested number of times; a count of zero or less plays nothing.
            WSounds sounds = new WSounds();
            Boolean playedOk;

            /*give a small delay between the plays otherwise the second plays get skipped*/
            for (ushort index = 0; index < this.iNumOfTimesToPlay; index++)
            {
                // With SND_NOSTOP, PlaySound fails while another sound is playing, so this retries
                // every 500 ms until the file starts; it never gives up if the file cannot be
                // played.
                while ((playedOk = sounds.Play(this.iNameOfFileToPlay, sounds.SND_FILENAME | sounds.SND_ASYNC | sounds.SND_NOSTOP)) == false)
                {
                   Thread.Sleep(500);
                }
                // A pause after each start, without which the next repeat is skipped.
                Thread.Sleep(250);
            }
        }

        /// <summary>
        /// Thin wrapper over the WinMM PlaySound call with the flag values it needs.
        /// </summary>
        class WSounds 
        {
            [DllImport("WinMM.dll")] 
            public static extern Boolean PlaySound(string fname,int Mod, int flag);
 
            public Boolean Play(string fname, int SoundFlags) {
                return PlaySound(fname, 0, SoundFlags);
            }
            public void StopPlay() {
                // A null name with SND_PURGE stops any sound this process is playing.
                PlaySound(null, 0, SND_PURGE);/*Stops the playing of any sound*/
            }
            /// <summary>
            /// Flag values follow the Windows PlaySound constants and are combined with bitwise OR.
            /// </summary>
            public int 
            SND_ASYNC = 0x0001, /*play asynchronously*/
            SND_NOSTOP = 0x0010, /*don't stop any currently playing sound*/ 
            SND_FILENAME = 0x00020000, /*name is a file name */
            SND_PURGE = 0x0040; /* purge non-static events for task*/
        }

        #region DEBUGIT
        [System.Diagnostics.Conditional("DEBUG")]
        void DebugIt(string debugString)
        {
            string debugFile = Path.GetDirectoryName(Application.ExecutablePath) + "\\Debugit.txt";

            StreamWriter outputFile = new StreamWriter(debugFile, true);
            outputFile.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + debugString);
            outputFile.Close();

        }
        #endregion DEBUGIT
     }   
}

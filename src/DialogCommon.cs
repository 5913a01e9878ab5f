using System.Windows.Forms;

namespace SquawkBox
{
    /// <summary>
    /// Base of the Google Earth dialogs: reads and writes single bits of their display options.
    /// </summary>
    public class DialogCommon : Form
    {
        /// Whether bit is set in options
        protected bool GetBit(GoogleEarthKMLDialog.DisplayOptions options, GoogleEarthKMLDialog.DisplayOptions bit)
        {
            return (options & bit) == bit;
        }

        /// Sets or clears bit in options
        protected void SetClearBit(ref GoogleEarthKMLDialog.DisplayOptions options, bool set, GoogleEarthKMLDialog.DisplayOptions bit)
        {
            if (set)
            {
                options |= bit;
            }
            else
            {
                options &= ~bit;
            }
        }
    }
}

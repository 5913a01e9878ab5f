using System.Windows.Forms;

namespace SquawkBox
{
    /// <summary>
    /// A dialog which lets the user save the flights' paths that are followed to a Google Earth KML file.
    /// This dialog inherits the GoogleEarthKMLDialog class.
    /// </summary>
    public class SaveFlightPathsDialog : GoogleEarthKMLDialog
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The base dialog is set up by InitializeComponent first, so the title and the animation
        /// flag set here are not overwritten by designer defaults.
        /// </summary>
        public SaveFlightPathsDialog()
        {
            // Required for Windows Form Designer support
            InitializeComponent();

            // Set some default values
            this.Text = "Flights to save to Google Earth KML file";
            // Paths are saved as static tracks, not animated ones.
            SetForAnimatedFlightPaths = false;
        }

        protected override void Dispose(bool disposing)
        {
            // components is only non-null once InitializeComponent has run; disposing is false
            // when called from a finaliser, so managed objects are left alone then.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}

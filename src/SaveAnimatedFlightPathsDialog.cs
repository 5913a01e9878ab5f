/*
 * Configures the inherited KML flight selection dialog for animated output: its constructor sets
 * the window title and turns on the inherited SetForAnimatedFlightPaths setting.
 */
using System.Windows.Forms;

namespace SquawkBox
{
    public  class SaveAnimatedFlightPathsDialog : GoogleEarthKMLDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #region Constructor

        public SaveAnimatedFlightPathsDialog()
        {
            // Creates the components container that Dispose later releases before the base dialog
            // is disposed.
            InitializeComponent();
            Text = "Flights to save to animated Google Earth KML file";
            SetForAnimatedFlightPaths = true;
        }

        #endregion

    }
}

/*
 * Dialog that, when it loads, reads the program's name and version and four pieces of state from
 * its parent SquawkForm, and offers one button per debug action. Clicking a button records that
 * action and closes the box, so the caller reads DebugOperation only after the box has closed.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace SquawkBox
{
    /// <summary>
    /// The About box: shows the program's name, version and state, and lets the user pick one
    /// of the debug actions that SquawkForm carries out once the box is closed.
    /// </summary>
    public class AboutBox : System.Windows.Forms.Form
    {
        /// What SquawkForm should do after the box closes
        public enum DebugAction { None, ResetAllDefaults, LogMessages, DumpDatabase, SystemDiagnostics, DebugGoogleMaps };

        /// <summary>
        /// Must be set before the box is shown, because OnFormLoad reads four of its members.
        /// </summary>
        public SquawkForm iParentForm;
        /// <summary>
        /// Stays None if the box is closed in any other way than an action button, for example from
        /// the title bar.
        /// </summary>
        private DebugAction iDebugOperation = DebugAction.None;
        private Label iInfoLabel;
        private FlowLayoutPanel iButtonPanel;

        public AboutBox()
        {
            InitializeComponent();
        }

        /// The action the user picked
        public DebugAction DebugOperation
        {
            get
            {
                return iDebugOperation;
            }
        }

        void OnFormLoad(object sender, EventArgs e)
        {
            AssemblyName name = Assembly.GetExecutingAssembly().GetName();
            iInfoLabel.Text = name.Name + " version " + name.Version + "\r\n\r\n" +
                              "Host aircraft database: " + iParentForm.AssumedProgram + 
                              (iParentForm.AircraftRegInfoAvailable ? " (open)" : " (not available)") + "\r\n" +
                              "Logging messages: " + (iParentForm.DebugMessagesEnabled ? "on" : "off") + "\r\n" +
                              "Looking for the host: " + (iParentForm.ConnectionTimerEnabled() ? "yes" : "no");
        }

        void AddActionButton(String text, DebugAction action)
        {
            Button button = new Button();
            button.AutoSize = true;
            button.Text = text;
            // Each handler captures its own action value; recording it before Close means
            // DebugOperation already holds the choice once the box is gone.
            button.Click += delegate { iDebugOperation = action; Close(); };
            iButtonPanel.Controls.Add(button);
        }

        /// <summary>
        /// The buttons are added in this order, and the top-down flow panel stacks them from top to
        /// bottom in that order.
        /// </summary>
        private void InitializeComponent()
        {
            this.iInfoLabel = new System.Windows.Forms.Label();
            this.iButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // iInfoLabel
            // 
            this.iInfoLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.iInfoLabel.Name = "iInfoLabel";
            this.iInfoLabel.Padding = new System.Windows.Forms.Padding(8);
            this.iInfoLabel.Size = new System.Drawing.Size(400, 96);
            // 
            // iButtonPanel
            // 
            this.iButtonPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.iButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.iButtonPanel.Name = "iButtonPanel";
            AddActionButton("Log messages on/off", DebugAction.LogMessages);
            AddActionButton("Dump database", DebugAction.DumpDatabase);
            AddActionButton("System diagnostics", DebugAction.SystemDiagnostics);
            AddActionButton("Debug Google Maps on/off", DebugAction.DebugGoogleMaps);
            AddActionButton("Reset all defaults", DebugAction.ResetAllDefaults);
            AddActionButton("Close", DebugAction.None);
            // 
            // AboutBox
            // 
            this.ClientSize = new System.Drawing.Size(400, 290);
            this.Controls.Add(this.iButtonPanel);
            this.Controls.Add(this.iInfoLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutBox";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About SquawkBox";
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.ResumeLayout(false);
        }
    }
}

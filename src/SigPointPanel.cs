/*
 * A user control that lets the user pick countries for significant points through a dialog and
 * shows the pick on a label. The button handler passes the stored string to the dialog and, only
 * on OK, sends the result back through CountriesChosen. That setter keeps the field and the label
 * text in step.
 */
using System;
using System.Windows.Forms;
using System.Data.SQLite;

namespace SquawkBox
{
    public class SigPointPanel : UserControl
    {
        System.ComponentModel.IContainer components;
        GroupBox iSigPointsGroupBox;
        Label iChosenCountriesLabel;
        Button iChooseNavAidCountriesButton;
        string iCountriesChosen = String.Empty;

        public SigPointPanel() {
            InitializeComponent();
        }

        public String CountriesChosen {
            get { return iCountriesChosen; }
            // An empty value is stored as String.Empty and shown as "Chosen: <None>". Any other
            // value is appended, so "X" shows as "Chosen: X".
            set {
                String tempLabel = "Chosen: ";
                if (value.Length > 0) {
                    iCountriesChosen = value;
                    tempLabel += iCountriesChosen;
                } else {
                    iCountriesChosen = String.Empty;
                    tempLabel += "<None>";
                }
                iChosenCountriesLabel.Text = tempLabel;
            }
        }

        void OnChooseCountriesButtonClicked(Object sender, EventArgs e) {
            ChooseNavAidsDialog cnd = new ChooseNavAidsDialog("_SigPoints.dat");
            cnd.NavAidsChosen = iCountriesChosen;
            if (cnd.ShowDialog() == DialogResult.OK) {
                CountriesChosen = cnd.NavAidsChosen;
            }
            cnd.Dispose();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        void InitializeComponent() {
            this.iSigPointsGroupBox = new System.Windows.Forms.GroupBox();
            this.iChosenCountriesLabel = new System.Windows.Forms.Label();
            this.iChooseNavAidCountriesButton = new System.Windows.Forms.Button();
            this.iSigPointsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // iSigPointsGroupBox
            // 
            this.iSigPointsGroupBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.iSigPointsGroupBox.Controls.Add(this.iChosenCountriesLabel);
            this.iSigPointsGroupBox.Controls.Add(this.iChooseNavAidCountriesButton);
            this.iSigPointsGroupBox.Location = new System.Drawing.Point(3, 0);
            this.iSigPointsGroupBox.Name = "iSigPointsGroupBox";
            this.iSigPointsGroupBox.Size = new System.Drawing.Size(215, 55);
            this.iSigPointsGroupBox.TabIndex = 3;
            this.iSigPointsGroupBox.TabStop = false;
            this.iSigPointsGroupBox.Text = "Significant Points";
            // 
            // iChosenCountriesLabel
            // 
            this.iChosenCountriesLabel.AutoEllipsis = true;
            this.iChosenCountriesLabel.Location = new System.Drawing.Point(5, 37);
            this.iChosenCountriesLabel.Name = "iChosenCountriesLabel";
            this.iChosenCountriesLabel.Size = new System.Drawing.Size(206, 14);
            this.iChosenCountriesLabel.TabIndex = 19;
            this.iChosenCountriesLabel.Text = "Chosen: <None>";
            this.iChosenCountriesLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // iChooseNavAidCountriesButton
            // 
            this.iChooseNavAidCountriesButton.Location = new System.Drawing.Point(51, 14);
            this.iChooseNavAidCountriesButton.Name = "iChooseNavAidCountriesButton";
            this.iChooseNavAidCountriesButton.Size = new System.Drawing.Size(117, 21);
            this.iChooseNavAidCountriesButton.TabIndex = 18;
            this.iChooseNavAidCountriesButton.Text = "Choose countries";
            this.iChooseNavAidCountriesButton.UseVisualStyleBackColor = true;
            this.iChooseNavAidCountriesButton.Click += new System.EventHandler(this.OnChooseCountriesButtonClicked);
            // 
            // SigPointPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.iSigPointsGroupBox);
            this.Name = "SigPointPanel";
            this.Size = new System.Drawing.Size(215, 55);
            this.iSigPointsGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

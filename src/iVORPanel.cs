/*
 * A user control for choosing countries for VORs/NDBs and how they are labelled. CountriesChosen
 * stores the countries string and updates the label. It also enables both naming check boxes only
 * while that string is non-empty. The button handler sends the dialog's result back through it on
 * OK. The boolean properties read and write the check boxes directly, and NoVORNamingSelected
 * combines their state with the chosen countries.
 */
using System;
using System.Windows.Forms;
using System.Data.SQLite;

namespace SquawkBox
{
    public class iVORPanel : UserControl {
        System.ComponentModel.IContainer components;
        GroupBox iVORGroupBox;
        CheckBox iShowVORAbbreviationsCheckBox;
        CheckBox iShowVorNamesCheckBox;
        Button iChooseNavAidCountriesButton;
        Label iChosenCountriesLabel;
        string iCountriesChosen = String.Empty;

        public iVORPanel() {
            InitializeComponent();

            // Defaults to abbreviations on and names off. The boxes stay disabled, as
            // InitializeComponent sets them, until a non-empty CountriesChosen is set.
            iShowVorNamesCheckBox.Checked = false;
            iShowVORAbbreviationsCheckBox.Checked = true;
        }

        public String CountriesChosen
        {
            get { return iCountriesChosen; }
            set
            {
                String tempLabel = "Chosen: ";
                if (value.Length > 0) {
                    iCountriesChosen = value;
                    tempLabel += iCountriesChosen;
                    // Enabling follows the same emptiness test as the stored string. Clearing the
                    // countries greys out the boxes but leaves their checked state as it was.
                    iShowVorNamesCheckBox.Enabled = iShowVORAbbreviationsCheckBox.Enabled = true;
                } else {
                    iCountriesChosen = String.Empty;
                    tempLabel += "<None>";
                    iShowVorNamesCheckBox.Enabled = iShowVORAbbreviationsCheckBox.Enabled = false;
                }
                iChosenCountriesLabel.Text = tempLabel;
            }
        }

        public bool UseVORFullName
        {
            get { return iShowVorNamesCheckBox.Checked; }
            set { iShowVorNamesCheckBox.Checked = value; }
        }

        public bool UseVORAbbreviation
        {
            get { return iShowVORAbbreviationsCheckBox.Checked; }
            set { iShowVORAbbreviationsCheckBox.Checked = value; }
        }

        /// <summary>
        /// True only when countries are chosen and both naming boxes are unchecked. With no
        /// countries it is false, whatever the boxes hold.
        /// </summary>
        public Boolean NoVORNamingSelected {
            get {
                if (iCountriesChosen.Length > 0 &&
                    iShowVorNamesCheckBox.Checked == false &&
                    iShowVORAbbreviationsCheckBox.Checked == false) {
                    return true;
                }
                return false;
            }
        }

        void OnVORComboSelectedIndexChanged(Object sender, EventArgs e) {
            Boolean on = (iCountriesChosen.Length > 0);
            iShowVorNamesCheckBox.Enabled = on;
            iShowVORAbbreviationsCheckBox.Enabled = on; 
        }

        void OnSelectNavAidButtonClicked(Object sender, EventArgs e) {
            ChooseNavAidsDialog cnd = new ChooseNavAidsDialog("_NavAids.dat");
            // The dialog starts from the current selection. Cancel leaves the field, label and
            // boxes unchanged.
            cnd.NavAidsChosen = iCountriesChosen;
            if (cnd.ShowDialog() == DialogResult.OK) {
                CountriesChosen = cnd.NavAidsChosen;
            }
            cnd.Dispose();
        }

        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        void InitializeComponent() {
            this.iVORGroupBox = new System.Windows.Forms.GroupBox();
            this.iChosenCountriesLabel = new System.Windows.Forms.Label();
            this.iChooseNavAidCountriesButton = new System.Windows.Forms.Button();
            this.iShowVORAbbreviationsCheckBox = new System.Windows.Forms.CheckBox();
            this.iShowVorNamesCheckBox = new System.Windows.Forms.CheckBox();
            this.iVORGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // iVORGroupBox
            // 
            this.iVORGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.iVORGroupBox.Controls.Add(this.iChosenCountriesLabel);
            this.iVORGroupBox.Controls.Add(this.iChooseNavAidCountriesButton);
            this.iVORGroupBox.Controls.Add(this.iShowVORAbbreviationsCheckBox);
            this.iVORGroupBox.Controls.Add(this.iShowVorNamesCheckBox);
            this.iVORGroupBox.Location = new System.Drawing.Point(0, 0);
            this.iVORGroupBox.Name = "iVORGroupBox";
            this.iVORGroupBox.Size = new System.Drawing.Size(390, 55);
            this.iVORGroupBox.TabIndex = 2;
            this.iVORGroupBox.TabStop = false;
            this.iVORGroupBox.Text = "VORs/NDBs";
            // 
            // iChosenCountriesLabel
            // 
            this.iChosenCountriesLabel.AutoEllipsis = true;
            this.iChosenCountriesLabel.Location = new System.Drawing.Point(3, 37);
            this.iChosenCountriesLabel.Name = "iChosenCountriesLabel";
            this.iChosenCountriesLabel.Size = new System.Drawing.Size(383, 14);
            this.iChosenCountriesLabel.TabIndex = 17;
            this.iChosenCountriesLabel.Text = "Chosen: <None>";
            this.iChosenCountriesLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // iChooseNavAidCountriesButton
            // 
            this.iChooseNavAidCountriesButton.Location = new System.Drawing.Point(8, 13);
            this.iChooseNavAidCountriesButton.Name = "iChooseNavAidCountriesButton";
            this.iChooseNavAidCountriesButton.Size = new System.Drawing.Size(142, 21);
            this.iChooseNavAidCountriesButton.TabIndex = 0;
            this.iChooseNavAidCountriesButton.Text = "Choose countries";
            this.iChooseNavAidCountriesButton.UseVisualStyleBackColor = true;
            this.iChooseNavAidCountriesButton.Click += new System.EventHandler(this.OnSelectNavAidButtonClicked);
            // 
            // iShowVORAbbreviationsCheckBox
            // 
            this.iShowVORAbbreviationsCheckBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.iShowVORAbbreviationsCheckBox.AutoSize = true;
            this.iShowVORAbbreviationsCheckBox.Enabled = false;
            this.iShowVORAbbreviationsCheckBox.Location = new System.Drawing.Point(261, 15);
            this.iShowVORAbbreviationsCheckBox.Name = "iShowVORAbbreviationsCheckBox";
            this.iShowVORAbbreviationsCheckBox.Size = new System.Drawing.Size(117, 17);
            this.iShowVORAbbreviationsCheckBox.TabIndex = 2;
            this.iShowVORAbbreviationsCheckBox.Text = "Show a&bbrevations";
            this.iShowVORAbbreviationsCheckBox.UseVisualStyleBackColor = true;
            // 
            // iShowVorNamesCheckBox
            // 
            this.iShowVorNamesCheckBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.iShowVorNamesCheckBox.AutoSize = true;
            this.iShowVorNamesCheckBox.Enabled = false;
            this.iShowVorNamesCheckBox.Location = new System.Drawing.Point(164, 15);
            this.iShowVorNamesCheckBox.Name = "iShowVorNamesCheckBox";
            this.iShowVorNamesCheckBox.Size = new System.Drawing.Size(87, 17);
            this.iShowVorNamesCheckBox.TabIndex = 1;
            this.iShowVorNamesCheckBox.Text = "Show &names";
            this.iShowVorNamesCheckBox.UseVisualStyleBackColor = true;
            // 
            // iVORPanel
            // 
            this.Controls.Add(this.iVORGroupBox);
            this.Name = "iVORPanel";
            this.Size = new System.Drawing.Size(390, 55);
            this.iVORGroupBox.ResumeLayout(false);
            this.iVORGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

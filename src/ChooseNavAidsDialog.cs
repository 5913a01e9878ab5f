using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace SquawkBox
{
    public class ChooseNavAidsDialog : Form
    {
        private string iNavAidsChosen = string.Empty;
        private System.ComponentModel.IContainer components = null;
        private Button iOKButton;
        private Button iCancelButton;
        private ListBox iNavAidListBox;
        private Label label1;

        /// <summary>
        /// Lists files matching "*" + filenameStem in the NavAids folder, relative to the current
        /// working directory. A missing folder makes GetFiles throw.
        /// </summary>
        public ChooseNavAidsDialog(string filenameStem)
        {
            InitializeComponent();

            int num = 0;
            // Now go through and list that navAidFilename entries in the file list box.
            DirectoryInfo d = new DirectoryInfo(GoogleEarthKML.KNavAidsDirectory);

            foreach (FileInfo fi in d.GetFiles("*" + filenameStem))
            {
                // The entry name is the part before the stem, e.g. "France.nav" with stem ".nav"
                // gives "France".
                string fullName = fi.Name;
                
                // Search for filenameStem
                int stemIndex = fullName.IndexOf(filenameStem);
                // A file whose name starts with the stem has no entry name, so is skipped:
                if (stemIndex > 0)
                {
                    // The first bit of the file name contains the name of the navAidFilename entry:
                    String country = fullName.Remove(stemIndex);

                    iNavAidListBox.Items.Add(country);

                    // If this entry is in the NavAidsChosen list, select it:
                    if(iNavAidsChosen.IndexOf(country) >= 0)
                        iNavAidListBox.SelectedIndices.Add(num);

                    // num counts only the entries added, so it stays equal to the list box index
                    // of the next item.
                    num++;
                }
            }
        }
        
        // A comma separated list of the navAids that are chosen
        public string NavAidsChosen
        {
            get { return iNavAidsChosen; }
            set
            {
                iNavAidsChosen = value;
                // Now update the list box with those stored now
                iNavAidListBox.SelectedIndices.Clear();
                // An empty list leaves every entry unselected.
                if (iNavAidsChosen.Length == 0)
                    return;

                for (int i = 0; i < iNavAidListBox.Items.Count; i++)
                {
                    // A match is an entry name that is one of the chosen string's comma separated names.
                    if (Array.IndexOf(iNavAidsChosen.Split(','), iNavAidListBox.Items[i].ToString()) >= 0)
                    {
                        iNavAidListBox.SelectedIndices.Add(i);
                    }
                }
            }
        }

        /// <summary>
        /// Only OK rebuilds the list; Cancel keeps the value set before the dialog opened.
        /// </summary>
        private void OnOKButtonClicked(object sender, EventArgs e)
        {
            // Now store all of the list box selections in a comma separated string for quick reference later
            iNavAidsChosen = string.Empty;
            for (int i = 0; i < iNavAidListBox.SelectedItems.Count; i++)
            {
                // The selections are joined with commas, e.g. "France" and "Spain" give
                // "France,Spain,", then the trailing comma is trimmed. No selection gives an empty
                // string.
                iNavAidsChosen += iNavAidListBox.SelectedItems[i].ToString() + ",";
            }
            // delete any excess last comma
            iNavAidsChosen = iNavAidsChosen.TrimEnd(new char[] { ',' });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.iOKButton = new System.Windows.Forms.Button();
            this.iCancelButton = new System.Windows.Forms.Button();
            this.iNavAidListBox = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // iOKButton
            // 
            this.iOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.iOKButton.Location = new System.Drawing.Point(11, 233);
            this.iOKButton.Name = "iOKButton";
            this.iOKButton.Size = new System.Drawing.Size(75, 23);
            this.iOKButton.TabIndex = 1;
            this.iOKButton.Text = "OK";
            this.iOKButton.UseVisualStyleBackColor = true;
            this.iOKButton.Click += new System.EventHandler(this.OnOKButtonClicked);
            // 
            // iCancelButton
            // 
            this.iCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.iCancelButton.Location = new System.Drawing.Point(106, 233);
            this.iCancelButton.Name = "iCancelButton";
            this.iCancelButton.Size = new System.Drawing.Size(75, 23);
            this.iCancelButton.TabIndex = 2;
            this.iCancelButton.Text = "Cancel";
            this.iCancelButton.UseVisualStyleBackColor = true;
            // 
            // iNavAidListBox
            // 
            this.iNavAidListBox.FormattingEnabled = true;
            this.iNavAidListBox.Location = new System.Drawing.Point(12, 38);
            this.iNavAidListBox.Name = "iNavAidListBox";
            this.iNavAidListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.iNavAidListBox.Size = new System.Drawing.Size(169, 186);
            this.iNavAidListBox.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(28, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(135, 28);
            this.label1.TabIndex = 4;
            this.label1.Text = "Click on the entries to add Nav Aids for that country";
            // 
            // ChooseNavAidsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(194, 266);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.iNavAidListBox);
            this.Controls.Add(this.iCancelButton);
            this.Controls.Add(this.iOKButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChooseNavAidsDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Nav Aid Selection";
            this.ResumeLayout(false);

        }
        #endregion
    }
}

/*
 * Control that holds one boxed value of a given type and shows it as that type's converter string,
 * with a colour swatch when the value is a Color. A click opens a ColorDialog when the type is
 * Color and a FontDialog for any other type. The chosen value goes back through Value, which
 * refreshes the text and repaints.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Com.Windows.Forms
{
    /// <summary>
    /// Shows a Color or Font value as its text (a colour also as a swatch); a click opens the
    /// standard chooser for the value's type and takes the chosen value.
    /// </summary>
    public class PickerBase : Control
    {
        /// <summary>
        /// Chooses both the converter used for the text and the chooser that OnClick opens; any
        /// type other than Color gets the font chooser.
        /// </summary>
        private readonly Type iValueType;
        private object iValue;

        public PickerBase(Type valueType)
        {
            iValueType = valueType;
        }

        /// The boxed Color or Font
        public object Value
        {
            get { return iValue; }
            set
            {
                iValue = value;
                // Text is recomputed on every assignment, so the displayed string always follows
                // the stored value.
                Text = TypeDescriptor.GetConverter(iValueType).ConvertToString(value);
                Invalidate();
            }
        }

        /// When set the value can't be changed by clicking
        public bool ReadOnly { get; set; }

        /// Designer context, unused
        public object Context { get; set; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // ReadOnly or a disabled control leaves the click doing nothing beyond the base
            // handling.
            if (ReadOnly || !Enabled)
            {
                return;
            }
            if (iValueType == typeof(Color))
            {
                using (ColorDialog dlg = new ColorDialog())
                {
                    // Value must already hold a Color here, because its value seeds the dialog.
                    dlg.Color = (Color)iValue;
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        Value = dlg.Color;
                    }
                }
            }
            else
            {
                using (FontDialog dlg = new FontDialog())
                {
                    dlg.Font = (Font)iValue;
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        Value = dlg.Font;
                    }
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int textLeft = 2;
            if (iValue is Color)
            {
                // The swatch is a square inset 2 pixels with sides of Height - 5. For a
                // 20-pixel-high control it is 15 by 15 at (2, 2), and the text then starts at 22.
                Rectangle swatch = new Rectangle(2, 2, Height - 5, Height - 5);
                using (SolidBrush brush = new SolidBrush((Color)iValue))
                {
                    e.Graphics.FillRectangle(brush, swatch);
                }
                e.Graphics.DrawRectangle(Pens.Black, swatch);
                textLeft = Height + 2;
            }
            // A disabled control draws its text in the system grey.
            Color textColour = Enabled ? ForeColor : SystemColors.GrayText;
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(textLeft, 0, Width - textLeft, Height),
                                  textColour, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            // The sunken border is drawn last, so it sits over the edges of the swatch and text.
            ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.Sunken);
        }
    }
}

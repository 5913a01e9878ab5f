/*
 * Specializes the picker base for Color, starting at white and exposing Value as a Color by
 * casting the base's value.
 */
using System.Drawing;

namespace Com.Windows.Forms
{
    public class ColorPicker : PickerBase
    {
        public ColorPicker() : base(typeof(Color))
        {
            Value = Color.White;
        }

        public new Color Value
        {
            get { return (Color)base.Value; }
            set { base.Value = value; }
        }
    }
}

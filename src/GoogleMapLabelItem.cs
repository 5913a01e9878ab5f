using System;

namespace SquawkBox
{
    public class GoogleMapLabelItem
    {
        public enum LabelItem : byte
        {
            ModeS = 0,
            Heading,
            FlightLevel,
            Speed,
            Type,
            Registration,
            Route,
            VerticalVelocity,
            FlightNumber,
            NewLine
        }

        /// <summary>
        /// Indices 0 to 8 are used by the loops below, so NewLine alone is never counted or listed.
        /// </summary>
        private const int KNumOfLabelTypes = 9;

        public static int NumberOfLabelTypes()
        {
            return KNumOfLabelTypes;
        }

        /// <summary>
        /// Returns the longest label text itself, not its length; on a tie the earlier item wins.
        /// Of items 0 to 8 this is "Vert. Velocity" (14 characters).
        /// </summary>
        public static string LongestString()
        {
            string longestStr = string.Empty;
            for (int i = 0; i < KNumOfLabelTypes; i++)
            {
                if (GoogleMapLabelItem.Item(i).Length > longestStr.Length)
                {
                    longestStr = GoogleMapLabelItem.Item(i);
                }
            }
            return longestStr;

        }

        public static string Item(int index)
        {
            // The cast to byte wraps: -1 becomes 255 and gives an empty string, and 256 becomes 0
            // and gives "ModeS".
            switch ((LabelItem)(byte)index)
            {
                case LabelItem.ModeS: return "ModeS";
                case LabelItem.Heading: return "Heading";
                case LabelItem.FlightLevel: return "Flight level";
                case LabelItem.Speed: return "Speed";
                case LabelItem.Type: return "Type";
                case LabelItem.Registration: return "Registration";
                case LabelItem.Route: return "Route";
                case LabelItem.VerticalVelocity: return "Vert. Velocity";
                case LabelItem.FlightNumber: return "Flight number";
                default: return string.Empty;
            }
        }
    }
}

/*
 * Holds one text description, which is empty rather than null until set, plus a public constant of
 * 9999.
 */
namespace SquawkBox
{
    public class SquawkCodeDef
    {
        public const int maxSquawkCodes = 9999;
        private string description = string.Empty;

        public SquawkCodeDef()
        {
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }
    }
}

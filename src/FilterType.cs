/*
 * Declares an int-backed enum with two values, Squawk and Hex, starting at zero.
 */
namespace SquawkBox
{
    public enum FilterType : int
    {
        Squawk,
        Hex
    }
}

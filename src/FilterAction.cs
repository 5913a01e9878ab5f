/*
 * Declares an int-backed enum with two values, Show and Hide, starting at zero.
 */
namespace SquawkBox
{
    public enum FilterAction : int
    {
        Show,
        Hide
    }
}

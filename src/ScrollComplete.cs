/*
 * Declares a delegate type for methods that take no arguments and return nothing.
 */
namespace SquawkBox
{
    public delegate void ScrollComplete();
}

/*
 * Holds two values of one type; both stay settable after construction.
 */
namespace zenmeVel.CommonUtils.Utilities
{
    public class Pair<T>
    {
        public Pair(T first, T second)
        {
            First = first;
            Second = second;
        }

        public T First { get; set; }
        public T Second { get; set; }
    }
}

/*
 * A key and a value that can both be set; the empty constructor leaves them at their defaults.
 */
namespace Default.Utils
{
    public class ValuePair<TKey, TValue>
    {
        public TKey Key;
        public TValue Value;

        public ValuePair()
        {
        }

        public ValuePair(TKey key, TValue value)
        {
            Key = key;
            Value = value;
        }
    }
}

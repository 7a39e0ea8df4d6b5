namespace Default.Utils
{
    /// <summary>
    /// A stored int. It is a class so a value kept in a dictionary can be set in place.
    /// </summary>
    public class SInt
    {
        public int Value { get; set; }

        public SInt(int value)
        {
            Value = value;
        }
    }
}

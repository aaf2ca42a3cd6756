/*
 * Holds two byte values and two strings, all set together by the constructor and left writable
 * afterwards through public properties.
 */
namespace obbevan
{
    public class CBoxCatType
    {
        public CBoxCatType(byte ie, string category, string subcategory, byte type)
        {
            IE = ie;
            Category = category;
            SubCategory = subcategory;
            Type = type;
        }

        public byte IE { get; set; }

        public string Category { get; set; }

        public string SubCategory { get; set; }

        public byte Type { get; set; }
    }
}

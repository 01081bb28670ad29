/*
 * Holds a symbology id, subtype and data string, set together by the constructor and changeable
 * afterwards.
 */
namespace VelreDex
{
    public class DefaultBarcodeValue
    {
        public DefaultBarcodeValue(int symbology, int subType, string data)
        {
            Symbology = symbology;
            SubType = subType;
            Value = data;
        }
        public int Symbology { get; set; }
        public int SubType { get; set; }
        public string Value { get; set; }
    }
}

/*
 * Holds one public string field, _id, that other types can use as an identifier.
 */
namespace DALMEVIA.PCSuit
{
    public class IDAttribute
    {
        public string _id;
    }
}

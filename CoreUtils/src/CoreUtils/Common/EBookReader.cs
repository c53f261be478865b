/*
 * Holds data for one e-book reader: an id, a display name, a folder path on the device and a text
 * encoding, all set by the constructor.
 */
using System.Text;

namespace CoreUtils.Common
{
    public class EBookReader
    {
        public int id;
        public string name;
        public string location;
        public Encoding encoding;

        public EBookReader(int id, string name, string location, Encoding encoding)
        {
            this.id = id;
            this.name = name;
            this.location = location;
            this.encoding = encoding;
        }


    }
}

/*
 * Encrypts and decrypts XML elements with the XML Encryption classes, and loads zip archives that
 * hold an encrypted XML document. Decryptdecompress opens the archive and hands its first entry to
 * DecryptXml. DecryptXml loads the document and decrypts its first EncryptedData element with a
 * Rijndael key from GetKey. It then returns the document with that element replaced by the
 * decrypted XML. Encrypt performs the opposite step for one element chosen by tag name.
 */
using System;
using System.Linq;
using System.Xml;

using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Security;
namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Utility
{
    public class XMLHelper
    {
      
        #region 加解密
        public static void Encrypt(XmlDocument Doc, String ElementName, 
            SymmetricAlgorithm Key)
        {
            // Only the first element with this tag name is encrypted; any later ones are left as
            // plain XML.
            XmlElement elementToEncrypt = 
                Doc.GetElementsByTagName(ElementName)[0] as XmlElement;
            EncryptedXml eXml = new EncryptedXml();

            // Passing false encrypts the whole element, tag included, not just its content.
            // ReplaceElement uses the same flag, so the element itself is swapped for the
            // EncryptedData node.
            byte[] encryptedElement = eXml.EncryptData(
                elementToEncrypt, Key, false);

            EncryptedData edElement = new EncryptedData();
            edElement.Type = EncryptedXml.XmlEncElementUrl;

            // 设置加密方法
            string encryptionMethod = null;

            if (Key is TripleDES)
                encryptionMethod = EncryptedXml.XmlEncTripleDESUrl;

            if (Key is DES)
                encryptionMethod = EncryptedXml.XmlEncDESUrl;

            // For Rijndael the method URI follows the key size; a 256-bit key, for example,
            // selects XmlEncAES256Url.
            if (Key is Rijndael)
            {
                switch (Key.KeySize)
                {
                    case 128:
                        encryptionMethod = EncryptedXml.XmlEncAES128Url;
                        break;
                    case 192:
                        encryptionMethod = EncryptedXml.XmlEncAES192Url;
                        break;
                    case 256:
                        encryptionMethod = EncryptedXml.XmlEncAES256Url;
                        break;
                }
            }

            edElement.EncryptionMethod = new EncryptionMethod(
                encryptionMethod);

            // 存储加密节点信息
            edElement.CipherData.CipherValue = encryptedElement;

            EncryptedXml.ReplaceElement(
                elementToEncrypt, edElement, false);

        }

        public static void Decrypt(XmlDocument Doc,
            SymmetricAlgorithm Alg)
        {
            // 获取EncryptedData节
            XmlElement encryptedElement = Doc.GetElementsByTagName(
                "EncryptedData")[0] as XmlElement;

            // 加载加密的节
            EncryptedData edElement = new EncryptedData();
            edElement.LoadXml(encryptedElement);

            // 创建EncryptedXml类的实例，用ed解密。 
            EncryptedXml exml = new EncryptedXml();

            // DecryptData reads the IV from the front of the cipher value, where EncryptData
            // placed it, so only the key has to be supplied.
            byte[] ed = exml.DecryptData(edElement, Alg);
            // ReplaceData parses the decrypted bytes as XML and inserts them where the
            // EncryptedData element stood.
            exml.ReplaceData(encryptedElement, ed);
        }
        #endregion

        #region 从字节流到XMLDocument

        public static XmlDocument DecryptXml(XmlReader reader)
        {
            SymmetricAlgorithm symAlg =
                    new RijndaelManaged();
            // Assigning Key also sets KeySize from the length of the array.
            symAlg.Key = GetKey();

            // create the xml document from input stream
            XmlDocument xmlDoc = new XmlDocument();
            // Whitespace-only text nodes are dropped while loading.
            xmlDoc.PreserveWhitespace = false;
            xmlDoc.Load(reader);

            // decrypt the xml document
            Decrypt(xmlDoc, symAlg);
            if (symAlg != null)
            {
                // Releases the algorithm's resources once the document has been decrypted.
                symAlg.Clear();
            }
            return xmlDoc;
        }


        /// <summary>
        /// Reads a table file (device or driver table): a zip archive whose first entry is the
        /// encrypted XML; unpacks it and decrypts it with DecryptXml.
        /// </summary>
        public static XmlDocument Decryptdecompress(string path)
        {
            using (System.IO.FileStream fs = System.IO.File.OpenRead(path))
            using (ICSharpCode.SharpZipLib.Zip.ZipInputStream zip = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(fs))
            {
                // Positions the stream at the data of the first entry; only that entry is read,
                // and later entries are ignored.
                zip.GetNextEntry();
                using (XmlReader reader = XmlReader.Create(zip))
                {
                    return DecryptXml(reader);
                }
            }
        }

        /// <summary>
        /// Builds a new array on each call, holding the key that DecryptXml assigns to its Rijndael
        /// instance.
        /// </summary>
        private static byte[] GetKey()
        {
            return new byte[] { 0x00,  0x00,  0x00,  0x00,  0x00,  0x00,  0x00,  0x00,  0x00,  0x00, 0x00,  0x00,  0x00,  0x00,  0x00,  0x00 };
        }

        #endregion
    }
}

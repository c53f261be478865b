/*
 * Computes SHA-256 digests of files, streams and byte ranges, and turns a digest into hex text.
 * GetFileHashAsHexString chains GetFileHash into ByteArrayToHexString.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace CoreUtils.Common
{
    internal class FileHashHelper
    {
        internal static String GetFileHashAsHexString(String filePath)
        {
            return ByteArrayToHexString(GetFileHash(filePath));
        }

        /// <summary>
        /// BitConverter gives "AB-01-..."; removing the dashes leaves uppercase hex, 64 characters
        /// for a 32-byte SHA-256 digest. A null digest gives null.
        /// </summary>
        internal static String ByteArrayToHexString(byte[] data)
        {
            if (data == null)
            {
                return null;
            }

            return BitConverter.ToString(data).Replace("-", "");
        }

        internal static byte[] GetFileHash(String filePath)
        {
            FileInfo fi = new FileInfo(filePath);
            // Reading Length throws for a missing file; this happens outside the try, so that
            // exception reaches the caller. An empty file gets the hash of an empty array.
            if (fi.Length == 0)
            {
                return ComputeHashData(new byte[] { });
            }

            try
            {
                using (FileStream fs = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    return GetStreamHash(fs);
                }
            }
            catch (Exception ex)
            {
                // An open or read failure is only logged; the caller gets null.
                LogEx.TRACE("[SDMode]", ex.Message + ex.StackTrace);
            }
            return null;
        }

        internal static byte[] GetStreamHash(Stream stream)
        {
            SHA256 sham = new SHA256Managed();
            byte[] hash = sham.ComputeHash(stream);
            return hash;
        }

        internal static byte[] ComputeHashData(byte[] data)
        {
            return ComputeHashData(data, 0, data.Length);
        }

        internal static byte[] ComputeHashData(byte[] data, int offset, int length)
        {
            SHA256 hash = new SHA256Managed();

            return hash.ComputeHash(data, offset, length);
        }
    }
}

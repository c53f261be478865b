/*
 * Computes SHA-256 digests of byte ranges, streams and files, and renders them as uppercase hex
 * without separators or as Base64. It also compares digests, throwing on a mismatch, and fills
 * buffers with cryptographic random bytes. The hex and verify helpers go through GetStreamHash or
 * ComputeHashData and then ByteArrayToHexString, so a string check compares two hex forms. Each
 * call creates its own SHA256 instance, so no hashing state is shared between calls.
 */
using System.IO;
using System.Security.Cryptography;
using System;

namespace CoreUtils.Common {
    public static class CryptoUtil {
        /// <summary>
        /// A zero count returns an empty array, and a negative count makes the array allocation
        /// throw before any bytes are generated.
        /// </summary>
        public static byte[] CryptGenRandom(int nBytes) {
            byte[] rand = new byte[nBytes];

            RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();

            rng.GetBytes(rand);

            return rand;
        }

        public static string GetStreamHashAsHexString(Stream stream) {
            return ByteArrayToHexString(GetStreamHash(stream));
        }
        /// <summary>
        /// Hashes from the stream's current position to its end and leaves it there, so a second
        /// call on the same unrewound stream gets the digest of zero bytes.
        /// </summary>
        public static byte[] GetStreamHash(Stream stream) {
            SHA256 sha256 = new SHA256Managed();
            byte[] stream_hash = sha256.ComputeHash(stream);

            return stream_hash;
        }

        public static string GetFileHashAsHexString(string filePath) {
            return ByteArrayToHexString(GetFileHash(filePath));
        }

        public static byte[] GetFileHash(string filePath) {
            FileInfo fileInfo = new FileInfo(filePath);

            // An empty file is hashed from an empty array without being opened, which gives the
            // same digest as hashing an empty stream.
            if (fileInfo.Length == 0)
                return ComputeHashData(new byte[0]);

            // FileShare.Read lets other readers open the file during hashing but refuses writers.
            using (FileStream fileStream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                return GetStreamHash(fileStream);
        }


        public static void VerifyFileHash(string hexStringHash, Stream stream) {
            VerifyHash(hexStringHash, GetStreamHashAsHexString(stream));
        }

        public static void VerifyFileHash(string hexStringHash, string filePath) {
            VerifyHash(hexStringHash, GetFileHashAsHexString(filePath));
        }


        /// <summary>
        /// Case is ignored, so an expected hash written as "ab12" matches the uppercase "AB12"
        /// produced by ByteArrayToHexString.
        /// </summary>
        public static void VerifyHash(string hashA, string hashB) {
            if (String.Compare(hashA, hashB, StringComparison.OrdinalIgnoreCase) != 0)
                throw new InvalidStringHashException(hashA, hashB);
        }

        /// <summary>
        /// Unequal lengths raise ArgumentException rather than an InvalidHashException; otherwise
        /// the first differing byte is reported, for example Index 3 when bytes 0 to 2 agree.
        /// </summary>
        public static void VerifyHash(byte[] hashA, byte[] hashB) {
            if (hashA.Length != hashB.Length)
                throw new ArgumentException("Hashes are of different length.");

            for (int i = 0; i < hashA.Length; i++) {
                if (hashA[i] != hashB[i])
                    throw new InvalidBinaryHashException(hashA, hashB, i);
            }
        }

        public static byte[] ComputeHashData(byte[] data) {
            return ComputeHashData(data, 0, data.Length);
        }
        public static byte[] ComputeHashData(byte[] data, int offset, int length) {
            SHA256 sha256 = new SHA256Managed();
            byte[] computedHash = sha256.ComputeHash(data, offset, length);

            return computedHash;
        }
        public static byte[] ComputeHashData(Stream stream) {
            SHA256 sha256 = new SHA256Managed();
            byte[] computedHash = sha256.ComputeHash(stream);

            return computedHash;
        }

        /// <summary>
        /// Returns a 32 bytes array for use as 256 AES key
        /// </summary>
        /// <param name="data">The data to hash.</param>
        /// <returns>The computed hash code.</returns>
        public static byte[] ComputeHashAsByteArray(byte[] data) {
            return ComputeHashAsByteArray(data, data.Length);
        }
        /// <summary>
        /// Only the first dataSize bytes are hashed; the SHA-256 result is always 32 bytes,
        /// whatever the input size.
        /// </summary>
        public static byte[] ComputeHashAsByteArray(byte[] data, int dataSize) {
            SHA256 sha256 = new SHA256Managed();

            return sha256.ComputeHash(data, 0, dataSize);
        }

        public static string ByteArrayToHexString(byte[] data) {
            // BitConverter yields "0A-FF"; removing the dashes gives "0AFF", so a SHA-256 digest
            // becomes 64 characters.
            return BitConverter.ToString(data).Replace("-", "");
        }

        /// <summary>
        /// A 32-byte digest encodes to 44 Base64 characters, including one padding "=".
        /// </summary>
        public static string ComputeHashAsBase64String(byte[] data) {
            return Convert.ToBase64String(ComputeHashData(data));
        }

        public static string ComputeHashAsHexString(Stream stream) {
            return ByteArrayToHexString(ComputeHashData(stream));
        }

        public static string ComputeHashAsHexString(byte[] data) {
            return ByteArrayToHexString(ComputeHashData(data));
        }
        public static string ComputeHashAsHexString(byte[] data, int offset, int length) {
            return ByteArrayToHexString(ComputeHashData(data, offset, length));
        }
    }
}

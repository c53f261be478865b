/*
 * Defines the exceptions CryptoUtil.VerifyHash throws when two hashes differ. A common base type
 * lets callers catch either kind. The string and binary variants keep both compared hashes, and
 * the binary one also keeps the first differing index. Each builds its Message from those
 * properties whenever it is read.
 */
using System;

namespace CoreUtils.Common
{
    public class InvalidHashException : Exception
    {
        public InvalidHashException()
        {
        }
    }

    /// <summary>
    /// Two hex-string hashes differ (CryptoUtil.VerifyHash).
    /// </summary>
    public class InvalidStringHashException : InvalidHashException
    {
        public string HashA { get; private set; }
        public string HashB { get; private set; }

        public InvalidStringHashException(string hashA, string hashB)
        {
            HashA = hashA;
            HashB = hashB;
        }

        public override string Message
        {
            // Both hashes appear in the text, so the message shows exactly which values failed to
            // match.
            get { return string.Format("Hash {0} does not match {1}.", HashA, HashB); }
        }
    }

    /// <summary>
    /// Two binary hashes differ, first at Index (CryptoUtil.VerifyHash).
    /// </summary>
    public class InvalidBinaryHashException : InvalidHashException
    {
        public byte[] HashA { get; private set; }
        public byte[] HashB { get; private set; }
        /// <summary>
        /// Position of the first unequal byte, found by the loop in CryptoUtil.VerifyHash; earlier
        /// bytes are equal.
        /// </summary>
        public int Index { get; private set; }

        public InvalidBinaryHashException(byte[] hashA, byte[] hashB, int index)
        {
            HashA = hashA;
            HashB = hashB;
            Index = index;
        }

        public override string Message
        {
            // Only the index is reported; the byte arrays are left for callers to inspect through
            // HashA and HashB.
            get { return string.Format("Hashes differ at byte {0}.", Index); }
        }
    }
}

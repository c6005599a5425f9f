/*
 * Represents a license key with its identifier, format version, product name and serial numbers,
 * plus an RSA provider that Dispose releases and LicenseTester uses to verify license signatures.
 * The nested codec classes turn bytes into ASCII license codes and back. BaseNCodeSupport does all
 * the work by treating the bytes as one big unsigned number and writing it in the base that
 * CharacterSet defines, and each subclass only supplies that alphabet. Static fields such as
 * CachedLicense and StateTable are shared by every instance.
 */
using System;
using System.Collections;
using ZaltaVex.Licensing.v4;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.ComponentModel;
using System.Numerics;
using System.Text;

namespace ZaltaVex.Licensing.Management.v4
{
    public partial class LicenseKey : IDisposable
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly LicenseKey UnsignedKeys;
        public static readonly Version CurrentVersion = new Version(4, 0);

        internal static readonly byte[] PublicKey;
        internal static readonly byte[] PublicKeyHash;
        internal static readonly Guid KeyGuid;
        /// <summary>
        /// The setter stores the caller's array reference, so later edits to that array change this
        /// key's serial numbers.
        /// </summary>
        internal String[] SerialNumbers;
        internal static bool IsInitialized;
        internal static LicenseEventHandler LicenseChanged;
        /// <summary>
        /// Shared by all instances and threads; nothing synchronizes access to it.
        /// </summary>
        internal static SecureLicense CachedLicense;
        internal static readonly byte[] Signature;
        internal static readonly Hashtable StateTable;
        internal Guid KeyIdentifier;
        internal byte[] EncryptedData;
        internal byte[] Payload;
        internal static readonly Version MinimumVersion;
        /// <summary>
        /// May be null, and both Dispose and LicenseTester check for that before using it.
        /// </summary>
        internal RSACryptoServiceProvider RsaProvider;
        internal byte[] Checksum;
        internal string ProductName;
        internal Version FormatVersion;
        internal bool IsSigned;
        internal static readonly byte[] ValidationKey;

        public string Location
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }
        public Version Version
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return FormatVersion; }
        }
        public Guid KeyId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return KeyIdentifier; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { KeyIdentifier = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsTrialKey
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }
        public string[] ZaltaVexSerialNumbers
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return SerialNumbers; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SerialNumbers = value; }
        }
        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return ProductName; }
        }

        /// <summary>
        /// Releases only the RSA provider; the key's other fields stay readable after disposal.
        /// </summary>
        public void Dispose()
        {
            if (RsaProvider != null)
            {
                RsaProvider.Dispose();
            }
        }

        /// <summary>
        /// The base-N codec that the ILicenseCodeSupport classes share: the data is read as one
        /// unsigned big-endian number and written with CharacterSet's symbols as its digits, each
        /// leading zero byte as one leading first symbol, so that ParseCode gives the bytes back.
        /// </summary>
        private abstract class BaseNCodeSupport : ILicenseCodeSupport
        {
            public abstract string CharacterSet { get; }

            public byte[] MakeCode(byte[] data)
            {
                string symbols = CharacterSet;
                // Leading zero bytes vanish from the numeric value, so they are counted here and
                // restored as symbols later; for {0x00, 0x01} zeros is 1.
                int zeros = 0;
                while (zeros < data.Length && data[zeros] == 0)
                {
                    zeros++;
                }
                // Little-endian with a last zero byte, so that BigInteger reads it as unsigned.
                byte[] number = new byte[data.Length + 1];
                for (int i = 0; i < data.Length; i++)
                {
                    // Reverses the big-endian input into the little-endian order BigInteger
                    // expects, so {0x01, 0x00} becomes {0x00, 0x01, 0x00}, the value 256.
                    number[i] = data[data.Length - 1 - i];
                }
                BigInteger value = new BigInteger(number);
                StringBuilder code = new StringBuilder();
                // Each pass takes off the lowest digit and prepends it; in base 16 the value 256
                // yields 0, 0 and then 1, so the code reads 100. Empty or all-zero input skips the
                // loop.
                while (!value.IsZero)
                {
                    code.Insert(0, symbols[(int)(value % symbols.Length)]);
                    value /= symbols.Length;
                }
                // Adds one first symbol per leading zero byte rather than padding to a fixed
                // width, so base 16 turns {0x00, 0x01} into 01 and {0x00, 0x00} into 00.
                code.Insert(0, new string(symbols[0], zeros));
                // Every alphabet shown is plain ASCII, so each symbol becomes one byte.
                return Encoding.ASCII.GetBytes(code.ToString());
            }

            public byte[] ParseCode(byte[] code)
            {
                string symbols = CharacterSet;
                // Bytes above 127 decode to a question mark, which no shown alphabet holds, so
                // they end in the FormatException below.
                string text = Encoding.ASCII.GetString(code);
                int zeros = 0;
                // Counts the leading first symbols, each of which becomes one zero byte at the
                // front of the result.
                while (zeros < text.Length && text[zeros] == symbols[0])
                {
                    zeros++;
                }
                BigInteger value = BigInteger.Zero;
                foreach (char symbol in text)
                {
                    // IndexOf on a char compares ordinally and is case-sensitive, so lowercase
                    // letters are rejected by the base-16 and base-32 alphabets.
                    int digit = symbols.IndexOf(symbol);
                    if (digit < 0)
                    {
                        throw new FormatException("The code holds a symbol outside its character set.");
                    }
                    // Leading first symbols add digit 0 to a zero value and leave it at zero, so
                    // they count only through zeros.
                    value = value * symbols.Length + digit;
                }
                byte[] number = value.ToByteArray();
                int length = number.Length;
                // Drops high-order zero bytes, including any sign byte ToByteArray adds; a zero
                // value gives {0} and so length 0. For 01 in base 16 the value 1 gives {0x01} and
                // length 1, so the result is {0x00, 0x01}.
                while (length > 0 && number[length - 1] == 0)
                {
                    length--;
                }
                byte[] data = new byte[zeros + length];
                for (int i = 0; i < length; i++)
                {
                    // Copies the little-endian digits backwards into the tail, leaving the first
                    // zeros bytes at zero.
                    data[data.Length - 1 - i] = number[i];
                }
                return data;
            }
        }

        private partial class Base16CodeSupport : BaseNCodeSupport
        {
            internal LicenseKey Owner;

            public override string CharacterSet
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return "0123456789ABCDEF"; }
            }
        }

        private partial class Base32CodeSupport : BaseNCodeSupport
        {
            internal LicenseKey Owner;

            public override string CharacterSet
            {
                // The bytes are converted as one whole number, so the output differs from standard
                // Base32 and has no padding; A marks each leading zero byte.
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567"; }
            }
        }

        private partial class Base10CodeSupport : BaseNCodeSupport
        {
            internal LicenseKey Owner;

            public override string CharacterSet
            {
                // Decimal digits, so {0x00, 0x0A} gives 010: one 0 for the zero byte, then 10 for
                // the value.
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return "0123456789"; }
            }
        }

        private partial class UnambiguousBase32CodeSupport : BaseNCodeSupport
        {
            internal LicenseKey Owner;

            public override string CharacterSet
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return "23456789ABCDEFGHJKLMNPQRSTUVWXYZ"; }
            }
        }

        private partial class Base64CodeSupport : BaseNCodeSupport
        {
            internal LicenseKey Owner;

            public override string CharacterSet
            {
                // Same alphabet as standard Base64 but a numeric conversion, so {0x01} gives B
                // where Convert.ToBase64String gives AQ==.
                [MethodImpl(MethodImplOptions.NoInlining)]
                get { return "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/"; }
            }
        }
    }
}

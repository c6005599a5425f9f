using System;
using System.Collections;
using ZaltaVex.Licensing.v4;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.ComponentModel;

namespace ZaltaVex.Licensing.Management.v4
{
    public partial class LicenseKey : IDisposable
    {
        /// <summary>
        /// Hidden from IntelliSense but still public, so callers compiled against it keep binding;
        /// removing or renaming it breaks them.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly LicenseKey UnsignedKeys;
        /// <summary>
        /// The key format version this library writes, which can differ from the Version of a
        /// loaded key.
        /// </summary>
        public static readonly Version CurrentVersion;

        /// <summary>
        /// Static key material, shared by every LicenseKey instance in the AppDomain.
        /// </summary>
        internal static readonly byte[] PublicKey;
        internal static readonly byte[] PublicKeyHash;
        internal static readonly Guid KeyGuid;
        /// <summary>
        /// One key can carry several serial numbers, so callers must handle an empty or null array
        /// as well as several entries.
        /// </summary>
        internal String[] SerialNumbers;
        internal static bool IsInitialized;
        /// <summary>
        /// A static event delegate: handlers stay referenced for the AppDomain's lifetime unless
        /// they are removed.
        /// </summary>
        internal static LicenseEventHandler LicenseChanged;
        /// <summary>
        /// Shared by all instances and threads; nothing shown here synchronizes access to it.
        /// </summary>
        internal static SecureLicense CachedLicense;
        internal static readonly byte[] Signature;
        /// <summary>
        /// A Hashtable allows many concurrent readers but only one writer at a time, so writers
        /// need outside locking.
        /// </summary>
        internal static readonly Hashtable StateTable;
        internal Guid KeyIdentifier;
        internal byte[] EncryptedData;
        internal byte[] Payload;
        internal static readonly Version MinimumVersion;
        /// <summary>
        /// An RSACryptoServiceProvider holds a native key container, which is why LicenseKey
        /// implements IDisposable.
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
            get;
        }
        public Guid KeyId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// Hidden from IntelliSense like UnsignedKeys, but it remains part of the public contract.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsTrialKey
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }
        public string[] ZaltaVexSerialNumbers
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }

        private partial class X509Key : ILicenseCodeSupport
        {
            internal LicenseKey Owner;

            /// <summary>
            /// Defines the alphabet that MakeCode output is drawn from and that ParseCode accepts.
            /// </summary>
            public string CharacterSet
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get;
            }
        }

        private partial class ServerVariable : ILicenseCodeSupport
        {
            internal LicenseKey Owner;

            public string CharacterSet
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get;
            }
        }

        private partial class LineType : ILicenseCodeSupport
        {
            internal LicenseKey Owner;

            public string CharacterSet
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get;
            }
        }

        private partial class ExtensionFlag : ILicenseCodeSupport
        {
            internal LicenseKey Owner;

            public string CharacterSet
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get;
            }
        }

        private partial class CodeFormat : ILicenseCodeSupport
        {
            internal LicenseKey Owner;

            public string CharacterSet
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get;
            }
        }
    }
}

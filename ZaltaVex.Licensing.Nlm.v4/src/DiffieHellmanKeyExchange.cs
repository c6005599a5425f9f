/*
 * Wraps the advapi32 CryptoAPI calls that a Diffie-Hellman exchange needs: acquiring a provider
 * context, generating, importing and exporting keys, reading and writing key parameters, and
 * destroying keys. The class keeps three native handles, for the provider, the key and the session
 * key, and Dispose releases them in the reverse order. The nested _CspKey pairs a byte array with
 * two GCHandles and frees whichever of them are allocated.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace ZaltaVex.Licensing.Nlm.v4
{
	/// <summary>
	/// Provides methods to facilitate a Diffie-Hellman key exchange.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public partial class DiffieHellmanKeyExchange : IDisposable
	{
		/// <summary>
		/// Every import sets SetLastError, so after a false return the Win32 error code can be read
		/// with Marshal.GetLastWin32Error.
		/// </summary>
		[DllImport("advapi32", EntryPoint="CryptAcquireContext", CharSet=CharSet.Auto, SetLastError=true)]
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		private extern static bool CryptAcquireContext(out IntPtr hProv, string pszContainer, string pszProvider, uint dwProvType, uint dwFlags);

		[DllImport("advapi32", EntryPoint="CryptDestroyKey", CharSet=CharSet.Auto, SetLastError=true)]
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		private extern static bool CryptDestroyKey(IntPtr hKey);

		/// <summary>
		/// pdwDataLen is both in and out: it passes the size of pbData and receives the number of
		/// bytes written.
		/// </summary>
		[DllImport("advapi32", EntryPoint="CryptExportKey", CharSet=CharSet.Auto, SetLastError=true)]
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		private extern static bool CryptExportKey(IntPtr hKey, IntPtr hExpKey, uint dwBlobType, uint dwFlags, [Out] byte[] pbData, ref int pdwDataLen);

		[DllImport("advapi32", EntryPoint="CryptGenKey", CharSet=CharSet.Auto, SetLastError=true)]
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		private extern static bool CryptGenKey(IntPtr hProv, uint Algid, uint dwFlags, out IntPtr phKey);

		[DllImport("advapi32", EntryPoint="CryptGetKeyParam", CharSet=CharSet.Auto, SetLastError=true)]
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		private extern static bool CryptGetKeyParam(IntPtr hKey, uint dwParam, [Out] byte[] pbData, ref int pdwDataLen, uint dwFlags);

		[DllImport("advapi32", EntryPoint="CryptImportKey", CharSet=CharSet.Auto, SetLastError=true)]
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		private extern static bool CryptImportKey(IntPtr hProv, [In] byte[] pbData, int dwDataLen, IntPtr hPubKey, uint dwFlags, out IntPtr phKey);

		[DllImport("advapi32", EntryPoint="CryptReleaseContext", CharSet=CharSet.Auto, SetLastError=true)]
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		private extern static bool CryptReleaseContext(IntPtr hProv, uint dwFlags);

		/// <summary>
		/// Two overloads share the CryptSetKeyParam entry point: this one passes an unmanaged
		/// pointer as is, and the next one lets the marshaller pin a byte array for the duration of
		/// the call.
		/// </summary>
		[DllImport("advapi32", EntryPoint="CryptSetKeyParam", CharSet=CharSet.Auto, SetLastError=true)]
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		private extern static bool CryptSetKeyParam(IntPtr hKey, uint dwParam, IntPtr pbData, uint dwFlags);

		[DllImport("advapi32", EntryPoint="CryptSetKeyParam", CharSet=CharSet.Auto, SetLastError=true)]
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		private extern static bool CryptSetKeyParam(IntPtr hKey, uint dwParam, [In] byte[] pbData, uint dwFlags);

		private partial class _CspKey : IDisposable
		{
			internal readonly byte[] _data;
			internal readonly GCHandle _dataHandle;
			internal readonly GCHandle _keyHandle;

			public void Dispose()
			{
				// GCHandle.Free throws on a handle that is not allocated, so each handle is
				// checked before it is freed.
				if (_dataHandle.IsAllocated)
				{
					_dataHandle.Free();
				}
				if (_keyHandle.IsAllocated)
				{
					_keyHandle.Free();
				}
			}
		}

		internal const uint AT_KEYEXCHANGE = 1;
		internal const uint CALG_DH_EPHEM = 43522;
		internal const uint CALG_3DES = 26115;
		internal const uint CALG_RC4 = 26625;
		internal const string MS_ENH_DSS_DH_PROV = "Microsoft Enhanced DSS and Diffie-Hellman Cryptographic Provider";
		internal const uint PROV_DSS_DH = 13;
		internal const uint PUBLICKEYBLOB = 6;
		internal const string RSAENH_KEYCONTAINER = "DLX_NLM_3";
		internal const uint PLAINTEXTKEYBLOB = 8;
		internal const uint CRYPT_VERIFYCONTEXT = 4026531840;
		internal const uint CRYPT_NEWKEYSET = 8;
		internal const uint CRYPT_OAEP = 64;
		internal const uint KP_P = 11;
		internal const uint KP_X = 14;
		internal const uint KP_G = 12;
		internal const uint KP_ALGID = 7;
		/// <summary>
		/// These handles stay IntPtr.Zero until they are set, and Dispose treats zero as nothing to
		/// release.
		/// </summary>
		internal IntPtr _providerHandle;
		internal IntPtr _keyHandle;
		internal IntPtr _sessionKeyHandle;

		/// <summary>
		/// Destroys the session key, then the key, then releases the provider.
		/// </summary>
		public void Dispose()
		{
			// The session key and the key are destroyed before the provider context is released,
			// because key handles belong to the context they were created in.
			if (_sessionKeyHandle != IntPtr.Zero)
			{
				CryptDestroyKey(_sessionKeyHandle);
				// Each handle is reset to zero once it is released, so a second Dispose call skips
				// it instead of destroying a freed handle again.
				_sessionKeyHandle = IntPtr.Zero;
			}
			if (_keyHandle != IntPtr.Zero)
			{
				CryptDestroyKey(_keyHandle);
				_keyHandle = IntPtr.Zero;
			}
			if (_providerHandle != IntPtr.Zero)
			{
				CryptReleaseContext(_providerHandle, 0);
				_providerHandle = IntPtr.Zero;
			}
		}
	}
}

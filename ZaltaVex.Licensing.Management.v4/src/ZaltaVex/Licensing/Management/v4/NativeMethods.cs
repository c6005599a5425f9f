using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;

namespace ZaltaVex.Licensing.Management.v4
{
    /// <summary>
    /// SuppressUnmanagedCodeSecurity skips the per-call stack walk for these P/Invokes, so every
    /// caller must already be privileged.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [SecuritySafeCritical]
    internal sealed class NativeMethods
    {
        /// <summary>
        /// Layout follows the Win32 TRUSTEE structure, so field order and types must not change.
        /// </summary>
        public struct Trustee
        {
            internal IntPtr MultipleTrustee;
            internal int MultipleTrusteeOperation;
            internal int TrusteeForm;
            internal int TrusteeType;
            internal string TrusteeName;
        }

        /// <summary>
        /// Any module handle returned here must be passed to FreeLibrary, or the DLL stays loaded.
        /// </summary>
        [DllImport("kernel32", SetLastError = true, EntryPoint = "LoadLibraryExW", CharSet = CharSet.None)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static extern IntPtr LoadLibraryExW(
            [MarshalAs(UnmanagedType.LPWStr)] string lpLibFileName,
            IntPtr hFile,
            uint dwFlags);
        [DllImport("kernel32", SetLastError = true, EntryPoint = "FreeLibrary", CharSet = CharSet.None)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static extern int FreeLibrary(IntPtr hLibModule);
        /// <summary>
        /// The return value is an ordinary metric value rather than an error indicator, which is
        /// why SetLastError is false.
        /// </summary>
        [DllImport("user32", EntryPoint = "GetSystemMetrics", ExactSpelling = true, SetLastError = false, CharSet = CharSet.Auto)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static extern int GetSystemMetrics(int nIndex);
        /// <summary>
        /// The handle is declared as int, which truncates a 64-bit HANDLE on x64; pass it only to
        /// CloseHandle and DeviceIoControl as declared here.
        /// </summary>
        [DllImport("Kernel32.dll", SetLastError = true, EntryPoint = "CreateFile", CharSet = CharSet.None)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static extern int CreateFile(
            string lpFileName,
            int dwDesiredAccess,
            int dwShareMode,
            IntPtr lpSecurityAttributes,
            int dwCreationDisposition,
            int dwFlagsAndAttributes,
            IntPtr hTemplateFile);
        [DllImport("Kernel32.dll", EntryPoint = "CloseHandle", SetLastError = false, CharSet = CharSet.Auto)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static extern bool CloseHandle(int hObject);
        /// <summary>
        /// lpBytesReturned receives the byte count written to lpOutBuffer; lpOutBuffer must point to at
        /// least nOutBufferSize bytes.
        /// </summary>
        [DllImport("Kernel32.dll", SetLastError = true, EntryPoint = "DeviceIoControl", CharSet = CharSet.None)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static extern bool DeviceIoControl(int hDevice,
            int dwIoControlCode,
            IntPtr lpInBuffer,
            int nInBufferSize,
            [Out] IntPtr lpOutBuffer,
            int nOutBufferSize,
            ref int lpBytesReturned,
            IntPtr lpOverlapped);
        /// <summary>
        /// The return value is the number of characters stored in lpTargetPath, and zero means failure;
        /// ucchMax must not exceed lpTargetPath's capacity.
        /// </summary>
        [DllImport("Kernel32.dll", SetLastError = true, EntryPoint = "QueryDosDevice", CharSet = CharSet.None)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static extern int QueryDosDevice(
            string lpDeviceName,
            StringBuilder lpTargetPath,
            int ucchMax);
        /// <summary>
        /// Call once with a null pAdapterInfo to get the required size in pOutBufLen, then again with a
        /// buffer of that size.
        /// </summary>
        [DllImport("iphlpapi", SetLastError = false, EntryPoint = "GetAdaptersInfo", CharSet = CharSet.None)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static extern int GetAdaptersInfo(
            IntPtr pAdapterInfo,
            ref uint pOutBufLen);
        /// <summary>
        /// Legacy call whose counters cap at 4 GB; GlobalMemoryStatusEx reports larger values.
        /// </summary>
        [DllImport("kernel32", SetLastError = false, EntryPoint = "GlobalMemoryStatus", CharSet = CharSet.None)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static extern void GlobalMemoryStatus(IntPtr lpBuffer);
        /// <summary>
        /// The buffer's first DWORD must be set to the structure size before the call, otherwise
        /// the call fails.
        /// </summary>
        [DllImport("kernel32", SetLastError = true, EntryPoint = "GlobalMemoryStatusEx", CharSet = CharSet.None)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static extern int GlobalMemoryStatusEx(IntPtr lpBuffer);
        /// <summary>
        /// The ACL returned in NewAcl must be freed with LocalFree.
        /// </summary>
        [DllImport("advapi32", SetLastError = true, EntryPoint = "SetEntriesInAcl", CharSet = CharSet.None)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static extern int SetEntriesInAcl(
            int cCountOfExplicitEntries,
            [In][Out] ref NativeMethods.ExplicitAccess pListOfExplicitEntries,
            IntPtr OldAcl,
            out IntPtr NewAcl);
        /// <summary>
        /// SecurityInfo is a flag set naming which of psidOwner to pSacl are applied.
        /// </summary>
        [DllImport("advapi32", SetLastError = true, EntryPoint = "SetNamedSecurityInfo", CharSet = CharSet.None)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static extern int SetNamedSecurityInfo(
            string pObjectName,
            int ObjectType,
            int SecurityInfo,
            IntPtr psidOwner,
            IntPtr psidGroup,
            IntPtr pDacl,
            IntPtr pSacl);
        /// <summary>
        /// The descriptor returned in ppSecurityDescriptor owns the ppsidOwner to ppSacl pointers and
        /// must be freed with LocalFree.
        /// </summary>
        [DllImport("advapi32", SetLastError = true, EntryPoint = "GetNamedSecurityInfo", CharSet = CharSet.None)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static extern int GetNamedSecurityInfo(
            string pObjectName,
            int ObjectType,
            int SecurityInfo,
            [Out] IntPtr ppsidOwner,
            [Out] IntPtr ppsidGroup,
            out IntPtr ppDacl,
            [Out] IntPtr ppSacl,
            out IntPtr ppSecurityDescriptor);
        /// <summary>
        /// Layout follows the Win32 EXPLICIT_ACCESS structure with Trustee embedded inline, so the
        /// field order must stay fixed.
        /// </summary>
        public struct ExplicitAccess
        {
            internal int AccessPermissions;
            internal int AccessMode;
            internal int Inheritance;
            internal NativeMethods.Trustee TrusteeInfo;
        }
    }
}

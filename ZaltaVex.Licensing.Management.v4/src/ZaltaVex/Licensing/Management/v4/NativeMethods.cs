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
            [MarshalAs(UnmanagedType.LPWStr)] string p0,
            IntPtr p1,
            uint p2);
        [DllImport("kernel32", SetLastError = true, EntryPoint = "FreeLibrary", CharSet = CharSet.None)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static extern int FreeLibrary(IntPtr p0);
        /// <summary>
        /// The return value is an ordinary metric value rather than an error indicator, which is
        /// why SetLastError is false.
        /// </summary>
        [DllImport("user32", EntryPoint = "GetSystemMetrics", ExactSpelling = true, SetLastError = false, CharSet = CharSet.Auto)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static extern int GetSystemMetrics(int p0);
        /// <summary>
        /// The handle is declared as int, which truncates a 64-bit HANDLE on x64; pass it only to
        /// CloseHandle and DeviceIoControl as declared here.
        /// </summary>
        [DllImport("Kernel32.dll", SetLastError = true, EntryPoint = "CreateFile", CharSet = CharSet.None)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static extern int CreateFile(
            string p0,
            int p1,
            int p2,
            IntPtr p3,
            int p4,
            int p5,
            IntPtr p6);
        [DllImport("Kernel32.dll", EntryPoint = "CloseHandle", SetLastError = false, CharSet = CharSet.Auto)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static extern bool CloseHandle(int p0);
        /// <summary>
        /// p6 receives the byte count written to p4; p4 must point to at least p5 bytes.
        /// </summary>
        [DllImport("Kernel32.dll", SetLastError = true, EntryPoint = "DeviceIoControl", CharSet = CharSet.None)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static extern bool DeviceIoControl(int p0,
            int p1,
            IntPtr p2,
            int p3,
            [Out] IntPtr p4,
            int p5,
            ref int p6,
            IntPtr p7);
        /// <summary>
        /// The return value is the number of characters stored in p1, and zero means failure; p2
        /// must not exceed p1's capacity.
        /// </summary>
        [DllImport("Kernel32.dll", SetLastError = true, EntryPoint = "QueryDosDevice", CharSet = CharSet.None)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static extern int QueryDosDevice(
            string p0,
            StringBuilder p1,
            int p2);
        /// <summary>
        /// Call once with a null p0 to get the required size in p1, then again with a buffer of
        /// that size.
        /// </summary>
        [DllImport("iphlpapi", SetLastError = false, EntryPoint = "GetAdaptersInfo", CharSet = CharSet.None)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static extern int GetAdaptersInfo(
            IntPtr p0,
            ref uint p1);
        /// <summary>
        /// Legacy call whose counters cap at 4 GB; GlobalMemoryStatusEx reports larger values.
        /// </summary>
        [DllImport("kernel32", SetLastError = false, EntryPoint = "GlobalMemoryStatus", CharSet = CharSet.None)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static extern void GlobalMemoryStatus(IntPtr p0);
        /// <summary>
        /// The buffer's first DWORD must be set to the structure size before the call, otherwise
        /// the call fails.
        /// </summary>
        [DllImport("kernel32", SetLastError = true, EntryPoint = "GlobalMemoryStatusEx", CharSet = CharSet.None)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static extern int GlobalMemoryStatusEx(IntPtr p0);
        /// <summary>
        /// The ACL returned in p3 must be freed with LocalFree.
        /// </summary>
        [DllImport("advapi32", SetLastError = true, EntryPoint = "SetEntriesInAcl", CharSet = CharSet.None)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static extern int SetEntriesInAcl(
            int p0,
            [In][Out] ref NativeMethods.ExplicitAccess p1,
            IntPtr p2,
            out IntPtr p3);
        /// <summary>
        /// p1 is the object type and p2 is a flag set naming which of p3 to p6 are applied.
        /// </summary>
        [DllImport("advapi32", SetLastError = true, EntryPoint = "SetNamedSecurityInfo", CharSet = CharSet.None)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static extern int SetNamedSecurityInfo(
            string p0,
            int p1,
            int p2,
            IntPtr p3,
            IntPtr p4,
            IntPtr p5,
            IntPtr p6);
        /// <summary>
        /// The descriptor returned in p7 owns the p3 to p6 pointers and must be freed with
        /// LocalFree.
        /// </summary>
        [DllImport("advapi32", SetLastError = true, EntryPoint = "GetNamedSecurityInfo", CharSet = CharSet.None)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static extern int GetNamedSecurityInfo(
            string p0,
            int p1,
            int p2,
            [Out] IntPtr p3,
            [Out] IntPtr p4,
            out IntPtr p5,
            [Out] IntPtr p6,
            out IntPtr p7);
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

using System;
using System.Collections;
using ZaltaVex.Licensing.v4;
using System.Runtime.CompilerServices;

namespace ZaltaVex.Licensing.Management.v4
{
    /// <summary>
    /// Per-request state passed to license server handlers; one instance describes one client
    /// request.
    /// </summary>
    public class ServerRequestContext : IServerRequestContext
    {
        /// <summary>
        /// State is a Hashtable that handlers can use to pass values to one another within the same
        /// request.
        /// </summary>
        internal Hashtable StateTable;
        internal String CommandLine;
        internal SecureLicense CurrentLicense;
        internal LicenseFile CurrentLicenseFile;
        internal Limit ActiveLimit;
        internal LicenseValuesDictionary PropertyValues;
        internal LicenseKey Key;
        internal Version ModuleVersion;
        /// <summary>
        /// Changed fields are tracked so the server knows whether a new license must be sent back.
        /// </summary>
        internal bool ModifiedFlag;
        /// <summary>
        /// Captured once per request, so CurrentDateAndTime stays the same across every handler in
        /// that request.
        /// </summary>
        internal DateTime RequestTime;
        /// <summary>
        /// A handler can set Exception to report a failure to the client instead of throwing.
        /// </summary>
        internal Exception RequestFailure;
        public Hashtable State
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }
        public String Command
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }
        public SecureLicense License
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
        public bool IsModified
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }
        public String SerialNumber
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }
        /// <summary>
        /// A handler assigns the license file to return to the client; it stays null when there is
        /// nothing new to send.
        /// </summary>
        public LicenseFile NewLicenseFile
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
        public Limit ReferenceLimit
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
        /// <summary>
        /// Settable so a handler can substitute the profile hash that later handlers compare
        /// against.
        /// </summary>
        public String MachineProfileHash
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
        /// <summary>
        /// Read-only, unlike MachineProfileHash, so it keeps the value the client supplied.
        /// </summary>
        public string AbsoluteMachineProfileHash
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }
        public String MachineName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }
        public LicenseValuesDictionary Properties
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }
        public LicenseKey LicenseKey
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }
        /// <summary>
        /// IsClientServiceRequest and IsClientWebRequest distinguish the two client transports;
        /// each is read-only.
        /// </summary>
        public bool IsClientServiceRequest
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }
        public bool IsClientWebRequest
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }
        public string LicensedType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }
        public string LicensedAssembly
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }
        public string LicensedAssemblyName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }
        public Version LicensedAssemblyVersion
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }
        public string LicensedAssemblyFileVersion
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }
        /// <summary>
        /// Requests made in developer mode can be treated differently from production requests.
        /// </summary>
        public bool DeveloperMode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }
        public DateTime CurrentDateAndTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }
        public Exception Exception
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
    }
}

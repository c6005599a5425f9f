/*
 * Carries the data of one license server request and tracks whether its License or NewLicenseFile
 * was assigned. The constructor gives each context its own empty state table and stamps the
 * request time once. Internal fields hold the command, key, property values and module version
 * that the public properties expose. Assigning License or NewLicenseFile sets ModifiedFlag, which
 * IsModified reports, while setting ReferenceLimit, MachineProfileHash or Exception does not.
 */
using System;
using System.Collections;
using ZaltaVex.Licensing.v4;
using System.Runtime.CompilerServices;

namespace ZaltaVex.Licensing.Management.v4
{
    public class ServerRequestContext : IServerRequestContext
    {
        /// <summary>
        /// State returns this same instance, so values that callers store there last as long as
        /// this context.
        /// </summary>
        internal Hashtable StateTable;
        internal String CommandLine;
        internal SecureLicense CurrentLicense;
        internal LicenseFile CurrentLicenseFile;
        internal Limit ActiveLimit;
        internal LicenseValuesDictionary PropertyValues;
        internal LicenseKey Key;
        internal Version ModuleVersion;
        internal bool ModifiedFlag;
        internal DateTime RequestTime;
        internal Exception RequestFailure;

        public ServerRequestContext()
        {
            StateTable = new Hashtable();
            // Local time taken once, so CurrentDateAndTime returns this same value however late it
            // is read.
            RequestTime = DateTime.Now;
        }

        public Hashtable State
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return StateTable; }
        }
        /// <summary>
        /// Read-only to callers; the text comes from the internal CommandLine field.
        /// </summary>
        public String Command
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return CommandLine; }
        }
        public SecureLicense License
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return CurrentLicense; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                CurrentLicense = value;
                // Set on every assignment, even of null or the current value, and nothing here
                // clears it.
                ModifiedFlag = true;
            }
        }
        public bool IsModified
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return ModifiedFlag; }
        }
        public String SerialNumber
        {
            // Returns null when no license is assigned instead of throwing.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return CurrentLicense == null ? null : CurrentLicense.SerialNumber; }
        }
        public LicenseFile NewLicenseFile
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return CurrentLicenseFile; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                CurrentLicenseFile = value;
                // Replacing the license file counts as a modification, just as replacing the
                // license does.
                ModifiedFlag = true;
            }
        }
        public Limit ReferenceLimit
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return ActiveLimit; }
            // Unlike License, changing the limit does not mark the context modified.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { ActiveLimit = value; }
        }
        public String MachineProfileHash
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            // Freely settable and not tracked by IsModified.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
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
        /// <summary>
        /// The constructor leaves PropertyValues null, so this returns null unless code in the
        /// assembly fills that field.
        /// </summary>
        public LicenseValuesDictionary Properties
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return PropertyValues; }
        }
        public LicenseKey LicenseKey
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Key; }
        }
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
            // Backed by ModuleVersion, which only code inside this assembly can set.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return ModuleVersion; }
        }
        public string LicensedAssemblyFileVersion
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }
        public bool DeveloperMode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }
        public DateTime CurrentDateAndTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return RequestTime; }
        }
        public Exception Exception
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return RequestFailure; }
            // Storing a failure here does not mark the context modified.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { RequestFailure = value; }
        }
    }
}

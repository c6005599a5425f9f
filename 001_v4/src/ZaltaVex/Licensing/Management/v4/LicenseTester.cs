using System;
using System.IO;
using System.Threading;
using ZaltaVex.Licensing.v4;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace ZaltaVex.Licensing.Management.v4
{
    /// <summary>
    /// Runs a license validation for an assembly and key on a separate thread, then raises Finished
    /// when it completes.
    /// </summary>
    public class LicenseTester
    {
        internal int TestCount;
        internal Assembly TestedAssembly;
        internal LicenseKey TestedKey;
        /// <summary>
        /// Set when the test completes, so waiting callers can block until Result or Exception is
        /// ready.
        /// </summary>
        internal ManualResetEvent CompletionSignal;
        internal Thread TestThread;
        internal SecureLicense ResultLicense;
        /// <summary>
        /// Holds the error when validation threw; Result is not meaningful in that case.
        /// </summary>
        internal Exception FailureCause;
        internal bool TestRunning;
        internal EventHandler FinishedHandler;
        internal LicenseFile LicenseFileBacking;
        internal SupportInfo SupportBacking;

        public LicenseFile File
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
        public SecureLicense Result
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }
        public Exception Exception
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }
        public SupportInfo SupportInfo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }
        /// <summary>
        /// Remains true after a run finishes, whereas IsTesting covers only the active run.
        /// </summary>
        public bool HasTested
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }
        public bool IsTesting
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }
        /// <summary>
        /// Raised on the test thread rather than the caller's thread, so UI handlers must marshal
        /// back themselves.
        /// </summary>
        public event EventHandler Finished;
    }
}

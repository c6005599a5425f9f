/*
 * Checks a license file against a key on a background thread and exposes the outcome. Test resets
 * the previous result, creates a fresh completion signal, sets TestRunning and starts RunTest.
 * RunTest calls FindValidLicense and stores the license or an exception. It then increments
 * TestCount, clears TestRunning, sets the signal and raises Finished on the worker thread. Result
 * and Exception block on the signal while a test runs, so callers may read them right after
 * calling Test.
 */
using System;
using System.IO;
using System.Threading;
using ZaltaVex.Licensing.v4;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace ZaltaVex.Licensing.Management.v4
{
    public class LicenseTester
    {
        /// <summary>
        /// Counts finished tests, successful or not; HasTested reports whether it is above zero.
        /// </summary>
        internal int TestCount;
        internal Assembly TestedAssembly;
        internal LicenseKey TestedKey;
        /// <summary>
        /// Recreated by each Test call. It is null before the first call, which the getters
        /// tolerate because TestRunning is then false.
        /// </summary>
        internal ManualResetEvent CompletionSignal;
        internal Thread TestThread;
        internal SecureLicense ResultLicense;
        internal Exception FailureCause;
        internal bool TestRunning;
        internal EventHandler FinishedHandler;
        internal LicenseFile LicenseFileBacking;
        internal SupportInfo SupportBacking;

        public LicenseFile File
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return LicenseFileBacking; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { LicenseFileBacking = value; }
        }
        public SecureLicense Result
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (TestRunning)
                {
                    CompletionSignal.WaitOne();
                }
                return ResultLicense;
            }
        }
        public Exception Exception
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (TestRunning)
                {
                    CompletionSignal.WaitOne();
                }
                return FailureCause;
            }
        }
        public SupportInfo SupportInfo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return SupportBacking; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SupportBacking = value; }
        }
        public bool HasTested
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return TestCount > 0; }
        }
        public bool IsTesting
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return TestRunning; }
        }
        public event EventHandler Finished
        {
            add { FinishedHandler += value; }
            remove { FinishedHandler -= value; }
        }

        /// <summary>
        /// Starts a test of File for the assembly with the key; Finished is raised when it ends.
        /// </summary>
        public void Test(Assembly assembly, LicenseKey key)
        {
            TestedAssembly = assembly;
            TestedKey = key;
            ResultLicense = null;
            FailureCause = null;
            // The signal and the flag are set before the thread starts, so a Result read right
            // after Test waits instead of returning the reset null.
            CompletionSignal = new ManualResetEvent(false);
            TestRunning = true;
            TestThread = new Thread(RunTest);
            // A background thread does not keep the process alive if the application exits during
            // a test.
            TestThread.IsBackground = true;
            TestThread.Start();
        }

        private void RunTest()
        {
            try
            {
                ResultLicense = FindValidLicense();
                if (ResultLicense == null)
                {
                    // A search that finds nothing still sets an Exception, so once a test
                    // completes a null Result always comes with a non-null Exception.
                    FailureCause = new InvalidOperationException("No valid license was found for " + TestedAssembly.GetName().Name + ".");
                }
            }
            catch (Exception ex)
            {
                FailureCause = ex;
            }
            TestCount++;
            // TestRunning is cleared before Set, so any waiter released by the signal sees the
            // test as finished. Finished runs afterwards on this worker thread, so handlers can
            // read Result without blocking.
            TestRunning = false;
            CompletionSignal.Set();
            if (FinishedHandler != null)
            {
                FinishedHandler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns the first license of File whose signature the key verifies over its serial
        /// number and the assembly's simple name, or null when there is none.
        /// </summary>
        private SecureLicense FindValidLicense()
        {
            // With no file or no RSA provider this returns null, and RunTest reports that as an
            // InvalidOperationException.
            if (LicenseFileBacking == null || TestedKey.RsaProvider == null)
            {
                return null;
            }
            foreach (SecureLicense license in LicenseFileBacking.Licenses)
            {
                // Unsigned licenses are skipped rather than treated as failures.
                if (license.Signature == null)
                {
                    continue;
                }
                // The signed text is the serial number directly followed by the assembly's simple
                // name, with no separator, so serial ABC and assembly App give the UTF-8 bytes of
                // ABCApp.
                byte[] signed = Encoding.UTF8.GetBytes(license.SerialNumber + TestedAssembly.GetName().Name);
                // VerifyData hashes the bytes with SHA-1 and checks the signature with the key.
                // The first license that passes is returned, in the order of File.Licenses.
                if (TestedKey.RsaProvider.VerifyData(signed, "SHA1", license.Signature))
                {
                    return license;
                }
            }
            return null;
        }
    }
}

/*
 * Impersonates a Windows account on the calling thread for the lifetime of the object. The
 * constructor logs on with the given credentials, impersonates the resulting token and then closes
 * the token handle. Dispose reverts the thread to its own identity, so the object is meant to wrap
 * work in a using block on one thread.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace cylerel.galbezo.webservice
{
    public class IdentityScope : IDisposable
    {
        private const int LOGON32_PROVIDER_DEFAULT = 0;
        /// <summary>
        /// With this logon type the given credentials are used for outbound network access, while
        /// local access keeps the caller's own identity.
        /// </summary>
        private const int LOGON32_LOGON_NEWCREDENTIALS = 9; //This logon type is for impersonation
        /// <summary>
        /// Makes Dispose call RevertToSelf at most once per instance.
        /// </summary>
        private bool disposed = false;

        #region API function declarations
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool LogonUser(
            string pszUsername, string pszDomain, string pszPassword,
            int dwLogonType, int dwLogonProvider, ref IntPtr phToken);
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern bool CloseHandle(IntPtr handle);

        [DllImport("Advapi32.DLL")]
        private static extern bool ImpersonateLoggedOnUser(IntPtr hToken);
        [DllImport("Advapi32.DLL")]
        private static extern bool RevertToSelf();
        #endregion

        /// <summary>
        /// Throws an Exception carrying the Win32 error code if logon or impersonation fails; in
        /// that case no impersonation is left in place for this object.
        /// </summary>
        public IdentityScope(string sUsername, string sDomain, string sPassword)
        {
            System.IntPtr iUserToken = new System.IntPtr(0);
            System.IntPtr iappToken = new System.IntPtr(0);
            try
            {

                // Call LogonUser to obtain a handle to an access token.
                bool returnValue = LogonUser(sUsername, sDomain, sPassword,
                        LOGON32_LOGON_NEWCREDENTIALS, LOGON32_PROVIDER_DEFAULT, ref iUserToken);

                if (returnValue)
                {
                    // Call ImpersonateLoggedOnUser to impersonate the logged on user. 
                    if (!ImpersonateLoggedOnUser(iUserToken))
                    { //ImpersonateLoggedOnUser faild
                        int retval = Marshal.GetLastWin32Error();
                        throw new Exception("ImpersonateLoggedOnUser error;Code=" + retval);

                    }


                }
                else
                {
                    //帐户验证失败
                    int retval = Marshal.GetLastWin32Error();
                    throw new Exception("LogonUser error;Code=" + retval);
                }

            }
            finally
            {
                // Runs on success and on throw. Closing the token handle does not end the
                // impersonation, which lasts until RevertToSelf.
                if (iUserToken != System.IntPtr.Zero)
                    CloseHandle(iUserToken); //Close the impersonated account token.
                if (iappToken != System.IntPtr.Zero)
                    CloseHandle(iappToken); //Close the application account token.
            }
        }


        /// <summary>
        /// The first call reverts the thread to its own identity, and later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                RevertToSelf();
                disposed = true;
            }
        }
        #region IDisposable Members
        /// <summary>
        /// Must run on the thread that built the scope, because RevertToSelf acts on the calling
        /// thread.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}

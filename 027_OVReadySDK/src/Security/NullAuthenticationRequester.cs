using System.Net;

namespace OVReadySDK.Security
{
    /// <summary>
    /// Authentication requester for unsecured devices
    /// </summary>
    public class NullAuthenticationRequester : IAuthenticationRequester
    {
        #region IAuthenticationRequester Members

        /// <summary>
        /// Accepts a set of login credentials, but ignores them
        /// </summary>
        /// <param name="username">The username to use when authenticating</param>
        /// <param name="password">The password to use when authenticating</param>
        public void SetLoginCredentials(string username, string password)
        {
        }

        /// <summary>
        /// Does nothing, as unsecured devices need no authentication
        /// </summary>
        /// <param name="request">The request to authenticate</param>
        /// <param name="devComm">The device communicator for which we are authenticating</param>
        public void AuthenticateRequest(HttpWebRequest request, DeviceComm.DeviceCommunicator devComm)
        {
        }

        /// <summary>
        /// Does nothing, as unsecured devices need no authentication
        /// </summary>
        /// <param name="request">The request to authenticate</param>
        /// <param name="devComm">The device communicator for which we are authenticating</param>
        /// <param name="forceLogin">Ignored</param>
        public void AuthenticateRequest(HttpWebRequest request, DeviceComm.DeviceCommunicator devComm, bool forceLogin)
        {            
        }

        /// <summary>
        /// Denotes whether this requester has been authenticated
        /// </summary>
        /// <returns>Always true</returns>
        public bool IsAuthenticated()
        {
            // Reports success unconditionally, so callers never attempt a login for this
            // requester.
            return true;
        }
        #endregion
    }
}

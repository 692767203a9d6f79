using System;

using System.Linq;
using OVReady.Types;
using OVReadySDK.Security;
using OVReadySDK.Properties;

namespace OVReadySDK
{
    /// <summary>
    /// A factory class for creating web channels. Use this class to perform all necessary authentication and
    /// to perform autodetection, meaning the client correctly detects the device type and protocol and handles them
    /// correctly.
    /// </summary>
    public static class DeviceProxyFactory
    {
        /// <summary>
        /// Returns the ovready protocol object for a given host and port
        /// </summary>
        /// <param name="host">The host name or address to connect to</param>
        /// <param name="port">The port to connect to</param>
        /// <returns>The OVReadyProtocol supported by that device</returns>
        public static OVReadyProtocol GetOVReadyProtocol(string host, int port)
        {
            // Uses a throwaway unauthenticated proxy just to query the protocol, disposed as soon
            // as the query returns.
            using(IDeviceProxy proxy = CreateDeviceProxy(host, port, true))
            {
                return proxy.GetOVReadyProtocol();
            }
        }

        /// <summary>
        /// Creates a channel with which you can communicate with a device.
        /// 
        /// This will automatically try to detect which protocol should be used to communicate
        /// with the device.
        /// 
        /// This method assumes the device has no authentication
        /// </summary>
        /// <param name="host">The host name or address to connect to</param>
        /// <param name="port">The port to connect to</param>
        /// <param name="isSecureConnectionPreferred">Whether you want to use a secured connection or not</param>
        /// <returns>An IDeviceProxy for communicating with the device</returns>
        public static IDeviceProxy CreateDeviceProxy(string host, int port, bool isSecureConnectionPreferred = true)
        {
            // Always uses the null requester, so the device is treated as needing no sign-in.
            return CreateDeviceProxy(host, port, new NullAuthenticationRequester(), isSecureConnectionPreferred);
        }

        /// <summary>
        /// Creates a channel with which you can communicate with a device.
        /// 
        /// This will automatically try to detect which protocol should be used to communicate
        /// with the device.
        /// </summary>
        /// <param name="host">The host name or address to connect to</param>
        /// <param name="port">The port to connect to</param>
        /// <param name="authenticator">The authenticator to use with the device</param>
        /// <param name="isSecureConnectionPreferred">Whether you want to use a secured connection or not</param>
        /// <returns>An IDeviceProxy for communicating with the device</returns>
        /// <exception cref="ArgumentException">host cannot be null or empty. port must be between 0 and 65535.</exception>
        public static IDeviceProxy CreateDeviceProxy(string host, int port, IAuthenticationRequester authenticator, bool isSecureConnectionPreferred = true)
        {
            // Null is rejected separately so callers get ArgumentNullException, not
            // ArgumentException.
            if (host == null)
            {
                throw new ArgumentNullException("host");
            }

            if (String.IsNullOrWhiteSpace(host))
            {
                throw new ArgumentException(Resources.InvalidHostArgException, "host");
            }

            // ushort bounds give the valid TCP port range 0 to 65535, inclusive at both ends.
            if (port < ushort.MinValue || port > ushort.MaxValue)
            {
                throw new ArgumentOutOfRangeException("port", Resources.InvalidPortRange);
            }

            // The proxy is where we store all the options for a particular
            // device and its protocol
            DeviceProxy proxy = new DeviceProxy(host, port
                , authenticator
                , isSecureConnectionPreferred
                );
            return proxy;          
        }

        /// <summary>
        /// Creates a channel with which you can communicate with a device Utilizing OVSimple, Basic and NullAuthenticators
        /// </summary>
        /// <param name="host">The host name or address to connect to</param>
        /// <param name="port">The port to connect to</param>
        /// <param name="username">Username for authentication</param>
        /// <param name="password">Password for authentication</param>
        /// <param name="isSecureConnectionPreferred">Whether you want to use a secured connection or not</param>
        /// <returns>An IDeviceProxy for communicating with the device</returns>
        public static IDeviceProxy CreateDeviceProxy(string host, int port, string username, string password, bool isSecureConnectionPreferred = true)
        {
            // This is our default set of possible authenticators. 
            OVReadySDK.Security.IAuthenticationRequester newAuth = new OVSimpleAuthenticationRequester(username, password);
            OVReadySDK.Security.IAuthenticationRequester oldAuth = new BasicAuthenticationRequester(username, password);
            OVReadySDK.Security.IAuthenticationRequester nullAuth = new NullAuthenticationRequester();

            // Array order is the preference order: OVSimple first, then Basic, then no
            // authentication.
            OVReadySDK.Security.IAuthenticationRequester[] possibleAuthenticators = { newAuth, oldAuth, nullAuth };

            return CreateDeviceProxy(host, port, possibleAuthenticators, isSecureConnectionPreferred);
        }

        /// <summary>
        /// Creates a channel with which you can communicate with a device.
        /// 
        /// This will automatically try to detect which protocol
        /// and authenticator should be used to communicate
        /// with the device.
        /// </summary>
        /// <param name="host">The host name or address to connect to</param>
        /// <param name="port">The port to connect to</param>
        /// <param name="possibleAuthenticators">The authenticators to choose from, in order of preference</param>
        /// <param name="isSecureConnectionPreferred">Whether you want to use a secured connection or not</param>
        /// <returns>An IDeviceProxy for communicating with the device</returns>
        /// <exception cref="ArgumentException">host cannot be null or empty. port must be between 0 and 65535.</exception>
        /// <exception cref="ApplicationException">None of the provided authenticators support the authentication scheme of the device</exception>
        public static IDeviceProxy CreateDeviceProxy(string host, int port, IAuthenticationRequester[] possibleAuthenticators, bool isSecureConnectionPreferred = true)
        {
            if (null == host)
            {
                throw new ArgumentNullException("host", Resources.InvalidHostArgException);
            }

            if (String.IsNullOrWhiteSpace(host))
            {
                throw new ArgumentException(Resources.InvalidHostArgException, "host");
            }

            if (port < ushort.MinValue || port > ushort.MaxValue)
            {
                throw new ArgumentOutOfRangeException("port", Resources.InvalidPortRange);
            }

            // Probing the protocol needs a network round trip to the device before any
            // authenticator is chosen.
            OVReadyProtocol protocol = GetOVReadyProtocol(host, port);

            if( protocol == null)
            {
                throw new ApplicationException(string.Format(Resources.UnableToGetProtocolFmt, host + ":" + port));
            }

            OVReadySDK.Security.IAuthenticationRequester authenticator = null;

            // The first authenticator in the caller's order that the device supports wins,
            // whatever order the device lists its methods in.
            foreach( IAuthenticationRequester possibleAuthenticator in possibleAuthenticators)
            {
                AuthenticationTypes authType = AuthenticationTypes.None;
                // Only the three known requester types map to an authentication type; any other
                // implementation aborts the whole selection.
                if (possibleAuthenticator is OVReadySDK.Security.BasicAuthenticationRequester)
                {
                    authType = AuthenticationTypes.Basic;
                }
                else if (possibleAuthenticator is OVReadySDK.Security.OVSimpleAuthenticationRequester)
                {
                    authType = AuthenticationTypes.OVSimple;
                }
                else if (possibleAuthenticator is OVReadySDK.Security.NullAuthenticationRequester)
                {
                    authType = AuthenticationTypes.None;
                }
                else
                {
                    throw new ApplicationException(string.Format(Resources.InvalidAuthenticatorTypeFmt, possibleAuthenticator.GetType()));
                }
                        
                // A device listing no authentication methods accepts only the null requester;
                // other candidates are skipped rather than rejected.
                if( protocol.SupportedAuthentications.Length == 0)
                {
                    if (authType == AuthenticationTypes.None && protocol.SupportedAuthentications.Length == 0)
                    {
                        authenticator = possibleAuthenticator;
                        break;
                    }
                    continue;
                }
                   
                foreach( AuthenticationTypes full in protocol.SupportedAuthentications )
                {
                    // This break leaves only the inner loop; the check below stops the outer one.
                    if (full == authType)
                    {                        
                        authenticator = possibleAuthenticator;
                        break;
                    }
                }

                if(authenticator != null)
                {
                    break;
                }
            }

            if(authenticator == null)
            {
                throw new ApplicationException(Resources.UnableToAuthenticate);
            }

            // The chosen requester is handed to the single-authenticator overload, which checks
            // host and port a second time.
            return CreateDeviceProxy(host, port, authenticator, isSecureConnectionPreferred);
        }
    }
}

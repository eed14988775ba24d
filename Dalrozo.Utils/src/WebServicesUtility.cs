/*
 * Looks up the system-configured proxy for a service address and wraps it as a WebProxy that sends
 * the current user's default credentials. Both methods return null when no proxy applies.
 */
using System;
using System.Net;


namespace Dalrozo.Utils
{
    public static class WebServicesUtility
    {
        public static Uri GetProxyAddress(Uri serviceUri)
        {
            IWebProxy systemProxy = WebRequest.GetSystemWebProxy();
            if (systemProxy != null)
            {
                Uri proxyAddress;
                if (!systemProxy.IsBypassed(serviceUri))
                {
                    proxyAddress = systemProxy.GetProxy(serviceUri);
                    // GetProxy returns the service address itself when the request goes direct, so
                    // that result is treated as no proxy.
                    if (proxyAddress != null && !proxyAddress.Equals(serviceUri))
                        return proxyAddress;
                }
            }
            return null;
        }
        public static IWebProxy GetWebProxy(Uri serviceUri)
        {
            Uri proxyAddress = GetProxyAddress(serviceUri);
            if (proxyAddress == null)
                return null;
            return new WebProxy(proxyAddress) { UseDefaultCredentials = true };
        }
    }
}

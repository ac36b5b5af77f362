using System;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace CTUtility
{
    internal static class X509Certificate2Extension
    {
        /// <summary>
        /// Sets the PIN code for the X509Certificate2 stored in the Microsoft CAPI.
        /// </summary>
        /// <param name="certificate">The X509Certificate2.</param>
        /// <param name="pin">The PIN code.</param>
        /// <exception cref="ArgumentNullException">certificate</exception>
        /// <exception cref="Win32Exception">If an error occurs while setting the property on particular certificate.</exception>
        public static void SetPinForPrivateKey(this X509Certificate2 certificate, string pin)
        {
            if (certificate == null)
            {
                throw new ArgumentNullException("certificate");
            }
            RSACryptoServiceProvider rsa = (RSACryptoServiceProvider)certificate.PrivateKey;
            // Obtain the handle to context of certificate keys.
            IntPtr providerContext = IntPtr.Zero;
            // The PIN goes to CAPI as a null-terminated string.
            byte[] pinNumberBytes = Encoding.ASCII.GetBytes(pin + "\0");
            bool acquireResult = SafeNativeMethods.CryptAcquireContext(ref providerContext, rsa.CspKeyContainerInfo.KeyContainerName, rsa.CspKeyContainerInfo.ProviderName, rsa.CspKeyContainerInfo.ProviderType, SafeNativeMethods.CryptContextFlags.Silent);
            var acquireError = Marshal.GetLastWin32Error();
            if (!acquireResult)
            {
                throw new Win32Exception(acquireError);
            }

            // Setting the PIN.
            var result = SafeNativeMethods.CryptSetProvParam(providerContext, SafeNativeMethods.CryptParameter.KeyExchangePin, pinNumberBytes, 0);
            var paramError = Marshal.GetLastWin32Error();
            if (!result)
            {
                throw new Win32Exception(paramError);
            }

            // Attaching the provider with the certificate.
            var propertyResult = SafeNativeMethods.CertSetCertificateContextProperty(certificate.Handle, SafeNativeMethods.CertificateProperty.CryptoProviderHandle, 0, providerContext);
            var propertyError = Marshal.GetLastWin32Error();
            if (!propertyResult)
            {
                throw new Win32Exception(propertyError);
            }
        }
    }
}

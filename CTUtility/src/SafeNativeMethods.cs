/*
 * Declares the three Windows CAPI functions and the flag, parameter and property values they take.
 * Each function reports success as a Win32 BOOL marshalled to bool, and SetLastError keeps the
 * failure code so that a caller can read it with Marshal.GetLastWin32Error after a false result.
 */
using System;
using System.Runtime.InteropServices;

namespace CTUtility
{
    /// <summary>
    /// Windows CAPI declarations (advapi32, crypt32) called by
    /// X509Certificate2Extension.SetPinForPrivateKey, with their Win32 values.
    /// </summary>
    internal static class SafeNativeMethods
    {
        /// <summary>
        /// CRYPT_SILENT keeps the provider from showing any user interface, so no PIN prompt can
        /// appear.
        /// </summary>
        internal enum CryptContextFlags : uint
        {
            // CRYPT_SILENT
            Silent = 0x40
        }

        internal enum CryptParameter : uint
        {
            // PP_KEYEXCHANGE_PIN
            KeyExchangePin = 32
        }

        internal enum CertificateProperty : uint
        {
            // CERT_KEY_PROV_HANDLE_PROP_ID
            CryptoProviderHandle = 1
        }

        /// <summary>
        /// CharSet.Unicode binds to the wide-character export, so container and provider names are
        /// passed as UTF-16.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool CryptAcquireContext(ref IntPtr hProv, string pszContainer, string pszProvider, int dwProvType, CryptContextFlags dwFlags);

        [DllImport("advapi32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool CryptSetProvParam(IntPtr hProv, CryptParameter dwParam, byte[] pbData, uint dwFlags);

        [DllImport("crypt32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool CertSetCertificateContextProperty(IntPtr pCertContext, CertificateProperty dwPropId, uint dwFlags, IntPtr pvData);
    }
}

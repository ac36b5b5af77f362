/*
 * Declares two nested types for the main form. The first is a list item that carries display text,
 * a value and a short code. The second is a struct laid out to match the native shell
 * file-information record.
 */
using System;
using System.Collections.Concurrent;
using System.Data.Common;
using System.Data.OleDb;
using System.Diagnostics.Eventing.Reader;
using System.Management;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using System.Xml.Schema;

namespace CTUtility;

public partial class frmCTUtility : Form
{
    /// <summary>
    /// List controls show testo because ToString returns it, while valore and sigla stay attached
    /// to the selected item for later lookup.
    /// </summary>
    public class ItemData
    {
        public string testo;

        public string valore;

        public string sigla;

        public ItemData(string _testo, string _valore, string _sigla)
        {
            testo = _testo;
            valore = _valore;
            sigla = _sigla;
        }

        public override string ToString()
        {
            return testo;
        }
    }

    /// <summary>
    /// Sequential layout keeps the fields in declared order so the struct lines up with the native
    /// record, and CharSet.Auto picks the character width used to marshal both string buffers.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    private struct SHFILEINFO
    {
        public IntPtr hIcon;

        public int iIcon;

        public uint dwAttributes;

        /// <summary>
        /// Inline fixed buffer of 260 characters. The marshaller copies at most that many
        /// characters, and szTypeName below gets 80.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szDisplayName;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string szTypeName;
    }
}

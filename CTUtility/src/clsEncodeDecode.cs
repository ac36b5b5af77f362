/*
 * Scrambles short ASCII strings in a way that can be reversed. Encode_String pads the bytes to
 * whole 8-byte blocks, transposes each block as an 8×8 bit matrix and writes the result as
 * uppercase hex. Decode_String parses the hex and applies the same transposition, which undoes
 * itself. ToBinary supplies the eight-digit binary text both directions read bit by bit.
 */
using System;
using System.Text;
using System.Linq;

namespace CTUtility
{
    public static class clsEncodeDecode
    {
        private static byte[] ConvertToByteArray(string str, Encoding encoding)
        {
            return encoding.GetBytes(str);

        }

        private static String ToBinary(Byte[] data)
        {
            // PadLeft keeps the leading zeros, so each byte is exactly eight digits and the
            // Substring(k2, 1) reads find a bit at every position.
            return string.Join("|", data.Select(byt => Convert.ToString(byt, 2).PadLeft(8, '0')));
        }

        public static String Encode_String(String Decode)
        {
            int lunghezza = 0;
            /* CALCOLA LUNGHEZZA PER EVITARE CHE CI SIANO 0 INVALIDANTI SULLA STRINGA
             * SE LUNGO MENO DI 8 CHARS SARA' DI 8 CHARS IN MAX.
             * SE LUNGO + DI 8 ARROTONDERA' IN ECCESSO NELLA PROSSIMA UNITA'
             */
            if (Decode.Length <= 8)
            {
                lunghezza = 8;
            }
            else
            {
                lunghezza = (Decode.Length / 8 + 1) * 8;
            }

            // The 80-slot buffer caps lunghezza at 80, so inputs of up to 79 characters fit.
            // Inputs of 80 or more give 88 and throw IndexOutOfRangeException.
            string[] s = new string[80];
            // Encoding.ASCII turns any non-ASCII character into '?' before encoding.
            string[] strAppoggioBin = ToBinary(ConvertToByteArray(Decode, Encoding.ASCII)).Split('|');

            for (int k = 0; k < lunghezza; k++)
            {
                if (k < strAppoggioBin.Length)
                {
                    s[k] = strAppoggioBin[k];
                }
                else
                {
                    s[k] = "00000000";
                }
            }

            string[] c = new string[80];
            string strFinale = "";
            for (int k1 = 0; k1 < lunghezza; k1 += 8)
            {
                int j = 0;
                // Output byte k2 of a block collects bit k2, most significant first, from each of
                // the block's 8 input bytes. 'A' (01000001) padded with seven zero bytes sets only
                // columns 1 and 7, giving 0080000000000080.
                for (int k2 = 0; k2 < 8; k2++)
                {
                    string strResultRecord = "";
                    for (int i = k1; i < k1 + 8; i++)
                    {
                        if (!String.IsNullOrEmpty(s[i].Substring(k2, 1)))
                        {
                            strResultRecord = strResultRecord + s[i].Substring(k2, 1);
                        }
                        else
                        {
                            strResultRecord = strResultRecord + "0";
                        }
                    }

                    j = j + 1;
                    c[j] = strResultRecord;
                    int intAppoggio = Convert.ToInt32(strResultRecord, 2);
                    string strAppoggio = intAppoggio.ToString("X");
                    // Padding to two hex digits makes each output byte a fixed-width pair, which
                    // Decode_String's two-character Substring relies on.
                    if (strAppoggio.Length < 2)
                    {
                        strAppoggio = "0" + strAppoggio;
                    }

                    strFinale = strFinale + strAppoggio;
                }
            }

            return strFinale;
        }

        public static String Decode_String(String Encode)
        {
            // The buffer holds 80 bytes, so an Encode longer than 160 hex characters throws; an
            // odd length throws in Substring.
            Byte[] mybytes = new Byte[80];
            string[] strAppoggioBin;
            string[] s = new string[80];
            int count = 0;
            for (int k = 0; k < Encode.Length; k += 2)
            {
                mybytes[count] = Convert.ToByte(Convert.ToInt32(Encode.Substring(k, 2), 16));
                count++;
            }

            string strFinale = "";
            // ToBinary runs over the whole 80-byte buffer, so every slot past count is a zero
            // byte.
            strAppoggioBin = ToBinary(mybytes).Split('|');

            int totale = count;
            for (int k = 0; k < totale; k += 8)
            {
                count = 0;
                for (int k2 = 0; k2 < 8; k2++)
                {
                    string strResultRecord = "";

                    for (int k1 = k; k1 < k + 8; k1++)
                    {
                        if (!String.IsNullOrEmpty(strAppoggioBin[k1].Substring(k2, 1)))
                        {
                            strResultRecord = strResultRecord + strAppoggioBin[k1].Substring(k2, 1);
                        }
                        else
                        {
                            strResultRecord = strResultRecord + "0";
                        }
                    }

                    count = count + 1;
                    s[count] = strResultRecord;

                    int intAppoggio = Convert.ToInt32(strResultRecord, 2);
                    // Padding zero bytes come back as NUL characters and are not trimmed, so
                    // decoding 0080000000000080 gives 'A' followed by seven NULs.
                    strFinale = strFinale + ((char)intAppoggio).ToString();
                }
            }

            return strFinale;
        }
    }
}

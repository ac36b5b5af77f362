/*
 * Checks two static helpers: codice fiscale validation by its check letter, and a PIN encode and
 * decode round trip.
 */
using Xunit;

namespace CTUtility.Tests
{
    public class MainTest
    {
        [Theory]
        [InlineData("RSSMRA85T10A562S", true)]
        [InlineData("RSSMRA85T10A562T", false)]
        public void CodiceFiscaleControllatoDallaLetteraDiControllo(string codice, bool valido)
        {
            Assert.Equal(valido, clsMain.Controlla_Codice_Fiscale(codice));
        }

        [Theory]
        [InlineData("12345")]
        [InlineData("123456789")]
        public void CodicePinCodificatoETornatoUguale(string pin)
        {
            string codificato = clsEncodeDecode.Encode_String(pin);

            Assert.NotEqual(pin, codificato);
            // The decoded text may carry trailing NUL padding, so it is trimmed before the
            // comparison.
            Assert.Equal(pin, clsEncodeDecode.Decode_String(codificato).TrimEnd('\0'));
        }
    }
}

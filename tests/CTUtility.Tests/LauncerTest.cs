/*
 * Runs Launcer.exe from the test output folder as a separate process through Aiuti.Esegui, then
 * checks its exit code, its console output and the Launcer.log beside it. Tests that read the log
 * delete it first, so they see only the entries from their own run.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace CTUtility.Tests
{
    public class LauncerTest
    {
        private static readonly string cartella = AppDomain.CurrentDomain.BaseDirectory;
        private static readonly string launcer = Path.Combine(cartella, "Launcer.exe");
        private static readonly string log = Path.Combine(cartella, "Launcer.log");

        /// <summary>
        /// With no arguments the launcher prints its usage, and with three it reports a wrong
        /// count; both must end with exit code 1.
        /// </summary>
        [Theory]
        [InlineData("", "Launcer program_to_launch [arguments]")]
        [InlineData("uno due tre", "Launcer - Wrong number of parameters")]
        public void NumeroDiParametriSbagliatoEsceConCodiceUno(string argomenti, string messaggio)
        {
            Process processo = Aiuti.Esegui(launcer, argomenti);

            Assert.Equal(1, processo.ExitCode);
            Assert.Contains(messaggio, processo.StandardOutput.ReadToEnd());
        }

        [Fact]
        public void ProgrammaLanciatoScriveLaSuaUscitaNelLog()
        {
            File.Delete(log);

            // The first argument is the program to start, and the quoted text is passed on to it.
            Process processo = Aiuti.Esegui(launcer, "/bin/echo \"ciao dal programma\"");

            Assert.Equal(0, processo.ExitCode);
            string testo = File.ReadAllText(log);
            // Carriage returns are removed, so the match holds with either line ending.
            Assert.Contains("StandardOutput : Launcer.exe\nciao dal programma", testo.Replace("\r", ""));
            Assert.Contains("StandardError : Launcer.exe", testo);
        }

        [Fact]
        public void ProgrammaCheRiempieLoStandardErrorNonBloccaIlLauncer()
        {
            File.Delete(log);

            // The child writes one megabyte to standard error before printing "fatto"; a pipe
            // buffer holds far less, so the child finishes only if the launcher keeps reading
            // standard error while it runs.
            Process processo = Aiuti.Esegui(launcer, "/bin/sh \"-c 'yes errore | head -c 1000000 >&2; echo fatto'\"");

            Assert.True(processo.HasExited);
            Assert.Contains("StandardOutput : Launcer.exe\nfatto", File.ReadAllText(log).Replace("\r", ""));
        }

        [Fact]
        public void LancioFallitoRegistratoConHResultEMessaggio()
        {
            File.Delete(log);

            Process processo = Aiuti.Esegui(launcer, "/cartella/inesistente/programma");

            Assert.Equal(1, processo.ExitCode);
            string testo = File.ReadAllText(log);
            // The log entry holds a negative HResult and the message, then the program path, then
            // Main.
            Assert.Matches(@"-\d+ .+\n/cartella/inesistente/programma\nMain", testo.Replace("\r", ""));
        }
    }
}

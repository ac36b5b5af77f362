/*
 * Runs one program named on the command line, optionally with one argument string, hidden and with
 * its output captured, then appends what it printed to a log file. Main chooses by argument count:
 * none or more than two print a message and exit with code 1, while one or two start the process
 * and log each output stream through Scrivi_Log. Any exception while starting or reading is logged
 * and ends with exit code 1.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
namespace Launcer;

internal class Program {
    private static void Main(string[] args) {
        var nrParam = args.Length;
        switch (nrParam) {
            case 0:
                // visualizza come utilizzare
                Console.WriteLine("Launcer program_to_launch [arguments]");
                Environment.Exit(1);
                break;
            case 1:
                using (var p = new Process()) {
                    try {
                        p.StartInfo.UseShellExecute = false;
                        p.StartInfo.Verb = "runas";
                        p.StartInfo.FileName = args[0];
                        p.StartInfo.CreateNoWindow = true;
                        p.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                        p.StartInfo.RedirectStandardOutput = true;
                        p.StartInfo.RedirectStandardError = true;
                        _ = p.Start();
                        // Standard error is read alongside standard output, so a program that fills
                        // either stream doesn't wait on the other. Each read returns only when the
                        // program closes that stream.
                        var errore = p.StandardError.ReadToEndAsync();
                        // Output is logged before standard error, each as its own timestamped
                        // entry; an empty stream still writes an entry holding the timestamp,
                        // label and "Main".
                        Scrivi_Log("StandardOutput : Launcer.exe", p.StandardOutput.ReadToEnd(), "Main");
                        Scrivi_Log("StandardError : Launcer.exe", errore.Result, "Main");
                    }
                    catch (Exception e) {
                        // A launch failure is logged with its HResult and message, followed by the
                        // program name that failed; exit code 1 tells the calling batch job.
                        Scrivi_Log($"{e.HResult} {e.Message}", args[0], "Main");
                        Environment.Exit(1);
                    }
                }
                break;
            case 2:
                using (var p = new Process()) {
                    try {
                        p.StartInfo.UseShellExecute = false;
                        p.StartInfo.Verb = "runas";
                        p.StartInfo.FileName = args[0];
                        // args[1] is passed as one command-line string, so several arguments for
                        // the child must reach Launcer quoted together as a single argument.
                        p.StartInfo.Arguments = args[1];
                        p.StartInfo.CreateNoWindow = true;
                        p.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                        p.StartInfo.RedirectStandardOutput = true;
                        p.StartInfo.RedirectStandardError = true;
                        _ = p.Start();
                        var errore = p.StandardError.ReadToEndAsync();
                        Scrivi_Log("StandardOutput : Launcer.exe", p.StandardOutput.ReadToEnd(), "Main");
                        Scrivi_Log("StandardError : Launcer.exe", errore.Result, "Main");
                    }
                    catch (Exception e) {
                        // Unlike the one-argument path, the logged command joins the program and
                        // its arguments with a space.
                        Scrivi_Log($"{e.HResult} {e.Message}", $"{args[0]} {args[1]}", "Main");
                        Environment.Exit(1);
                    }
                }
                break;
            default:
                //Valore dell'argomento non corretto
                Console.WriteLine("Launcer - Wrong number of parameters");
                Environment.Exit(1);
                break;
        }
    }
    public static void Scrivi_Log(string messaggio, string errore, string posizione) {
        // Milliseconds follow a colon rather than a dot, for example 14:05:09:123.
        string riga = DateTime.Now.ToString("yyyy-MM-dd HH':'mm':'ss':'fff") + Environment.NewLine;
        // The log sits in the startup folder and is named after the product; opening with append
        // set to true creates it on first use.
        string logfile = Application.StartupPath + @"\" + Application.ProductName + ".log";
        // Null or empty parts are skipped, so an entry holds the timestamp plus only the lines
        // actually given.
        if (!string.IsNullOrEmpty(messaggio)) {
            riga += messaggio + Environment.NewLine;
        }
        if (!string.IsNullOrEmpty(errore)) {
            riga += errore + Environment.NewLine;
        }
        if (!string.IsNullOrEmpty(posizione)) {
            riga += posizione + Environment.NewLine;
        }
        using StreamWriter sw = new StreamWriter(logfile, true);
        // WriteLine adds one more newline after the last part's own, leaving a blank line between
        // entries.
        sw.WriteLine(riga);
    }
}

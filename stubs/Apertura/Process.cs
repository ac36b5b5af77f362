// Stand-in for the desktop's shell execute, which Debian's Mono 6.8 lacks: there Process.Start of an
// address or a document throws and takes the program down. It holds only the Process members that
// CTUtility calls, internal and in the global namespace, so that they take the place of the names
// that `using System.Diagnostics` imports. Start hands the address or the file to xdg-open as one
// argument, without a shell and without waiting for it; a file goes by its real path, since the
// program's backslashes are resolved by MONO_IOMAP for the program only. GetProcessesByName hands
// on to System.Diagnostics.Process, so the single-copy check of Program.Main stays as it is.
using System.IO;

internal static class Process
{
    public static System.Diagnostics.Process Start(string fileName)
    {
        if (File.Exists(fileName))
        {
            fileName = fileName.Replace('\\', '/');
        }
        return System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("xdg-open", "\"" + fileName.Replace("\"", "\\\"") + "\"") { UseShellExecute = false });
    }

    public static System.Diagnostics.Process[] GetProcessesByName(string processName)
    {
        return System.Diagnostics.Process.GetProcessesByName(processName);
    }
}

// Stand-in for the maker's update server (ssaggiornamento.aspx), which frmAggiornamento asks for
// the newest version: it answers "version|download address" from the data file aggiornamento.txt.
using System.IO;
using System.Text;

namespace Server
{
    internal static class Aggiornamenti
    {
        public static void Rispondi(System.Net.HttpListenerContext contesto, string cartellaDati)
        {
            string ultima = File.ReadAllText(Path.Combine(cartellaDati, "aggiornamento.txt"), Encoding.UTF8).Trim();
            Programma.Scrivi(contesto, 200, ultima, "text/plain");
        }
    }
}

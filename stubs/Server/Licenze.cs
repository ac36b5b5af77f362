// Stand-in for the maker's licence server (ssreleaser.aspx), which frmInizializzazione asks for a
// demo licence: it always refuses, so no licence number or activation code ever comes from here.
namespace Server
{
    internal static class Licenze
    {
        public static void Rispondi(System.Net.HttpListenerContext contesto)
        {
            Programma.Scrivi(contesto, 403, "Licenza non concessa.", "text/plain");
        }
    }
}

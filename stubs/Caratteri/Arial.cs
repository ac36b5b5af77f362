// Stand-in for the Windows font "Arial", which PDFsharp can't find under Mono: a font resolver that
// gives "Arial" (regular and bold, the faces clsReportFascicolo uses) the faces of Liberation Sans,
// Arial's metric twin, from Debian's fonts-liberation. A module initializer registers it when
// CTUtility loads, before any report is drawn.
using System.IO;
using PdfSharp.Fonts;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

internal sealed class CaratteriArial : IFontResolver
{
    private const string Cartella = "/usr/share/fonts/truetype/liberation/";

    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Registra()
    {
        GlobalFontSettings.FontResolver = new CaratteriArial();
    }

    public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
    {
        if (!familyName.Equals("Arial", System.StringComparison.OrdinalIgnoreCase))
        {
            return null;
        }
        return new FontResolverInfo(bold ? "LiberationSans-Bold" : "LiberationSans-Regular");
    }

    public byte[] GetFont(string faceName)
    {
        return File.ReadAllBytes(Cartella + faceName + ".ttf");
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PdfSharp.Fonts;

namespace PrjPrinter
{
    /// <summary>
    /// Font resolver for PDFsharp 6 (PDF bills): it finds the requested font among the machine's
    /// TrueType files (Windows\Fonts, /usr/share/fonts, ~/.fonts). A family that is not installed is
    /// printed with DejaVu: serif faces for Times/Roman/Serif names, mono for Courier/Mono/Draft names,
    /// sans for the rest.
    /// </summary>
    public class PdfFontResolver : IFontResolver
    {
        private static readonly object sync = new object();
        private static Dictionary<string, string> files;

        /// <summary>Sets this resolver for PDFsharp once per process.</summary>
        public static void Register()
        {
            lock (sync)
            {
                if (GlobalFontSettings.FontResolver == null)
                {
                    GlobalFontSettings.FontResolver = new PdfFontResolver();
                }
            }
        }

        private static Dictionary<string, string> Files
        {
            get
            {
                lock (sync)
                {
                    if (files == null)
                    {
                        files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        string[] folders =
                        {
                            Environment.GetFolderPath(Environment.SpecialFolder.Fonts),
                            "/usr/share/fonts",
                            "/usr/local/share/fonts",
                            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".fonts")
                        };
                        foreach (string folder in folders.Where(f => !string.IsNullOrEmpty(f) && Directory.Exists(f)))
                        {
                            foreach (string file in Directory.GetFiles(folder, "*.*", SearchOption.AllDirectories)
                                .Where(f => f.EndsWith(".ttf", StringComparison.OrdinalIgnoreCase)))
                            {
                                string key = Path.GetFileNameWithoutExtension(file).Replace(" ", "").Replace("_", "").ToLowerInvariant();
                                if (!files.ContainsKey(key))
                                {
                                    files.Add(key, file);
                                }
                            }
                        }
                    }
                    return files;
                }
            }
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            string family = (familyName ?? "").Replace(" ", "").ToLowerInvariant();
            string face = FindFace(family, bold, italic);
            if (face == null)
            {
                string fallback = "dejavusans";
                if (family.Contains("times") || family.Contains("roman") || family.Contains("serif") || family.Contains("georgia"))
                {
                    fallback = "dejavuserif";
                }
                else if (family.Contains("courier") || family.Contains("mono") || family.Contains("draft") || family.Contains("cpi"))
                {
                    fallback = "dejavusansmono";
                }
                face = FindFace(fallback, bold, italic) ?? FindFace("dejavusans", false, false) ?? Files.Keys.FirstOrDefault();
            }
            return face == null ? null : new FontResolverInfo(face);
        }

        private static string FindFace(string family, bool bold, bool italic)
        {
            string[] suffixes;
            if (bold && italic)
                suffixes = new[] { "-bolditalic", "-boldoblique", "bi", "z" };
            else if (bold)
                suffixes = new[] { "-bold", "bd", "b" };
            else if (italic)
                suffixes = new[] { "-italic", "-oblique", "i" };
            else
                suffixes = new[] { "", "-regular", "-book" };
            foreach (string suffix in suffixes)
            {
                if (Files.ContainsKey(family + suffix))
                {
                    return family + suffix;
                }
            }
            // The regular face when the style is not installed (PDFsharp then simulates it).
            if (bold || italic)
            {
                return FindFace(family, false, false);
            }
            return null;
        }

        public byte[] GetFont(string faceName)
        {
            string file;
            return Files.TryGetValue(faceName, out file) ? File.ReadAllBytes(file) : null;
        }
    }
}

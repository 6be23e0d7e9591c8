// Stand-in for DevExpress reporting, which no registry here serves: a plain renderer of the
// report's DataSource table, with only the members that this program calls. The first row is the
// column captions, then one row per data row. ExportToHtml writes a "<html>" line alone, a head
// with the charset and the title, and a table with one "<tr>...</tr>" line per row, text outside
// ASCII as numeric entities. Printers are devices: Print appends the same rows as text to the file
// Yazicilar/<printer>.txt beside the program (Varsayilan.txt for the default printer, "").
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace DevExpress.XtraPrinting
{
    public class HtmlExportOptions
    {
        public string CharacterSet { get; set; } = "utf-8";
        public bool RemoveSecondarySymbols { get; set; }
        public string Title { get; set; } = "";
    }
}

namespace DevExpress.XtraReports.UI
{
    public class XtraReport
    {
        public object DataSource { get; set; }
        public string DisplayName { get; set; } = "";

        public void ExportToHtml(string path, XtraPrinting.HtmlExportOptions options)
        {
            StringBuilder html = new StringBuilder();
            html.AppendLine("<html>");
            html.AppendLine("<head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=" + options.CharacterSet + "\" /><title>" + Kodla(options.Title) + "</title></head>");
            html.AppendLine("<body>");
            html.AppendLine("<p>" + Kodla(DisplayName) + "</p>");
            html.AppendLine("<table>");
            foreach (string[] satir in Satirlar())
            {
                html.AppendLine("<tr><td>" + string.Join("</td><td>", satir.Select(Kodla)) + "</td></tr>");
            }
            html.AppendLine("</table>");
            html.AppendLine("</body>");
            html.AppendLine("</html>");
            File.WriteAllText(path, html.ToString(), Encoding.GetEncoding(options.CharacterSet));
        }

        public void Print(string printerName)
        {
            string klasor = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Yazicilar");
            Directory.CreateDirectory(klasor);

            List<string> satirlar = new List<string> { DisplayName };
            satirlar.AddRange(Satirlar().Select(satir => string.Join("\t", satir)));
            satirlar.Add("");
            File.AppendAllLines(Path.Combine(klasor, (printerName == "" ? "Varsayilan" : printerName) + ".txt"), satirlar);
        }

        private IEnumerable<string[]> Satirlar()
        {
            DataTable tablo = (DataTable)DataSource;
            yield return tablo.Columns.Cast<DataColumn>().Select(c => c.Caption).ToArray();
            foreach (DataRow r in tablo.Rows)
            {
                yield return r.ItemArray.Select(d => Convert.ToString(d)).ToArray();
            }
        }

        private static string Kodla(string metin)
        {
            StringBuilder sonuc = new StringBuilder();
            foreach (char c in metin)
            {
                sonuc.Append(c > 127 || c == '<' || c == '>' || c == '&' || c == '"' ? "&#" + (int)c + ";" : c.ToString());
            }
            return sonuc.ToString();
        }
    }
}

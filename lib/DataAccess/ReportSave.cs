using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;
using Welvatro.Calculations;

namespace Welvatro.UI.DataAccess
{
    public class ReportSave
    {
        private const int LINES_PER_PAGE = 50;
        /// <summary>
        /// 10 pt Courier is 6 pt a character, so a line of 88 fits between the margins of 40 pt on
        /// a page 612 pt wide.
        /// </summary>
        private const int CHARACTERS_PER_LINE = 88;

        /// <summary>
        /// Writes the report in the format that the path's extension names: .pdf with its header,
        /// .rtf, or plain text (.txt) without the header.
        /// </summary>
        /// <param name="includeDrawing">Adds a page with the views that the drawing engine drew (PDF only).</param>
        /// <param name="onlyNoGoods">Leaves out the lines that pass.</param>
        /// <param name="includeErrors">Adds the calculation errors after the report lines.</param>
        public void ExportReport(CommonData data, string calculationErrors, string path, bool includeDrawing, bool onlyNoGoods, bool includeErrors)
        {
            string extension = Path.GetExtension(path).ToLowerInvariant();
            string report = new ReportBuilder().BuildReport(data, extension == ".pdf", onlyNoGoods, true, 0);
            if (includeErrors && !string.IsNullOrWhiteSpace(calculationErrors))
            {
                report += Environment.NewLine + "Calculation errors:" + Environment.NewLine + calculationErrors;
            }
            List<string> lines = report.Replace("\r", string.Empty).TrimEnd('\n').Split('\n').ToList();

            switch (extension)
            {
                case ".pdf":
                    File.WriteAllBytes(path, BuildPdf(lines, includeDrawing ? data.UnityInteraction.DrawingViews : null));
                    break;
                case ".rtf":
                    StringBuilder rtf = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Courier New;}}\f0\fs20" + Environment.NewLine);
                    foreach (string line in lines)
                    {
                        rtf.Append(line.Replace(@"\", @"\\").Replace("{", @"\{").Replace("}", @"\}")).Append(@"\par").Append(Environment.NewLine);
                    }
                    File.WriteAllText(path, rtf.Append('}').ToString());
                    break;
                default:
                    File.WriteAllLines(path, lines);
                    break;
            }
        }

        /// <summary>
        /// One page for every fifty lines, in a standard font so that no font needs embedding. A
        /// line too long for the page goes on in the lines after it.
        /// </summary>
        private byte[] BuildPdf(List<string> lines, List<string> drawingViews)
        {
            PdfDocumentBuilder builder = new PdfDocumentBuilder();
            PdfDocumentBuilder.AddedFont font = builder.AddStandard14Font(Standard14Font.Courier);
            List<List<string>> pages = lines.SelectMany(Wrap).Select((line, index) => new { line, index })
                .GroupBy(l => l.index / LINES_PER_PAGE, l => l.line).Select(g => g.ToList()).ToList();
            if (drawingViews != null)
            {
                pages.Add(new[] { "Drawing", string.Empty }.Concat(drawingViews.DefaultIfEmpty("No drawing was made.").SelectMany(Wrap)).ToList());
            }
            foreach (List<string> page in pages)
            {
                PdfPageBuilder pdfPage = builder.AddPage(PageSize.Letter);
                for (int i = 0; i < page.Count; i++)
                {
                    pdfPage.AddText(page[i], 10, new PdfPoint(40, 740 - i * 14), font);
                }
            }
            return builder.Build();
        }

        /// <summary>
        /// Breaks a line at its last space that fits, or where it must when a word alone is too long.
        /// </summary>
        private static IEnumerable<string> Wrap(string line)
        {
            while (line.Length > CHARACTERS_PER_LINE)
            {
                int end = line.LastIndexOf(' ', CHARACTERS_PER_LINE);
                end = end > 0 ? end : CHARACTERS_PER_LINE;
                yield return line.Substring(0, end);
                line = line.Substring(end).TrimStart();
            }
            yield return line;
        }
    }
}

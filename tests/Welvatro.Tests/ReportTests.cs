/*
 * Checks the calculation report in each of its forms: the text from ReportBuilder.BuildReport, the
 * plain text, PDF and rich text files from ReportSave.ExportReport, the HTML method diagram and
 * the per-shear-type CSV export of a project. Calculated gives a CommonData with a drawing path,
 * report dates and two report lines, one passing and one failing, which most tests extend. PDF
 * files are read back with PdfPig to check their text, page count and right margin.
 */
using System.IO;
using System.Linq;
using UglyToad.PdfPig;
using Welvatro.Calculations;
using Welvatro.Data;
using Welvatro.UI.DataAccess;
using Xunit;

namespace Welvatro.Tests
{
    public class ReportTests
    {
        /// <summary>
        /// One line passes and one fails, so a report of both counts one failing check.
        /// </summary>
        private const string OK_LINE = "Beam, clip angle bolts on support: 3 x 0.75 in. bolts (OK)";
        private const string NG_LINE = "Beam, clip angle bolts on beam web: 2 x 0.75 in. bolts (NG)";

        private static CommonData Calculated()
        {
            CommonData data = new CommonData(false);
            data.CurrentFilePath = "Frame.dsn";
            data.Preferences.ReportSettings = new ReportSettings { Value_CalcDate = "2026-01-02", Value_ProjectDate = "2025-12-01" };
            data.DetailReportLineList.Add(new ReportLine { LineString = OK_LINE });
            data.DetailReportLineList.Add(new ReportLine { LineString = NG_LINE });
            return data;
        }

        [Fact]
        public void ReportHasTheHeaderOfItsSettingsTheLinesAndTheCountOfNoGoods()
        {
            // The first flag adds the header, the second keeps only failing lines, the third adds
            // the closing summary, and the number is the position where the lines start.
            string report = new ReportBuilder().BuildReport(Calculated(), true, false, true, 0);

            Assert.Contains("Drawing: Frame.dsn", report);
            Assert.Contains("Project date: 2025-12-01", report);
            Assert.Contains("Calc date: 2026-01-02", report);
            // The lines keep their list order.
            Assert.True(report.IndexOf(OK_LINE) < report.IndexOf(NG_LINE));
            Assert.Contains("Checks that fail: 1", report);
        }

        [Fact]
        public void ReportCanLeaveOutTheHeaderThePassingLinesAndTheLinesBeforeItsStart()
        {
            CommonData data = Calculated();
            data.DetailReportLineList.Add(new ReportLine { LineString = "Brace1, brace to gusset bolts (OK)" });

            string noGoods = new ReportBuilder().BuildReport(data, false, true, false, 0);
            // Starting at 2 drops OK_LINE and NG_LINE and keeps only the Brace1 line. That line
            // passes, so the summary reads All checks pass.
            string fromSecond = new ReportBuilder().BuildReport(data, false, false, true, 2);

            // With no header, no summary and only failing lines, NG_LINE is all that remains.
            Assert.Equal(NG_LINE, noGoods.Trim());
            Assert.DoesNotContain(NG_LINE, fromSecond);
            Assert.Contains("Brace1, brace to gusset bolts (OK)", fromSecond);
            Assert.Contains("All checks pass.", fromSecond);
        }

        [Fact]
        public void TextReportHoldsTheLinesAndTheCalculationErrorsButNoHeader()
        {
            string path = Path.Combine(TestData.NewFolder(), "Frame.txt");

            // The second argument is the calculation error text, which follows a Calculation
            // errors heading. With the fourth argument false, no header is written.
            new ReportSave().ExportReport(Calculated(), "Column, column splice bolts: no bolt size or count.", path, false, false, true);

            string text = File.ReadAllText(path);
            Assert.Contains(OK_LINE, text);
            Assert.Contains(NG_LINE, text);
            Assert.Contains("Calculation errors:", text);
            Assert.Contains("column splice bolts: no bolt size or count.", text);
            Assert.DoesNotContain("Calc date", text);
        }

        [Fact]
        public void PdfReportHoldsTheHeaderTheLinesAndTheDrawing()
        {
            CommonData data = Calculated();
            // The drawing view goes on a page after the report, which makes it the second of two
            // pages.
            data.UnityInteraction.DrawingViews.Add("Beam: W16X26, depth 15.7 in.");
            string path = Path.Combine(TestData.NewFolder(), "Frame.pdf");

            new ReportSave().ExportReport(data, string.Empty, path, true, false, true);

            using (PdfDocument pdf = PdfDocument.Open(path))
            {
                string text = string.Join("\n", pdf.GetPages().Select(p => p.Text));
                Assert.Contains("Calc date: 2026-01-02", text);
                Assert.Contains(NG_LINE, text);
                Assert.Equal(2, pdf.NumberOfPages);
                Assert.Contains("Beam: W16X26, depth 15.7 in.", pdf.GetPage(2).Text);
            }
        }

        [Fact]
        public void PdfLinesTooLongForThePageGoOnInTheNextLine()
        {
            CommonData data = Calculated();
            // This line is too long for one PDF line, so it must wrap while its tail still appears
            // on the page.
            data.DetailReportLineList.Add(new ReportLine { LineString = "Beam, clip angle bolts on support: 3 x 0.75 in. bolts, bolt shear Rn/Omega = 35.78 kips < 40.00 kips (NG)" });
            string path = Path.Combine(TestData.NewFolder(), "Frame.pdf");

            new ReportSave().ExportReport(data, string.Empty, path, false, false, true);

            using (PdfDocument pdf = PdfDocument.Open(path))
            {
                UglyToad.PdfPig.Content.Page page = pdf.GetPage(1);
                // Every glyph must end at least 40 points from the right page edge, with 0.01
                // allowed for rounding.
                Assert.All(page.Letters, l => Assert.True(l.EndBaseLine.X <= page.Width - 40 + 0.01));
                Assert.Contains("40.00 kips (NG)", page.Text);
            }
        }

        [Fact]
        public void RichTextReportEscapesItsLines()
        {
            CommonData data = Calculated();
            // Braces and backslashes are RTF control characters, so each must get a backslash
            // before it, and each line ends in \par.
            data.DetailReportLineList.Add(new ReportLine { LineString = @"Gusset1 {a}\b (OK)" });
            string path = Path.Combine(TestData.NewFolder(), "Frame.rtf");

            new ReportSave().ExportReport(data, string.Empty, path, false, false, true);

            string rtf = File.ReadAllText(path);
            Assert.StartsWith(@"{\rtf1", rtf);
            Assert.Contains(NG_LINE + @"\par", rtf);
            Assert.Contains(@"Gusset1 \{a\}\\b (OK)\par", rtf);
            Assert.EndsWith("}", rtf);
        }

        [Fact]
        public void MethodDiagramListsEachMethodCallUnderItsMember()
        {
            CommonData data = Calculated();
            // The line holds angle brackets that must become &lt; and &gt; in the HTML, as must
            // the > in the call path.
            data.ReportMethodList.Add(new MethodCall { CallingMember = "Beam", CallingMethodListFormatted = "RunCalculations > ", LineString = "CheckBoltShear <web>" });
            data.ReportMethodList.Add(new MethodCall { CallingMember = "Brace1", CallingMethodListFormatted = "RunCalculations > CheckBoltShear > ", LineString = "Brace1 (NG)" });

            // The calls are grouped under an h2 heading for each CallingMember, with the call path
            // in a code element before the line.
            string html = new VisualOutputBuilder().BuildMethodFlowDiagram(data);

            Assert.Contains("<h2>Beam</h2>", html);
            Assert.Contains("<li><code>RunCalculations &gt; </code> CheckBoltShear &lt;web&gt;</li>", html);
            Assert.Contains("<h2>Brace1</h2>", html);
            Assert.Contains("Brace1 (NG)</li>", html);
        }

        [Fact]
        public void CsvExportWritesOneFilePerShearTypeWithARowForEachSelectedConnection()
        {
            ProjectConnection first = TestData.BeamConnection("B1", ESteelCode.AISC360, EShearCarriedBy.ClipAngle);
            // The comma in this name would split the field unless quoted; every name is written in
            // quotes.
            ProjectConnection second = TestData.BeamConnection("B2, end", ESteelCode.AISC360, EShearCarriedBy.ClipAngle);
            ProjectConnection splice = new ProjectConnection { Name = "S1", ConnectionType = EJointConfiguration.ColumnSplice };
            ProjectConnection notSelected = TestData.BeamConnection("B3", ESteelCode.AISC360, EShearCarriedBy.ClipAngle);
            first.IsSelected = second.IsSelected = splice.IsSelected = true;
            second.NumberOfNoGoods = 2;
            string folder = TestData.NewFolder();

            // No file named Tower.csv is written; its name serves as the stem for one file per
            // shear type.
            new ReportCSV().ProjectExportCSV(TestData.DataWith(first, second, splice, notSelected), Path.Combine(folder, "Tower.csv"));

            // B3 is not selected, so it adds no row. S1's row goes to Tower_None.csv.
            Assert.Equal(new[] { "Tower_ClipAngle.csv", "Tower_None.csv" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f));
            string[] clipAngle = File.ReadAllLines(Path.Combine(folder, "Tower_ClipAngle.csv"));
            // The file holds a header row followed by rows for B1 and B2.
            Assert.Equal(3, clipAngle.Length);
            // The rows begin with name, configuration, steel code, calc mode and no-goods; ASD is
            // the calc mode these connections were left with.
            Assert.StartsWith("\"B1\",BeamToColumn,AISC360,ASD,0,", clipAngle[1]);
            Assert.StartsWith("\"B2, end\",BeamToColumn,AISC360,ASD,2,", clipAngle[2]);
            Assert.StartsWith("\"S1\",ColumnSplice", File.ReadAllLines(Path.Combine(folder, "Tower_None.csv"))[1]);
        }
    }
}

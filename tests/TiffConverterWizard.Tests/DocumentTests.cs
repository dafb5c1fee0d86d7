/*
 * Checks that converting a two-frame scan gives one output document per saving type, with each
 * page or sheet holding one frame's image, by reading the files back with PdfPig, NPOI or a regex.
 * Each test converts through TestFiles.ConvertScan with a saving-type index (0 PDF, 1 docx, 2
 * docm, 3 xlsx, 4 HTML, as the expected names show) and opens the result in the returned folder.
 * WindowTests.FileNames is compared to a single name, so any extra file fails the test.
 */
using NPOI.XSSF.UserModel;
using NPOI.XWPF.UserModel;
using System.IO;
using System.Text.RegularExpressions;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;
using Xunit;

namespace TiffConverterWizard.Tests
{
    public class DocumentTests
    {
        [Fact]
        public void PdfHasOnePageOfTheFramesSizePerFrame()
        {
            string output = TestFiles.ConvertScan(0);

            using (PdfDocument pdf = PdfDocument.Open(Path.Combine(output, "scan.pdf")))
            {
                Assert.Equal(2, pdf.NumberOfPages);
                for (int page = 0; page < 2; page++)
                {
                    // PdfPig numbers pages from 1, so the zero-based loop index is shifted.
                    Page pdfPage = pdf.GetPage(page + 1);
                    Assert.Equal(TestFiles.Pages[page][0], pdfPage.Width);
                    Assert.Equal(TestFiles.Pages[page][1], pdfPage.Height);
                    // Assert.Single fails if a page has no image or more than one, and the image's
                    // sample width must equal the page width.
                    Assert.Equal(TestFiles.Pages[page][0], Assert.Single(pdfPage.GetImages()).WidthInSamples);
                }
            }
        }

        [Fact]
        public void PdfOfAFileThatIsNoImageThrowsAndWritesNothing()
        {
            string input = TestFiles.NewFolder(), output = TestFiles.NewFolder();
            // Plain text under a .tif name gives a file that exists but cannot be decoded as an
            // image.
            File.WriteAllText(Path.Combine(input, "bad.tif"), "not an image");

            using (MainWindow window = new MainWindow())
            {
                // The path is joined with a backslash, so this call expects Windows-style
                // separators.
                Assert.Throws<IOException>(() => window.ConvertFile(0, 0, output, input + "\\" + "bad.tif"));
            }
            // An empty folder after the throw shows that no partial PDF was left behind.
            Assert.Empty(WindowTests.FileNames(output));
        }

        [Theory]
        [InlineData(1, "docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml")]
        [InlineData(2, "docm", "application/vnd.ms-word.document.macroEnabled.main+xml")]
        public void WordDocumentHoldsEveryPageImage(int iSavingType, string extension, string contentType)
        {
            string output = TestFiles.ConvertScan(iSavingType);

            Assert.Equal(new[] { "scan." + extension }, WindowTests.FileNames(output));
            using (FileStream stream = File.OpenRead(Path.Combine(output, "scan." + extension)))
            {
                XWPFDocument word = new XWPFDocument(stream);
                Assert.Equal(2, word.AllPictures.Count);
                // The docx and docm cases differ only in the main part's content type, so that
                // type is what tells the two formats apart.
                Assert.Equal(contentType, word.GetPackagePart().ContentType);
            }
        }

        [Fact]
        public void WorkbookHasASheetWithItsImagePerPage()
        {
            string output = TestFiles.ConvertScan(3);

            Assert.Equal(new[] { "scan.xlsx" }, WindowTests.FileNames(output));
            using (FileStream stream = File.OpenRead(Path.Combine(output, "scan.xlsx")))
            {
                XSSFWorkbook workbook = new XSSFWorkbook(stream);
                Assert.Equal(2, workbook.NumberOfSheets);
                for (int page = 0; page < 2; page++)
                {
                    // Exactly one shape in each sheet's drawing means each page's image went to
                    // its own sheet.
                    Assert.Single(((XSSFSheet)workbook.GetSheetAt(page)).GetDrawingPatriarch().GetShapes());
                }
            }
        }

        [Fact]
        public void HtmlCarriesEveryPageImage()
        {
            string output = TestFiles.ConvertScan(4);

            Assert.Equal(new[] { "scan.html" }, WindowTests.FileNames(output));
            string html = File.ReadAllText(Path.Combine(output, "scan.html"));
            // Only inline base64 PNG or JPEG sources are counted, so two matches mean both pages
            // are embedded in the HTML itself.
            Assert.Equal(2, Regex.Matches(html, "<img src=\"data:image/(png|jpeg);base64,").Count);
        }
    }
}

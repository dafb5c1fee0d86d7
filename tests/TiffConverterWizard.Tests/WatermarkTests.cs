/*
 * Checks that the last argument of ConvertInWindow puts a watermark on converted output. One test
 * reads the PDF produced when the third argument is 0 and looks for the word on every page. The
 * other converts the same TIFF with 8, once without the flag and once with it, and compares the
 * centre pixel of matching PNG pages.
 */
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using System.IO;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;
using Xunit;

namespace TiffConverterWizard.Tests
{
    public class WatermarkTests
    {
        [Fact]
        public void CheckedWatermarkMarksEveryPdfPage()
        {
            string input = TestFiles.NewFolder(), output = TestFiles.NewFolder();
            TestFiles.MakeTiff(Path.Combine(input, "scan.tif"));

            Assert.Equal("Done", TestFiles.ConvertInWindow(input, output, 0, true));
            using (PdfDocument pdf = PdfDocument.Open(Path.Combine(output, "scan.pdf")))
            {
                // MakeTiff is expected to yield two pages, so a lost page fails here instead of
                // silently shortening the loop.
                Assert.Equal(2, pdf.NumberOfPages);
                foreach (Page page in pdf.GetPages())
                {
                    Assert.Contains("Watermark", page.Text);
                }
            }
        }

        [Fact]
        public void CheckedWatermarkIsDrawnOnImagePages()
        {
            string input = TestFiles.NewFolder(), plain = TestFiles.NewFolder(), marked = TestFiles.NewFolder();
            TestFiles.MakeTiff(Path.Combine(input, "scan.tif"));

            TestFiles.ConvertInWindow(input, plain, 8, false);
            TestFiles.ConvertInWindow(input, marked, 8, true);
            for (int page = 0; page < 2; page++)
            {
                using (Image<Rgb24> before = Image.Load<Rgb24>(Path.Combine(plain, "scan_page_" + page + ".png")))
                using (Image<Rgb24> after = Image.Load<Rgb24>(Path.Combine(marked, "scan_page_" + page + ".png")))
                {
                    Assert.Equal(before.Size(), after.Size());
                    // Only the centre pixel is compared, so this relies on the mark covering the
                    // middle of the page; the size check makes both centres the same spot.
                    Assert.NotEqual(before[before.Width / 2, before.Height / 2], after[after.Width / 2, after.Height / 2]);
                }
            }
        }
    }
}

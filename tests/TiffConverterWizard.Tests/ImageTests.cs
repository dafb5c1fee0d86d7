/*
 * Converts a generated two-page TIFF with each image saving type, then reads every page file back
 * to check its name, format, bit depth, size and grey level, or the PSD bytes directly.
 */
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using System.IO;
using System.Linq;
using Xunit;

namespace TiffConverterWizard.Tests
{
    public class ImageTests
    {
        /// <summary>
        /// The saving type is the format box index: 5 to 8 are JPEG, GIF, BMP and PNG, and GIF
        /// stores palette indices, hence 8 bits.
        /// </summary>
        [Theory]
        [InlineData(5, "jpg", "JPEG", 24)]
        [InlineData(6, "gif", "GIF", 8)]
        [InlineData(7, "bmp", "BMP", 24)]
        [InlineData(8, "png", "PNG", 24)]
        public void EachPageIsWrittenInTheChosenFormat(int iSavingType, string extension, string format, int bitsPerPixel)
        {
            string output = TestFiles.ConvertScan(iSavingType);

            Assert.Equal(new[] { "scan_page_0." + extension, "scan_page_1." + extension }, WindowTests.FileNames(output));
            for (int page = 0; page < 2; page++)
            {
                string path = Path.Combine(output, "scan_page_" + page + "." + extension);
                Assert.Equal(format, Image.DetectFormat(path).Name);
                Assert.Equal(bitsPerPixel, Image.Identify(path).PixelType.BitsPerPixel);
                using (Image<Rgb24> image = Image.Load<Rgb24>(path))
                {
                    Assert.Equal(TestFiles.Pages[page][0], image.Width);
                    Assert.Equal(TestFiles.Pages[page][1], image.Height);
                    // JPEG is lossy, so the centre green sample may stray eight levels; page 0 at
                    // grey 30 passes from 22 to 38.
                    Assert.InRange(image[image.Width / 2, image.Height / 2].G, TestFiles.Pages[page][2] - 8, TestFiles.Pages[page][2] + 8);
                }
            }
        }

        [Fact]
        public void PsdPagesAreFlatRgbPhotoshopFiles()
        {
            string output = TestFiles.ConvertScan(9);

            Assert.Equal(new[] { "scan_page_0.psd", "scan_page_1.psd" }, WindowTests.FileNames(output));
            for (int page = 0; page < 2; page++)
            {
                byte[] psd = File.ReadAllBytes(Path.Combine(output, "scan_page_" + page + ".psd"));
                int width = TestFiles.Pages[page][0], height = TestFiles.Pages[page][1];
                // Signature, version 1, 3 channels, height, width, 8 bits, RGB; empty sections; raw data.
                Assert.Equal("8BPS", System.Text.Encoding.ASCII.GetString(psd, 0, 4));
                // Width 60 and height 40 fit in one byte, so each four-byte big-endian field is
                // three zeros then the value.
                Assert.Equal(new byte[] { 0, 1, 0, 0, 0, 0, 0, 0, 0, 3, 0, 0, 0, (byte)height, 0, 0, 0, (byte)width, 0, 8, 0, 3 }, psd.Skip(4).Take(22));
                // A 26-byte header, 14 bytes of empty section lengths and compression, then three
                // planes: 7240 bytes for 60 by 40, with index 40 the first red sample.
                Assert.Equal(26 + 14 + 3 * width * height, psd.Length);
                // The page keeps its grey level on the way.
                Assert.Equal(TestFiles.Pages[page][2], psd[40]);
            }
        }
    }
}

// Stand-in for SautinSoft PDF Vision, which no registry here serves: the one member
// TiffConverterWizard calls, decoding through SixLabors.ImageSharp and writing through PdfSharpCore.
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using System.IO;

namespace SautinSoft
{
    public class PdfVision
    {
        /// <summary>
        /// Writes a PDF with one page per frame of the image, each page the frame's size with the
        /// frame drawn on it. Returns 0 when the PDF is written, 1 when the image can't be read or
        /// the PDF can't be written.
        /// </summary>
        public int ConvertImageFileToPDFFile(string imagePath, string pdfPath)
        {
            try
            {
                MemoryStream pdf = new MemoryStream();
                using (FileStream input = File.OpenRead(imagePath))
                using (Image<Rgba32> image = Image.Load<Rgba32>(input))
                using (PdfDocument document = new PdfDocument())
                {
                    for (int i = 0; i < image.Frames.Count; i++)
                    {
                        MemoryStream png = new MemoryStream();
                        using (Image<Rgba32> frame = image.Frames.CloneFrame(i))
                        {
                            frame.SaveAsPng(png);
                        }
                        PdfPage page = document.AddPage();
                        page.Width = image.Width;
                        page.Height = image.Height;
                        using (XGraphics graphics = XGraphics.FromPdfPage(page))
                        using (XImage picture = XImage.FromStream(() => new MemoryStream(png.ToArray())))
                        {
                            graphics.DrawImage(picture, 0, 0, page.Width, page.Height);
                        }
                    }
                    document.Save(pdf);
                }
                File.WriteAllBytes(pdfPath, pdf.ToArray());
                return 0;
            }
            catch
            {
                return 1;
            }
        }
    }
}

// Stand-in for SautinSoft PDF Focus, which no registry here serves: the members
// TiffConverterWizard calls, reading the PDF through PdfPig and writing Word and Excel through NPOI.
using NPOI.SS.UserModel;
using NPOI.Util;
using NPOI.XSSF.UserModel;
using NPOI.XWPF.UserModel;
using System;
using System.IO;
using System.Net;
using System.Text;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.DocumentLayoutAnalysis.TextExtractor;

namespace SautinSoft
{
    public class PdfFocus
    {
        // Pictures wider than this many pixels are scaled down to it in Word and Excel.
        private const int MaxPictureWidth = 600;

        private PdfDocument document;

        /// <summary>
        /// Pages of the open PDF; 0 when none is open, the file is missing or is no PDF.
        /// </summary>
        public int PageCount
        {
            get { return document == null ? 0 : document.NumberOfPages; }
        }

        public void OpenPdf(string path)
        {
            ClosePdf();
            try
            {
                document = PdfDocument.Open(File.ReadAllBytes(path));
            }
            catch
            {
                document = null;
            }
        }

        public void ClosePdf()
        {
            if (document != null)
            {
                document.Dispose();
                document = null;
            }
        }

        /// <summary>
        /// Writes a Word document: per page, its text lines and its images as pictures; a path
        /// ending in .docm gets the macro-enabled document type. Returns 0 when written.
        /// </summary>
        public int ToWord(string path)
        {
            try
            {
                XWPFDocument word = new XWPFDocument();
                foreach (Page page in document.GetPages())
                {
                    XWPFParagraph heading = word.CreateParagraph();
                    heading.IsPageBreak = page.Number > 1;
                    foreach (string line in Lines(page))
                    {
                        word.CreateParagraph().CreateRun().SetText(line);
                    }
                    foreach (IPdfImage image in page.GetImages())
                    {
                        byte[] data = FileBytes(image);
                        if (data == null) continue;
                        double scale = Math.Min(1.0, (double)MaxPictureWidth / image.WidthInSamples);
                        word.CreateParagraph().CreateRun().AddPicture(new MemoryStream(data), IsJpeg(data) ? (int)NPOI.XWPF.UserModel.PictureType.JPEG : (int)NPOI.XWPF.UserModel.PictureType.PNG,
                            "page" + page.Number, Units.PixelToEMU((int)(image.WidthInSamples * scale)), Units.PixelToEMU((int)(image.HeightInSamples * scale)));
                    }
                }
                if (Path.GetExtension(path).Equals(".docm", StringComparison.OrdinalIgnoreCase))
                {
                    word.Package.ReplaceContentType(XWPFRelation.DOCUMENT.ContentType, XWPFRelation.MACRO_DOCUMENT.ContentType);
                }
                using (FileStream stream = File.Create(path))
                {
                    word.Write(stream);
                }
                return 0;
            }
            catch
            {
                return 1;
            }
        }

        /// <summary>
        /// Writes a workbook with one sheet per page: its text lines in the first column and its
        /// images as pictures below them. Returns 0 when written.
        /// </summary>
        public int ToExcel(string path)
        {
            try
            {
                XSSFWorkbook workbook = new XSSFWorkbook();
                foreach (Page page in document.GetPages())
                {
                    ISheet sheet = workbook.CreateSheet("Page " + page.Number);
                    int row = 0;
                    foreach (string line in Lines(page))
                    {
                        sheet.CreateRow(row++).CreateCell(0).SetCellValue(line);
                    }
                    IDrawing drawing = sheet.CreateDrawingPatriarch();
                    foreach (IPdfImage image in page.GetImages())
                    {
                        byte[] data = FileBytes(image);
                        if (data == null) continue;
                        double scale = Math.Min(1.0, (double)MaxPictureWidth / image.WidthInSamples);
                        // A default cell is about 64 pixels wide and 20 high.
                        int columns = Math.Max(1, (int)Math.Ceiling(image.WidthInSamples * scale / 64));
                        int rows = Math.Max(1, (int)Math.Ceiling(image.HeightInSamples * scale / 20));
                        int index = workbook.AddPicture(data, IsJpeg(data) ? NPOI.SS.UserModel.PictureType.JPEG : NPOI.SS.UserModel.PictureType.PNG);
                        drawing.CreatePicture(new XSSFClientAnchor(0, 0, 0, 0, 0, row + 1, columns, row + 1 + rows), index);
                        row += rows + 1;
                    }
                }
                using (FileStream stream = File.Create(path))
                {
                    workbook.Write(stream);
                }
                return 0;
            }
            catch
            {
                return 1;
            }
        }

        /// <summary>
        /// Writes one HTML file: per page, its text lines and its images as data: URIs.
        /// Returns 0 when written.
        /// </summary>
        public int ToHtml(string path)
        {
            try
            {
                StringBuilder html = new StringBuilder("<!DOCTYPE html>\n<html>\n<body>\n");
                foreach (Page page in document.GetPages())
                {
                    html.Append("<div class=\"page\">\n");
                    foreach (string line in Lines(page))
                    {
                        html.Append("<p>" + WebUtility.HtmlEncode(line) + "</p>\n");
                    }
                    foreach (IPdfImage image in page.GetImages())
                    {
                        byte[] data = FileBytes(image);
                        if (data == null) continue;
                        html.Append("<img src=\"data:image/" + (IsJpeg(data) ? "jpeg" : "png") + ";base64," + Convert.ToBase64String(data) + "\">\n");
                    }
                    html.Append("</div>\n");
                }
                html.Append("</body>\n</html>\n");
                File.WriteAllText(path, html.ToString());
                return 0;
            }
            catch
            {
                return 1;
            }
        }

        private static string[] Lines(Page page)
        {
            return ContentOrderTextExtractor.GetText(page).Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
        }

        // A DCTDecode image's raw bytes are a JPEG file; any other image is turned into a PNG.
        // Null when neither works.
        private static byte[] FileBytes(IPdfImage image)
        {
            byte[] data = image.RawMemory.ToArray();
            if (IsJpeg(data)) return data;
            return image.TryGetPng(out data) ? data : null;
        }

        private static bool IsJpeg(byte[] data)
        {
            return data.Length > 2 && data[0] == 0xFF && data[1] == 0xD8;
        }
    }
}

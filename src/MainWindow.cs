/*
 * Converts the TIFF files of one chosen folder into another format, one file at a time, on a
 * background worker. Pressing Convert copies the watermark and temp folder settings into fields
 * and collects the full path of each file node in the tree. It then starts the worker with those
 * paths, the format list index and the output folder. The worker calls ConvertFile for each path.
 * ConvertFile either builds a PDF (and, for some types, exports it onward) or splits the TIFF into
 * one image per page. Progress goes back to the form through SetProgress, and the names of files
 * that failed end up in the status label.
 */
using Aspose.Imaging;
using Aspose.Imaging.FileFormats.Tiff;
using Aspose.Imaging.ImageOptions;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.IO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace TiffConverterWizard
{
	public partial class MainWindow : Form
	{
        /// <summary>
        /// One instance serves every file. It turns the source image into the PDF that output types
        /// 0 to 4 start from, and it reports the outcome as an integer code.
        /// </summary>
        private SautinSoft.PdfVision imageConverter = new SautinSoft.PdfVision();
        /// <summary>
        /// Reads the PDF that imageConverter built for types 1-4. Each use opens one PDF and closes
        /// it in a finally block, so no document stays open from one file to the next.
        /// </summary>
        private SautinSoft.PdfFocus pdfFocus = new SautinSoft.PdfFocus();
        // Copied from the temporary folder box and the watermark check box when Convert starts.
        private string tempFolder;
        private bool isWatermarkChecked;

        public MainWindow()
        {
            InitializeComponent();
            // The selected index is passed unchanged to ConvertFile as iSavingType. Entry 0 must
            // therefore be the PDF choice, and the list order must follow types 0-9.
            comboBoxFormat.SelectedIndex = 0;
            // Only a default. The box is read again each time Convert is pressed, so the user can
            // point it elsewhere before starting.
            textBoxTemp.Text = Path.GetTempPath();
        }

        /// <summary>
        /// Converts one input file into the output format chosen by iSavingType and writes the
        /// result into folderPath. Types 0-4 first build a PDF; 1-4 then turn it into .docx, .docm,
        /// .xlsx or .html and delete the intermediate PDF. Types 5-9 write one JPEG, GIF, BMP, PNG
        /// or PSD per TIFF frame. Any other value does nothing. A failed step throws to the
        /// caller; outputs written before it stay.
        /// </summary>
        public void ConvertFile (int fileIndex, int iSavingType, string folderPath, string strTreePath)
		{
            // A page value of -1 marks file-level progress before any page is known. fileIndex
            // is zero-based, so file 0 is reported as 1.
            SetProgress(fileIndex + 1, -1);
            // Stays empty if parsing below throws, since the catch swallows the error and the
            // output names are then built from an empty base.
            string strFileName = string.Empty;
            int indx;
            try
            {
                // The base name is the text after the last backslash with the last extension
                // removed. For example, C:\in\scan.tif gives scan, and C:\in\a.b.tiff gives a.b.
                // Only a backslash counts as a separator here.
                indx = strTreePath.LastIndexOf('\\');
                if (indx != -1)
                {
                    strFileName = strTreePath.Substring(indx+1);
                }
                // A name with no dot keeps its whole text. Only the last dot counts, so inner dots
                // stay in the base name.
                indx = strFileName.LastIndexOf('.');
                if (indx != -1)
                {
                    strFileName = strFileName.Substring(0, indx);
                }
            }
            catch { }

            // Type 0 keeps the PDF itself as the final output in the output folder, e.g.
            // D:\out\scan.pdf.
            if (iSavingType == 0)
            {
                string sSavingPath = folderPath + "\\" + strFileName + ".pdf";

                // Any non-zero return code counts as failure. Throwing lets
                // backgroundWorker_DoWork list this file and go on with the next one.
                int pdfResult = imageConverter.ConvertImageFileToPDFFile(strTreePath, sSavingPath);
                if (pdfResult != 0) throw new IOException("PDF conversion failed for " + strTreePath);

                {
                    // Watermarking runs only when the file exists and the option is set.
                    if (File.Exists(sSavingPath) && this.isWatermarkChecked == true)
                    {
                        string tempFileName;

                        // Every PDF uses the same temp name. The stale copy is deleted first, so
                        // the existence check after the call only sees a file written by this run.
                        tempFileName = this.tempFolder + "\\" + "_OUT1.pdf";
                        // if we already have output file then we delete it;
                        if (File.Exists(tempFileName)) File.Delete(tempFileName);

                        // On failure this throws, which leaves the unwatermarked PDF in the output
                        // folder and ends ConvertFile for this file.
                        AddPdfWatermark(sSavingPath, tempFileName);

                        if (File.Exists(tempFileName))
                        {
                            // The original is deleted before the copy, and the copy is made with
                            // overwrite. The temp file itself stays in the temp folder until the
                            // next watermark run deletes it.
                            File.Delete(sSavingPath);
                            // --> copy from temp
                            File.Copy(tempFileName, sSavingPath, true);
                        }
                    }
                }
            }
            else if (iSavingType == 1)
            {
                // Types 1-4 follow the same steps: build the PDF in the output folder, optionally
                // watermark it, export it, and remove the PDF in the finally block.
                string sSavingPath = folderPath + "\\" + strFileName + ".pdf";
                {

                    int pdfResult = imageConverter.ConvertImageFileToPDFFile(strTreePath, sSavingPath);
                    if (pdfResult != 0) throw new IOException("PDF conversion failed for " + strTreePath);
                    {

                        if (File.Exists(sSavingPath) && this.isWatermarkChecked == true)
                        {
                            string tempFileName;

                            tempFileName = this.tempFolder + "\\" + "_OUT1.pdf";
                            // if we already have output file then we delete it;
                            if (File.Exists(tempFileName)) File.Delete(tempFileName);

                            AddPdfWatermark(sSavingPath, tempFileName);

                            if (File.Exists(tempFileName))
                            {
                                File.Delete(sSavingPath);
                                // --> copy from temp
                                File.Copy(tempFileName, sSavingPath, true);
                            }
                        }

                        // The document takes the same base name as the PDF, e.g. D:\out\scan.docx
                        // next to the temporary D:\out\scan.pdf.
                        String sDocumentPath = folderPath + "\\" + strFileName + ".docx";

                        // OpenPdf sits outside the try, so the ClosePdf and delete in the finally
                        // block pair only with a successful open.
                        pdfFocus.OpenPdf(sSavingPath);

                        try
                        {
                            // A PDF with zero pages produces no document and no error. The finally
                            // block still removes the PDF, so nothing is left for this file.
                            if (pdfFocus.PageCount > 0)
                            {

                                // A non-zero code is turned into an exception. The finally block
                                // below still closes and deletes the PDF before the exception
                                // leaves ConvertFile.
                                int wordResult = pdfFocus.ToWord(sDocumentPath);
                                if (wordResult != 0) throw new IOException("Word export failed for " + strTreePath);
                            }
                        }
                        finally
                        {
                            // The PDF is closed before it is deleted, because the open document
                            // may still hold the file.
                            pdfFocus.ClosePdf();

                            File.Delete(sSavingPath);
                        }
                    }

                }
            }
            else if (iSavingType == 2)
            {
                string sSavingPath = folderPath + "\\" + strFileName + ".pdf";
                {

                    int pdfResult = imageConverter.ConvertImageFileToPDFFile(strTreePath, sSavingPath);
                    if (pdfResult != 0) throw new IOException("PDF conversion failed for " + strTreePath);
                    {

                        if (File.Exists(sSavingPath) && this.isWatermarkChecked == true)
                        {
                            string tempFileName;

                            tempFileName = this.tempFolder + "\\" + "_OUT1.pdf";
                            // if we already have output file then we delete it;
                            if (File.Exists(tempFileName)) File.Delete(tempFileName);

                            AddPdfWatermark(sSavingPath, tempFileName);

                            if (File.Exists(tempFileName))
                            {
                                File.Delete(sSavingPath);
                                // --> copy from temp
                                File.Copy(tempFileName, sSavingPath, true);
                            }
                        }

                        // Same ToWord call as type 1; only the target name ends in .docm instead
                        // of .docx.
                        String sDocumentPath = folderPath + "\\" + strFileName + ".docm";

                        // The PDF opened here is the watermarked copy when the option is on, so
                        // the watermark carries into the exported document.
                        pdfFocus.OpenPdf(sSavingPath);

                        try
                        {
                            if (pdfFocus.PageCount > 0)
                            {

                                int wordResult = pdfFocus.ToWord(sDocumentPath);
                                if (wordResult != 0) throw new IOException("Word export failed for " + strTreePath);
                            }
                        }
                        finally
                        {
                            pdfFocus.ClosePdf();

                            File.Delete(sSavingPath);
                        }
                    }
                }
            }
            else if (iSavingType == 3)
            {
                string sSavingPath = folderPath + "\\" + strFileName + ".pdf";
                {

                    int pdfResult = imageConverter.ConvertImageFileToPDFFile(strTreePath, sSavingPath);
                    if (pdfResult != 0) throw new IOException("PDF conversion failed for " + strTreePath);
                    {

                        if (File.Exists(sSavingPath) && this.isWatermarkChecked == true)
                        {
                            string tempFileName;

                            tempFileName = this.tempFolder + "\\" + "_OUT1.pdf";
                            // if we already have output file then we delete it;
                            if (File.Exists(tempFileName)) File.Delete(tempFileName);

                            AddPdfWatermark(sSavingPath, tempFileName);

                            if (File.Exists(tempFileName))
                            {
                                File.Delete(sSavingPath);
                                // --> copy from temp
                                File.Copy(tempFileName, sSavingPath, true);
                            }
                        }
                        // Type 3 exports the same PDF to a spreadsheet named after the source,
                        // e.g. D:\out\scan.xlsx.
                        String sDocumentPath = folderPath + "\\" + strFileName + ".xlsx";

                        pdfFocus.OpenPdf(sSavingPath);

                        try
                        {
                            // As in the Word branches, an empty PDF is skipped silently and still
                            // deleted afterwards.
                            if (pdfFocus.PageCount > 0)
                            {

                                // Excel output from the same PDF.
                                int excelResult = pdfFocus.ToExcel(sDocumentPath);
                                if (excelResult != 0) throw new IOException("Excel export failed for " + strTreePath);
                            }
                        }
                        finally
                        {
                            // Close-then-delete order as above. This runs whether ToExcel
                            // succeeded or threw.
                            pdfFocus.ClosePdf();

                            File.Delete(sSavingPath);
                        }

                    }
                }
            }

            else if (iSavingType == 4)
            {
                // Type 4 follows the same PDF-then-export path, ending with an HTML file.
                string sSavingPath = folderPath + "\\" + strFileName + ".pdf";
                {

                    int pdfResult = imageConverter.ConvertImageFileToPDFFile(strTreePath, sSavingPath);
                    if (pdfResult != 0) throw new IOException("PDF conversion failed for " + strTreePath);
                    {

                        if (File.Exists(sSavingPath) && this.isWatermarkChecked == true)
                        {
                            string tempFileName;

                            tempFileName = this.tempFolder + "\\" + "_OUT1.pdf";
                            // if we already have output file then we delete it;
                            if (File.Exists(tempFileName)) File.Delete(tempFileName);

                            AddPdfWatermark(sSavingPath, tempFileName);

                            if (File.Exists(tempFileName))
                            {
                                File.Delete(sSavingPath);
                                // --> copy from temp
                                File.Copy(tempFileName, sSavingPath, true);
                            }
                        }

                        // The HTML file sits in the output folder under the source base name, e.g.
                        // D:\out\scan.html.
                        String sDocumentPath = folderPath + "\\" + strFileName + ".html";

                        pdfFocus.OpenPdf(sSavingPath);

                        try
                        {
                            if (pdfFocus.PageCount > 0)
                            {

                                int htmlResult;
                                // The return code is checked like the Word and Excel exports;
                                // non-zero fails the file.
                                htmlResult = pdfFocus.ToHtml(sDocumentPath);
                                if (htmlResult != 0) throw new IOException("HTML export failed for " + strTreePath);
                            }
                        }
                        finally
                        {
                            // The intermediate PDF is removed here, so only the HTML output stays
                            // in the output folder.
                            pdfFocus.ClosePdf();

                            File.Delete(sSavingPath);
                        }
                    }
                }
            }
            else if (iSavingType == 5)
            {
                // Types 5-9 write one file per TIFF frame. This value is replaced inside the loop
                // by a per-page name.
                string jpgFileName = folderPath + "\\" + strFileName + ".jpg";


                // If loading, the cast or any page step throws, the catch reruns the whole loop
                // from frame 0 with load options. Pages already written are written again under
                // the same names. A second failure propagates to the caller.
                try
                {
                    // A file that Image.Load does not return as a TiffImage makes the cast throw
                    // InvalidCastException, which also leads to the retry.
                    using (Aspose.Imaging.Image loaded = Aspose.Imaging.Image.Load(strTreePath))
                    using (TiffImage image = (TiffImage)loaded)
                    {
                        int frameIndex = 0;
                        foreach (TiffFrame frame in image.Frames)
                        {
                            // Pages are reported counting from 1, while the file names below count
                            // from 0.
                            SetProgress(fileIndex + 1, frameIndex + 1);

                            // Page names are zero-based, e.g. scan_page_0.jpg for the first page
                            // and scan_page_2.jpg for the third.
                            jpgFileName = folderPath + "\\" + strFileName + "_page_" + frameIndex + ".jpg";
                            //output single tif file as jpeg file
                            frame.Save(jpgFileName, new JpegOptions());
                            // Incremented right after the save. The index is used only for names
                            // and progress, so doing this before the watermark step changes
                            // nothing there.
                            frameIndex++;

                            // Each page is watermarked on its own, right after it is written.
                            if (File.Exists(jpgFileName) && this.isWatermarkChecked == true)
                            {
                                string tempFileName;

                                // One temp name per extension, reused for every page and file.
                                // This is why the stale copy is removed before each call.
                                tempFileName = this.tempFolder + "\\" + "_OUT1.jpg";
                                // if we already have output file then we delete it;
                                if (File.Exists(tempFileName)) File.Delete(tempFileName);

                                // Format code 0 selects JPEG in AddWatermark's table. The page is
                                // decoded and encoded again, so a watermarked JPEG goes through a
                                // second lossy encode.
                                AddWatermark(jpgFileName, "Watermark", tempFileName, 0);

                                if (File.Exists(tempFileName))
                                {
                                    File.Delete(jpgFileName);
                                    // --> copy from temp
                                    File.Copy(tempFileName, jpgFileName, true);
                                }
                            }
                        }
                    }
                }
                catch
                {
                    // The retry differs from the first attempt only in the LoadOptions passed to
                    // Image.Load. Everything below repeats the same per-page steps.
                    using (Aspose.Imaging.Image loaded = Aspose.Imaging.Image.Load(strTreePath , new LoadOptions() { BufferSizeHint = 100 }))
                    using (TiffImage image = (TiffImage)loaded)
                    {
                        int frameIndex = 0;
                        foreach (TiffFrame frame in image.Frames)
                        {
                            // Restarting at frame 0 sends page numbers back to 1 in the status
                            // label.
                            SetProgress(fileIndex + 1, frameIndex + 1);

                            jpgFileName = folderPath + "\\" + strFileName + "_page_" + frameIndex + ".jpg";
                            //output single tif file as jpeg file
                            frame.Save(jpgFileName, new JpegOptions());
                            frameIndex++;

                            if (File.Exists(jpgFileName) && this.isWatermarkChecked == true)
                            {
                                string tempFileName;

                                tempFileName = this.tempFolder + "\\" + "_OUT1.jpg";
                                // if we already have output file then we delete it;
                                if (File.Exists(tempFileName)) File.Delete(tempFileName);

                                AddWatermark(jpgFileName, "Watermark", tempFileName, 0);

                                if (File.Exists(tempFileName))
                                {
                                    File.Delete(jpgFileName);
                                    // --> copy from temp
                                    File.Copy(tempFileName, jpgFileName, true);
                                }
                            }
                        }
                    }
                }

            }
            else if (iSavingType == 6)
            {
                // Type 6 writes one GIF per page, e.g. scan_page_0.gif, scan_page_1.gif.
                string gifFileName = folderPath + "\\" + strFileName + ".gif";

                try
                {
                    using (Aspose.Imaging.Image loaded = Aspose.Imaging.Image.Load(strTreePath))
                    using (TiffImage image = (TiffImage)loaded)
                    {
                        int frameIndex = 0;
                        foreach (TiffFrame frame in image.Frames)
                        {
                            SetProgress(fileIndex + 1, frameIndex + 1);

                            gifFileName = folderPath + "\\" + strFileName + "_page_" + frameIndex + ".gif";

                            //output single tif file as gif file
                            frame.Save(gifFileName, new GifOptions());
                            frameIndex++;

                            if (File.Exists(gifFileName) && this.isWatermarkChecked == true)
                            {
                                string tempFileName;

                                tempFileName = this.tempFolder + "\\" + "_OUT1.gif";
                                // if we already have output file then we delete it;
                                if (File.Exists(tempFileName)) File.Delete(tempFileName);

                                // Format code 1 is GIF in AddWatermark's table. The mark is drawn
                                // on a 32-bit copy and then encoded back to GIF.
                                AddWatermark(gifFileName, "Watermark", tempFileName, 1);

                                if (File.Exists(tempFileName))
                                {
                                    File.Delete(gifFileName);
                                    // --> copy from temp
                                    File.Copy(tempFileName, gifFileName, true);
                                }
                            }
                        }
                    }
                }
                catch
                {
                    // Same retry as the JPEG branch, with the buffer hint, and again starting from
                    // frame 0.
                    using (Aspose.Imaging.Image loaded = Aspose.Imaging.Image.Load(strTreePath, new LoadOptions() { BufferSizeHint = 100 }))
                    using (TiffImage image = (TiffImage)loaded)
                    {
                        int frameIndex = 0;
                        foreach (TiffFrame frame in image.Frames)
                        {
                            SetProgress(fileIndex + 1, frameIndex + 1);

                            gifFileName = folderPath + "\\" + strFileName + "_page_" + frameIndex + ".gif";

                            //output single tif file as gif file
                            frame.Save(gifFileName, new GifOptions());
                            frameIndex++;

                            if (File.Exists(gifFileName) && this.isWatermarkChecked == true)
                            {
                                string tempFileName;

                                tempFileName = this.tempFolder + "\\" + "_OUT1.gif";
                                // if we already have output file then we delete it;
                                if (File.Exists(tempFileName)) File.Delete(tempFileName);

                                AddWatermark(gifFileName, "Watermark", tempFileName, 1);

                                if (File.Exists(tempFileName))
                                {
                                    File.Delete(gifFileName);
                                    // --> copy from temp
                                    File.Copy(tempFileName, gifFileName, true);
                                }
                            }
                        }
                    }

                }
            }

            else if (iSavingType == 7)
            {
                // Type 7 writes one BMP per page.
                string bmpFileName = folderPath + "\\" + strFileName + ".bmp";

                try
                {
                    using (Aspose.Imaging.Image loaded = Aspose.Imaging.Image.Load(strTreePath))
                    using (TiffImage image = (TiffImage)loaded)
                    {
                        int frameIndex = 0;
                        foreach (TiffFrame frame in image.Frames)
                        {
                            SetProgress(fileIndex + 1, frameIndex + 1);

                            bmpFileName = folderPath + "\\" + strFileName + "_page_" + frameIndex + ".bmp";


                            // Each page is written at 24 bits per pixel, whatever depth the source
                            // frame has.
                            Aspose.Imaging.ImageOptions.BmpOptions saveOptions = new BmpOptions
                            {
                                BitsPerPixel = 24
                            };

                            //output single tif file as bmp file
                            frame.Save(bmpFileName, saveOptions);

                            frameIndex++;


                            if (File.Exists(bmpFileName) && this.isWatermarkChecked == true)
                            {
                                string tempFileName;

                                tempFileName = this.tempFolder + "\\" + "_OUT1.bmp";
                                // if we already have output file then we delete it;
                                if (File.Exists(tempFileName)) File.Delete(tempFileName);

                                // Format code 2 is BMP. The rewritten file comes from
                                // AddWatermark's 32-bit copy rather than from the 24-bit options
                                // set above.
                                AddWatermark(bmpFileName, "Watermark", tempFileName, 2);

                                if (File.Exists(tempFileName))
                                {
                                    File.Delete(bmpFileName);
                                    // --> copy from temp
                                    File.Copy(tempFileName, bmpFileName, true);
                                }
                            }
                        }
                    }
                }
                catch 
                {
                    // Retry path for BMP, identical to the first attempt apart from the load
                    // options.
                    using (Aspose.Imaging.Image loaded = Aspose.Imaging.Image.Load(strTreePath, new LoadOptions() { BufferSizeHint = 100 }))
                    using (TiffImage image = (TiffImage)loaded)
                    {
                        int frameIndex = 0;
                        foreach (TiffFrame frame in image.Frames)
                        {
                            SetProgress(fileIndex + 1, frameIndex + 1);

                            bmpFileName = folderPath + "\\" + strFileName + "_page_" + frameIndex + ".bmp";


                            Aspose.Imaging.ImageOptions.BmpOptions saveOptions = new BmpOptions
                            {
                                BitsPerPixel = 24
                            };

                            //output single tif file as bmp file
                            frame.Save(bmpFileName, saveOptions);

                            frameIndex++;


                            if (File.Exists(bmpFileName) && this.isWatermarkChecked == true)
                            {
                                string tempFileName;

                                tempFileName = this.tempFolder + "\\" + "_OUT1.bmp";
                                // if we already have output file then we delete it;
                                if (File.Exists(tempFileName)) File.Delete(tempFileName);

                                AddWatermark(bmpFileName, "Watermark", tempFileName, 2);

                                if (File.Exists(tempFileName))
                                {
                                    File.Delete(bmpFileName);
                                    // --> copy from temp
                                    File.Copy(tempFileName, bmpFileName, true);
                                }
                            }
                        }
                    }
                }
            }

            else if (iSavingType == 8)
            {
                // Type 8 writes one PNG per page.
                string pngFileName = folderPath + "\\" + strFileName + ".png";

                try
                {
                    using (Aspose.Imaging.Image loaded = Aspose.Imaging.Image.Load(strTreePath))
                    using (TiffImage image = (TiffImage)loaded)
                    {
                        int frameIndex = 0;
                        foreach (TiffFrame frame in image.Frames)
                        {
                            SetProgress(fileIndex + 1, frameIndex + 1);

                            pngFileName = folderPath + "\\" + strFileName + "_page_" + frameIndex + ".png";
                            // Truecolor stores RGB with no alpha channel, so the page is saved as
                            // plain colour.
                            Aspose.Imaging.ImageOptions.PngOptions saveOptions = new PngOptions()
                            {
                                ColorType = Aspose.Imaging.FileFormats.Png.PngColorType.Truecolor,
                            };
                            //output single tif file as png file
                            frame.Save(pngFileName, saveOptions);
                            frameIndex++;

                            if (File.Exists(pngFileName) && this.isWatermarkChecked == true)
                            {
                                string tempFileName;

                                tempFileName = this.tempFolder + "\\" + "_OUT1.png";
                                // if we already have output file then we delete it;
                                if (File.Exists(tempFileName)) File.Delete(tempFileName);

                                // Format code 3 is PNG. As with BMP, the watermarked file is
                                // encoded by AddWatermark, not with the Truecolor options above.
                                AddWatermark(pngFileName, "Watermark", tempFileName, 3);

                                if (File.Exists(tempFileName))
                                {
                                    File.Delete(pngFileName);
                                    // --> copy from temp
                                    File.Copy(tempFileName, pngFileName, true);
                                }
                            }
                        }
                    }
                }
                catch 
                {
                    // Retry path for PNG with the buffer hint, rewriting pages from frame 0.
                    using (Aspose.Imaging.Image loaded = Aspose.Imaging.Image.Load(strTreePath, new LoadOptions() { BufferSizeHint = 100 }))
                    using (TiffImage image = (TiffImage)loaded)
                    {
                        int frameIndex = 0;
                        foreach (TiffFrame frame in image.Frames)
                        {
                            SetProgress(fileIndex + 1, frameIndex + 1);

                            pngFileName = folderPath + "\\" + strFileName + "_page_" + frameIndex + ".png";
                            Aspose.Imaging.ImageOptions.PngOptions saveOptions = new PngOptions()
                            {
                                ColorType = Aspose.Imaging.FileFormats.Png.PngColorType.Truecolor,
                            };
                            //output single tif file as png file
                            frame.Save(pngFileName, saveOptions);
                            frameIndex++;

                            if (File.Exists(pngFileName) && this.isWatermarkChecked == true)
                            {
                                string tempFileName;

                                tempFileName = this.tempFolder + "\\" + "_OUT1.png";
                                // if we already have output file then we delete it;
                                if (File.Exists(tempFileName)) File.Delete(tempFileName);

                                AddWatermark(pngFileName, "Watermark", tempFileName, 3);

                                if (File.Exists(tempFileName))
                                {
                                    File.Delete(pngFileName);
                                    // --> copy from temp
                                    File.Copy(tempFileName, pngFileName, true);
                                }
                            }
                        }
                    }

                }
            }

            else if (iSavingType == 9)
            {
                // Type 9 writes one PSD per page.
                string psdFileName = folderPath + "\\" + strFileName + ".psd";

                try
                {
                    using (Aspose.Imaging.Image loaded = Aspose.Imaging.Image.Load(strTreePath))
                    using (TiffImage image = (TiffImage)loaded)
                    {
                        int frameIndex = 0;
                        foreach (TiffFrame frame in image.Frames)
                        {
                            SetProgress(fileIndex + 1, frameIndex + 1);

                            // PSD is not written straight from the frame. Each page is first
                            // saved as a standalone deflate RGB TIFF, watermarked if the
                            // option is on, then reloaded and saved as PSD.
                            string tiffFileName = folderPath + "\\" + strFileName + "_page_" + frameIndex + ".tiff";
                            // Deflate-compressed RGB TIFF is the form each page takes before the
                            // PSD step.
                            TiffOptions saveOptions = new TiffOptions(Aspose.Imaging.FileFormats.Tiff.Enums.TiffExpectedFormat.TiffDeflateRgb);

                            // The PSD and the intermediate TIFF share the same base name, e.g.
                            // scan_page_0.tiff becomes scan_page_0.psd in the output folder.
                            psdFileName = folderPath + "\\" + strFileName + "_page_" + frameIndex + ".psd";
                            // The intermediate TIFF is written into the output folder itself, not
                            // the temp folder, and is deleted once its PSD exists.
                            frame.Save(tiffFileName, saveOptions);

                            frameIndex++;

                            // The watermark goes onto the intermediate TIFF (format code 4), so
                            // the PSD loaded from it carries the mark.
                            if (File.Exists(tiffFileName) && this.isWatermarkChecked == true)
                            {
                                string tempFileName;

                                tempFileName = this.tempFolder + "\\" + "_OUT1.tiff";
                                // if we already have output file then we delete it;
                                if (File.Exists(tempFileName)) File.Delete(tempFileName);

                                // Reads and writes through GDI+ streams. The temp copy then
                                // replaces the intermediate TIFF before the PSD is made.
                                AddWatermark(tiffFileName, "Watermark", tempFileName, 4);

                                if (File.Exists(tempFileName))
                                {
                                    File.Delete(tiffFileName);
                                    // --> copy from temp
                                    File.Copy(tempFileName, tiffFileName, true);
                                }

                                //create a image instance from a . tiff file
                                using (Aspose.Imaging.Image pageImage = Aspose.Imaging.Image.Load(tiffFileName))
                                {
                                    //set PsdOptions
                                    pageImage.Save(psdFileName, new Aspose.Imaging.ImageOptions.PsdOptions());
                                }
                                // The TIFF is deleted only after pageImage is disposed, because
                                // the loaded image may still hold the file open.
                                File.Delete(tiffFileName);
                            }
                            else
                            {
                                using (Aspose.Imaging.Image pageImage = Aspose.Imaging.Image.Load(tiffFileName))
                                {
                                    //set PsdOptions
                                    pageImage.Save(psdFileName, new Aspose.Imaging.ImageOptions.PsdOptions());
                                }
                                // Without watermarking, the TIFF is converted as written and then
                                // removed, so only PSD files remain.
                                File.Delete(tiffFileName);
                            }

                        }
                    }
                }
                catch 
                {
                    // Retry path for PSD. Intermediate TIFFs and PSDs from the failed attempt
                    // share these names and are overwritten page by page.
                    using (Aspose.Imaging.Image loaded = Aspose.Imaging.Image.Load(strTreePath, new LoadOptions() { BufferSizeHint = 100 }))
                    using (TiffImage image = (TiffImage)loaded)
                    {
                        int frameIndex = 0;
                        foreach (TiffFrame frame in image.Frames)
                        {
                            SetProgress(fileIndex + 1, frameIndex + 1);

                            string tiffFileName = folderPath + "\\" + strFileName + "_page_" + frameIndex + ".tiff";
                            TiffOptions saveOptions = new TiffOptions(Aspose.Imaging.FileFormats.Tiff.Enums.TiffExpectedFormat.TiffDeflateRgb);

                            psdFileName = folderPath + "\\" + strFileName + "_page_" + frameIndex + ".psd";
                            frame.Save(tiffFileName, saveOptions);

                            frameIndex++;

                            if (File.Exists(tiffFileName) && this.isWatermarkChecked == true)
                            {
                                string tempFileName;

                                tempFileName = this.tempFolder + "\\" + "_OUT1.tiff";
                                // if we already have output file then we delete it;
                                if (File.Exists(tempFileName)) File.Delete(tempFileName);

                                // Same step as the first attempt: the mark is applied to the TIFF
                                // before it is turned into a PSD.
                                AddWatermark(tiffFileName, "Watermark", tempFileName, 4);

                                if (File.Exists(tempFileName))
                                {
                                    File.Delete(tiffFileName);
                                    // --> copy from temp
                                    File.Copy(tempFileName, tiffFileName, true);
                                }

                                //create a image instance from a . tiff file
                                using (Aspose.Imaging.Image pageImage = Aspose.Imaging.Image.Load(tiffFileName))
                                {
                                    //set PsdOptions
                                    pageImage.Save(psdFileName, new Aspose.Imaging.ImageOptions.PsdOptions());
                                }
                                // Deleted after the using block closes pageImage, as in the first
                                // attempt.
                                File.Delete(tiffFileName);
                            }
                            else
                            {
                                using (Aspose.Imaging.Image pageImage = Aspose.Imaging.Image.Load(tiffFileName))
                                {
                                    //set PsdOptions
                                    pageImage.Save(psdFileName, new Aspose.Imaging.ImageOptions.PsdOptions());
                                }
                                // Unwatermarked retry, ending with the TIFF removed.
                                File.Delete(tiffFileName);
                            }

                        }
                    }
                }
              
            }
        }

        /// <summary>
        /// One handler serves both Browse buttons. Any sender other than buttonBrowseInput edits
        /// the output box.
        /// </summary>
        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            TextBox folderBox = sender == buttonBrowseInput ? textBoxInput : textBoxOutput;
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                // Seeds the dialog with the current text, so it opens at the folder already
                // chosen.
                dialog.SelectedPath = folderBox.Text;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Setting the input box text raises textBoxInput_TextChanged, which rebuilds
                    // the file tree straight away.
                    folderBox.Text = dialog.SelectedPath;
                }
            }
        }

        /// <summary>
        /// Shows the input folder as the root node and its .tif and .tiff files, in name order,
        /// below it, so that each file node's FullPath is the path ConvertFile takes.
        /// </summary>
        private void textBoxInput_TextChanged(object sender, EventArgs e)
        {
            // Cleared first, so a folder that no longer exists leaves an empty tree, which
            // buttonConvert_Click then rejects.
            treeViewFiles.Nodes.Clear();
            if (!Directory.Exists(textBoxInput.Text))
            {
                return;
            }
            // The root text is the folder path exactly as typed. FullPath of each child joins this
            // text and the file name with the tree's separator.
            TreeNode root = treeViewFiles.Nodes.Add(textBoxInput.Text);
            string[] files = Directory.GetFiles(textBoxInput.Text);
            // Case-insensitive ordinal order, e.g. a.tif, B.tif, c.tif. The files are converted
            // and numbered in this order.
            Array.Sort(files, StringComparer.OrdinalIgnoreCase);
            foreach (string file in files)
            {
                // Lowercased so that .TIF and .Tiff match too. Other files in the folder are left
                // out of the tree.
                string extension = Path.GetExtension(file).ToLowerInvariant();
                if (extension == ".tif" || extension == ".tiff")
                {
                    // Only the name is stored; the path comes back through FullPath when Convert
                    // is pressed.
                    root.Nodes.Add(Path.GetFileName(file));
                }
            }
            root.Expand();
        }

        private void buttonConvert_Click(object sender, EventArgs e)
        {
            // Needs the root node and at least one TIFF below it. Otherwise nothing starts and the
            // label says why.
            if (treeViewFiles.Nodes.Count == 0 || treeViewFiles.Nodes[0].Nodes.Count == 0)
            {
                labelStatus.Text = "Choose an input folder that holds TIFF files.";
                return;
            }
            if (!Directory.Exists(textBoxOutput.Text))
            {
                labelStatus.Text = "Choose an existing output folder.";
                return;
            }
            // Read here on the UI thread, because the worker uses these fields instead of touching
            // controls.
            isWatermarkChecked = checkBoxWatermark.Checked;
            tempFolder = textBoxTemp.Text;
            List<string> files = new List<string>();
            foreach (TreeNode node in treeViewFiles.Nodes[0].Nodes)
            {
                // The full paths are taken now, so later edits to the tree do not affect a running
                // job.
                files.Add(node.FullPath);
            }
            // Maximum equals the file count, so SetProgress setting Value to the one-based file
            // number stays in range, e.g. 1 to 5 for five files.
            progressBar.Maximum = files.Count;
            progressBar.Value = 0;
            // Stays disabled until RunWorkerCompleted. This keeps a second run from starting while
            // the worker is busy.
            buttonConvert.Enabled = false;
            // The worker unpacks this array by position: files, format index, output folder.
            backgroundWorker.RunWorkerAsync(new object[] { files, comboBoxFormat.SelectedIndex, textBoxOutput.Text });
        }

        // The files are converted one after another: ConvertFile uses one temp file name.
        // A file that fails is named in the result and the next one is still converted.
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Casts follow the order packed in buttonConvert_Click; changing one side requires
            // changing the other.
            object[] job = (object[])e.Argument;
            List<string> files = (List<string>)job[0];
            List<string> failed = new List<string>();
            for (int fileIndex = 0; fileIndex < files.Count; fileIndex++)
            {
                try
                {
                    // The call runs on the worker thread. ConvertFile reaches the form only
                    // through SetProgress.
                    ConvertFile(fileIndex, (int)job[1], (string)job[2], files[fileIndex]);
                }
                catch (Exception)
                {
                    // Only the file name is kept; the exception itself is discarded, so the status
                    // label cannot say why a file failed.
                    failed.Add(Path.GetFileName(files[fileIndex]));
                }
            }
            // The list is empty when every file converted. RunWorkerCompleted reads it on the UI
            // thread.
            e.Result = failed;
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cast from the list set in DoWork.
            List<string> failed = (List<string>)e.Result;
            // An empty list shows "Done"; otherwise the names are joined, e.g. "Done, could not
            // convert: a.tif, c.tif".
            labelStatus.Text = failed.Count == 0 ? "Done" : "Done, could not convert: " + string.Join(", ", failed);
            // Re-enabled here, only after the whole job has ended.
            buttonConvert.Enabled = true;
        }

        /// <summary>
        /// Shows which file (counting from 1) and, unless page is -1, which page is being
        /// converted. Called from the worker, it hands the update to the UI thread.
        /// </summary>
        public void SetProgress(int file, int page)
        {
            // True on the worker thread. Invoke waits until the UI thread has run the update
            // before the worker goes on.
            if (InvokeRequired)
            {
                // Calls itself again on the UI thread, where InvokeRequired is false and the
                // update below runs.
                Invoke(new Action<int, int>(SetProgress), file, page);
                return;
            }
            // For example, file 2 of 5 on its third page shows "File 2 of 5, page 3"; with page -1
            // it shows "File 2 of 5".
            labelStatus.Text = "File " + file + " of " + progressBar.Maximum + (page == -1 ? "" : ", page " + page);
            // Counts files, not pages. The bar reaches Maximum when the last file starts.
            progressBar.Value = file;
        }

        /// <summary>
        /// Draws text over the image in inputFile and writes the result to outputFile as 0 JPEG,
        /// 1 GIF, 2 BMP, 3 PNG or 4 TIFF. When that fails, it throws and outputFile is not written.
        /// </summary>
        public void AddWatermark(string inputFile, string text, string outputFile, int format)
        {
            // The array order is the format code that ConvertFile passes: 0 JPEG, 1 GIF, 2 BMP, 3
            // PNG, 4 TIFF. A code outside 0-4 throws before anything is written.
            ImageFormat[] formats = { ImageFormat.Jpeg, ImageFormat.Gif, ImageFormat.Bmp, ImageFormat.Png, ImageFormat.Tiff };
            // The encoded image is held in memory and written only at the end, so a failing encode
            // leaves outputFile untouched.
            MemoryStream marked = new MemoryStream();
            // Streams, not paths: Image.FromFile and Image.Save(path) would not map the
            // backslashes under Mono.
            using (FileStream input = File.OpenRead(inputFile))
            using (System.Drawing.Image source = System.Drawing.Image.FromStream(input))
            using (Bitmap copy = new Bitmap(source.Width, source.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                // Drawn on a 32-bit copy, since GIF pages are indexed.
                using (Graphics graphics = Graphics.FromImage(copy))
                using (Font font = new Font(FontFamily.GenericSansSerif, Math.Max(8, source.Width / 12), GraphicsUnit.Pixel))
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(160, Color.Red)))
                using (StringFormat center = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                {
                    // Copies the source pixels at their own size onto the 32-bit canvas before the
                    // text goes on top.
                    graphics.DrawImage(source, 0, 0, source.Width, source.Height);
                    // Font height is one twelfth of the width with a floor of 8 pixels. For
                    // example, 1200 px wide gives 100 px text, and 60 px wide gives 8. The red has
                    // alpha 160 of 255, so the page shows through, and the text is centred on the
                    // whole image.
                    graphics.DrawString(text, font, brush, new RectangleF(0, 0, source.Width, source.Height), center);
                }
                // Encoded while source and input are still open, since a GDI+ image read from a
                // stream needs that stream for its lifetime.
                copy.Save(marked, formats[format]);
            }
            // Written only after all handles on inputFile are closed.
            File.WriteAllBytes(outputFile, marked.ToArray());
        }

        /// <summary>
        /// Writes to dest a copy of the PDF src with "Watermark" drawn on every page. When that
        /// fails, it throws and dest is not written.
        /// </summary>
        public void AddPdfWatermark(string src, string dest)
        {
            // The new PDF is built in memory, so dest is written only after the whole document has
            // saved.
            MemoryStream marked = new MemoryStream();
            // Modify mode is needed so the pages can be drawn on and the document saved again.
            using (FileStream input = File.OpenRead(src))
            using (PdfDocument document = PdfReader.Open(input, PdfDocumentOpenMode.Modify))
            {
                foreach (PdfPage page in document.Pages)
                {
                    // Append draws on top of the existing page content instead of underneath it.
                    using (XGraphics graphics = XGraphics.FromPdfPage(page, XGraphicsPdfPageOptions.Append))
                    {
                        // Text size is one twelfth of the page width in points, at least 8. For
                        // example, a 595 pt wide page gives about 49.6 pt text.
                        XFont font = new XFont("DejaVu Sans", Math.Max(8, page.Width.Point / 12));
                        // Semi-transparent red (alpha 160), centred in a rectangle covering the
                        // whole page.
                        graphics.DrawString("Watermark", font, new XSolidBrush(XColor.FromArgb(160, 255, 0, 0)), new XRect(0, 0, page.Width, page.Height), XStringFormats.Center);
                    }
                }
                // Saved while the input stream is still open, because a document opened in Modify
                // mode may still read from it.
                document.Save(marked);
            }
            // The source file is closed by now, so dest may even be the same path as src.
            File.WriteAllBytes(dest, marked.ToArray());
        }
		

	}
	
}

using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The window is driven from one thread at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TiffConverterWizard.Tests
{
    /// <summary>
    /// Folders and TIFF files the tests make, and the window driven as a user drives it.
    /// </summary>
    static class TestFiles
    {
        // The two pages every test TIFF holds: width, height and grey level (ImageSharp 2 reads only
        // TIFFs whose pages share one size).
        public static readonly int[][] Pages = { new[] { 60, 40, 30 }, new[] { 60, 40, 220 } };

        public static string NewFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), "tcw-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// Writes an uncompressed 8-bit grey TIFF with one page per entry of Pages.
        /// </summary>
        public static void MakeTiff(string path)
        {
            using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write(new byte[] { 0x49, 0x49, 42, 0 });
                long link = writer.BaseStream.Position;
                writer.Write(0u);
                foreach (int[] page in Pages)
                {
                    uint width = (uint)page[0], height = (uint)page[1], data = (uint)writer.BaseStream.Position;
                    byte[] pixels = new byte[width * height];
                    for (int i = 0; i < pixels.Length; i++)
                    {
                        pixels[i] = (byte)page[2];
                    }
                    writer.Write(pixels);
                    uint ifd = (uint)writer.BaseStream.Position;
                    writer.Seek((int)link, SeekOrigin.Begin);
                    writer.Write(ifd);
                    writer.Seek(0, SeekOrigin.End);
                    // Tag, type (3 short, 4 long) and value: size, 8 bits, no compression,
                    // black is zero, the strip, 1 sample, one strip of all rows, its length.
                    uint[][] entries = { new uint[] { 256, 4, width }, new uint[] { 257, 4, height }, new uint[] { 258, 3, 8 },
                        new uint[] { 259, 3, 1 }, new uint[] { 262, 3, 1 }, new uint[] { 273, 4, data }, new uint[] { 277, 3, 1 },
                        new uint[] { 278, 4, height }, new uint[] { 279, 4, width * height } };
                    writer.Write((ushort)entries.Length);
                    foreach (uint[] entry in entries)
                    {
                        writer.Write((ushort)entry[0]);
                        writer.Write((ushort)entry[1]);
                        writer.Write(1u);
                        writer.Write(entry[2]);
                    }
                    link = writer.BaseStream.Position;
                    writer.Write(0u);
                }
            }
        }

        /// <summary>
        /// Converts one two-page TIFF named scan.tif straight through ConvertFile; returns
        /// the output folder.
        /// </summary>
        public static string ConvertScan(int iSavingType)
        {
            string input = NewFolder(), output = NewFolder();
            MakeTiff(Path.Combine(input, "scan.tif"));
            using (MainWindow window = new MainWindow())
            {
                window.ConvertFile(0, iSavingType, output, input + "\\" + "scan.tif");
            }
            return output;
        }

        /// <summary>
        /// Fills in the window's controls, clicks Convert, waits until it is enabled again and
        /// returns the status label's text.
        /// </summary>
        public static string ConvertInWindow(string input, string output, int iSavingType, bool watermark)
        {
            using (MainWindow window = new MainWindow())
            {
                window.Show();
                ((TextBox)window.Controls["textBoxInput"]).Text = input;
                ((TextBox)window.Controls["textBoxOutput"]).Text = output;
                ((TextBox)window.Controls["textBoxTemp"]).Text = NewFolder();
                ((ComboBox)window.Controls["comboBoxFormat"]).SelectedIndex = iSavingType;
                ((CheckBox)window.Controls["checkBoxWatermark"]).Checked = watermark;
                Button convert = (Button)window.Controls["buttonConvert"];
                convert.PerformClick();
                DateTime end = DateTime.Now.AddMinutes(2);
                while (!convert.Enabled && DateTime.Now < end)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                return window.Controls["labelStatus"].Text;
            }
        }
    }
}

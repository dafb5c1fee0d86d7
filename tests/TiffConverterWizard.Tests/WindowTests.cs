/*
 * Drives the conversion window through TestFiles.ConvertInWindow, then checks the status text it
 * returns and the files left on disk. Each test uses fresh folders, so whole sorted name arrays
 * can be compared.
 */
using System.IO;
using Xunit;

namespace TiffConverterWizard.Tests
{
    public class WindowTests
    {
        [Fact]
        public void ConvertWritesThePagesOfEveryTiffInTheInputFolder()
        {
            string input = TestFiles.NewFolder(), output = TestFiles.NewFolder();
            TestFiles.MakeTiff(Path.Combine(input, "a.tif"));
            TestFiles.MakeTiff(Path.Combine(input, "b.tiff"));

            Assert.Equal("Done", TestFiles.ConvertInWindow(input, output, 8, false));
            // Both .tif and .tiff are picked up, and pages are named after the source file without
            // its extension, plus _page_ and a zero-based index.
            Assert.Equal(new[] { "a_page_0.png", "a_page_1.png", "b_page_0.png", "b_page_1.png" }, FileNames(output));
        }

        [Fact]
        public void ConvertWithoutOutputFolderWritesNothing()
        {
            string input = TestFiles.NewFolder(), output = Path.Combine(TestFiles.NewFolder(), "missing");
            TestFiles.MakeTiff(Path.Combine(input, "a.tif"));

            Assert.Contains("output folder", TestFiles.ConvertInWindow(input, output, 8, false));
            // A missing output folder is reported, not created, and the input keeps only its
            // source file.
            Assert.False(Directory.Exists(output));
            Assert.Equal(new[] { "a.tif" }, FileNames(input));
        }

        [Fact]
        public void ConvertSkipsATifThatIsNoImage()
        {
            string input = TestFiles.NewFolder(), output = TestFiles.NewFolder();
            File.WriteAllText(Path.Combine(input, "a.tif"), "not an image");
            TestFiles.MakeTiff(Path.Combine(input, "b.tif"));

            // A .tif holding text is named in the status while the other files still convert.
            Assert.Equal("Done, could not convert: a.tif", TestFiles.ConvertInWindow(input, output, 8, false));
            Assert.Equal(new[] { "b_page_0.png", "b_page_1.png" }, FileNames(output));
        }

        internal static string[] FileNames(string folder)
        {
            string[] names = Directory.GetFiles(folder);
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = Path.GetFileName(names[i]);
            }
            // GetFiles returns no fixed order, so sorting keeps the array comparisons stable.
            System.Array.Sort(names);
            return names;
        }
    }
}

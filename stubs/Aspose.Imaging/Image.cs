// Stand-in for Aspose.Imaging, which needs a paid licence and is not to be had here: the loading
// members TiffConverterWizard calls, decoding through SixLabors.ImageSharp.
using Aspose.Imaging.FileFormats.Tiff;
using Aspose.Imaging.ImageOptions;
using SixLabors.ImageSharp.Formats;
using SixLabors.ImageSharp.Formats.Tiff;
using SixLabors.ImageSharp.PixelFormats;
using System;
using System.IO;

namespace Aspose.Imaging
{
    public class Image : IDisposable
    {
        internal readonly SixLabors.ImageSharp.Image<Rgba32> Pixels;

        internal Image(SixLabors.ImageSharp.Image<Rgba32> pixels)
        {
            Pixels = pixels;
        }

        /// <summary>
        /// Loads the file with all its pages; a TIFF gives a TiffImage. A file that is not an
        /// image throws.
        /// </summary>
        public static Image Load(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                IImageFormat format;
                SixLabors.ImageSharp.Image<Rgba32> pixels = SixLabors.ImageSharp.Image.Load<Rgba32>(stream, out format);
                return format is TiffFormat ? new TiffImage(pixels) : new Image(pixels);
            }
        }

        public static Image Load(string path, LoadOptions options)
        {
            return Load(path);
        }

        /// <summary>
        /// Writes the first page in the format of options.
        /// </summary>
        public void Save(string path, ImageOptionsBase options)
        {
            options.Save(Pixels, path);
        }

        public void Dispose()
        {
            Pixels.Dispose();
        }
    }

    public class LoadOptions
    {
        // A hint only: ImageSharp sizes its buffers itself.
        public int BufferSizeHint { get; set; }
    }
}

namespace Aspose.Imaging.FileFormats.Tiff
{
    public class TiffImage : Image
    {
        public TiffFrame[] Frames { get; }

        internal TiffImage(SixLabors.ImageSharp.Image<Rgba32> pixels) : base(pixels)
        {
            Frames = new TiffFrame[pixels.Frames.Count];
            for (int i = 0; i < Frames.Length; i++)
            {
                Frames[i] = new TiffFrame(this, i);
            }
        }
    }

    public class TiffFrame
    {
        private readonly TiffImage owner;
        private readonly int index;

        internal TiffFrame(TiffImage owner, int index)
        {
            this.owner = owner;
            this.index = index;
        }

        /// <summary>
        /// Writes this page alone in the format of options.
        /// </summary>
        public void Save(string path, ImageOptionsBase options)
        {
            using (SixLabors.ImageSharp.Image<Rgba32> page = owner.Pixels.Frames.CloneFrame(index))
            {
                options.Save(page, path);
            }
        }
    }
}

namespace Aspose.Imaging.FileFormats.Tiff.Enums
{
    public enum TiffExpectedFormat
    {
        TiffDeflateRgb
    }
}

namespace Aspose.Imaging.FileFormats.Png
{
    public enum PngColorType
    {
        Truecolor
    }
}

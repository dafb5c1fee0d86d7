// Stand-in for Aspose.Imaging, which needs a paid licence and is not to be had here: the save
// options TiffConverterWizard calls, encoding through SixLabors.ImageSharp, and a plain PSD writer.
using Aspose.Imaging.FileFormats.Tiff.Enums;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats.Bmp;
using SixLabors.ImageSharp.Formats.Png;
using SixLabors.ImageSharp.Formats.Tiff;
using SixLabors.ImageSharp.Formats.Tiff.Constants;
using SixLabors.ImageSharp.PixelFormats;
using System.IO;
using System.Text;

namespace Aspose.Imaging.ImageOptions
{
    public abstract class ImageOptionsBase
    {
        internal void Save(Image<Rgba32> image, string path)
        {
            using (FileStream stream = File.Create(path))
            {
                Write(image, stream);
            }
        }

        internal abstract void Write(Image<Rgba32> image, Stream stream);
    }

    public class JpegOptions : ImageOptionsBase
    {
        internal override void Write(Image<Rgba32> image, Stream stream)
        {
            image.SaveAsJpeg(stream);
        }
    }

    public class GifOptions : ImageOptionsBase
    {
        internal override void Write(Image<Rgba32> image, Stream stream)
        {
            image.SaveAsGif(stream);
        }
    }

    public class BmpOptions : ImageOptionsBase
    {
        public int BitsPerPixel { get; set; } = 24;

        internal override void Write(Image<Rgba32> image, Stream stream)
        {
            image.SaveAsBmp(stream, new BmpEncoder { BitsPerPixel = (BmpBitsPerPixel)BitsPerPixel });
        }
    }

    public class PngOptions : ImageOptionsBase
    {
        // Truecolor, the only type the program asks for, writes an RGB PNG.
        public Aspose.Imaging.FileFormats.Png.PngColorType ColorType { get; set; }

        internal override void Write(Image<Rgba32> image, Stream stream)
        {
            image.SaveAsPng(stream, new PngEncoder { ColorType = SixLabors.ImageSharp.Formats.Png.PngColorType.Rgb, BitDepth = PngBitDepth.Bit8 });
        }
    }

    public class TiffOptions : ImageOptionsBase
    {
        // TiffDeflateRgb, the only format the program asks for: 8 bits a channel RGB, deflated.
        public TiffOptions(TiffExpectedFormat format)
        {
        }

        internal override void Write(Image<Rgba32> image, Stream stream)
        {
            image.SaveAsTiff(stream, new TiffEncoder { BitsPerPixel = TiffBitsPerPixel.Bit24, Compression = TiffCompression.Deflate });
        }
    }

    public class PsdOptions : ImageOptionsBase
    {
        /// <summary>
        /// Writes the first page as a flat Photoshop file: RGB, 8 bits a channel, no colour-mode
        /// data, resources or layers, and the raw image data one channel plane after another.
        /// </summary>
        internal override void Write(Image<Rgba32> image, Stream stream)
        {
            int width = image.Width;
            int height = image.Height;
            stream.Write(Encoding.ASCII.GetBytes("8BPS"), 0, 4);
            WriteBigEndian(stream, 1, 2);
            stream.Write(new byte[6], 0, 6);
            WriteBigEndian(stream, 3, 2);
            WriteBigEndian(stream, (uint)height, 4);
            WriteBigEndian(stream, (uint)width, 4);
            WriteBigEndian(stream, 8, 2);
            WriteBigEndian(stream, 3, 2);
            // Empty colour-mode, resource and layer sections, then raw (uncompressed) data.
            WriteBigEndian(stream, 0, 4);
            WriteBigEndian(stream, 0, 4);
            WriteBigEndian(stream, 0, 4);
            WriteBigEndian(stream, 0, 2);

            byte[] planes = new byte[3 * width * height];
            ImageFrame<Rgba32> frame = image.Frames.RootFrame;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Rgba32 pixel = frame[x, y];
                    int i = y * width + x;
                    planes[i] = pixel.R;
                    planes[width * height + i] = pixel.G;
                    planes[2 * width * height + i] = pixel.B;
                }
            }
            stream.Write(planes, 0, planes.Length);
        }

        private static void WriteBigEndian(Stream stream, uint value, int size)
        {
            for (int i = size - 1; i >= 0; i--)
            {
                stream.WriteByte((byte)(value >> (8 * i)));
            }
        }
    }
}

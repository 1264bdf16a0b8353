// Stand-in for Aspose.Imaging (licensed, not served by any registry): only the members MainWindow calls.
// A CorelDRAW X4+ drawing is a ZIP archive holding its preview picture under metadata/thumbnails/;
// the drawing is rendered as that picture and written with System.Drawing, or as a one-page PDF with iTextSharp.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using Aspose.Imaging.FileFormats.Tiff.Enums;
using Aspose.Imaging.ImageOptions;
using iTextSharp.text.pdf;

namespace Aspose.Imaging
{
    public enum TextRenderingHint { SingleBitPerPixel }

    public enum SmoothingMode { None }

    /// <summary>
    /// Unlike Aspose.Imaging's Image, which is disposable and used in using blocks, this stub class
    /// does not implement IDisposable and keeps its bitmap until it is collected.
    /// </summary>
    public class Image
    {
        private readonly Bitmap picture;

        private Image(Bitmap picture)
        {
            this.picture = picture;
        }

        public System.Drawing.Size Size
        {
            get { return picture.Size; }
        }

        // Throws for a file that is not a ZIP holding a thumbnail, as for a corrupt drawing.
        public static Image Load(string filePath)
        {
            using (ZipArchive drawing = new ZipArchive(File.OpenRead(filePath)))
            {
                foreach (ZipArchiveEntry entry in drawing.Entries)
                {
                    if (entry.FullName.StartsWith("metadata/thumbnails/", StringComparison.OrdinalIgnoreCase) && entry.Name.Length > 0)
                    {
                        MemoryStream thumbnail = new MemoryStream();
                        using (Stream stream = entry.Open())
                        {
                            stream.CopyTo(thumbnail);
                        }
                        return new Image(new Bitmap(thumbnail));
                    }
                }
            }
            throw new InvalidDataException("No preview picture in drawing " + filePath);
        }

        public void Save(string filePath, ImageOptionsBase options)
        {
            SizeF pageSize = options.VectorRasterizationOptions == null ? SizeF.Empty : options.VectorRasterizationOptions.PageSize;
            // With a page size set, this stub stretches the stored preview bitmap to that size,
            // whereas Aspose.Imaging rasterizes the drawing's vector content at that size.
            Bitmap page = pageSize.IsEmpty ? picture : new Bitmap(picture, System.Drawing.Size.Round(pageSize));

            using (FileStream output = File.Create(filePath))
            {
                if (options is PdfOptions)
                {
                    MemoryStream png = new MemoryStream();
                    page.Save(png, ImageFormat.Png);

                    iTextSharp.text.Document document = new iTextSharp.text.Document(new iTextSharp.text.Rectangle(page.Width, page.Height), 0, 0, 0, 0);
                    PdfWriter.GetInstance(document, output);
                    document.Open();
                    document.Add(iTextSharp.text.Image.GetInstance(png.ToArray()));
                    document.Close();
                }
                else
                {
                    page.Save(output, options.Format);
                }
            }
        }
    }
}

namespace Aspose.Imaging.FileFormats.Tiff.Enums
{
    public enum TiffExpectedFormat { Default, TiffDeflateRgb }
}

namespace Aspose.Imaging.ImageOptions
{
    public enum PositioningTypes { DefinedByDocument }

    public class CdrRasterizationOptions
    {
        public SizeF PageSize { get; set; }
        public TextRenderingHint TextRenderingHint { get; set; }
        public SmoothingMode SmoothingMode { get; set; }
        public PositioningTypes Positioning { get; set; }
    }

    public abstract class ImageOptionsBase
    {
        protected ImageOptionsBase(ImageFormat format)
        {
            Format = format;
        }

        internal ImageFormat Format { get; private set; }

        public CdrRasterizationOptions VectorRasterizationOptions { get; set; }
    }

    public class JpegOptions : ImageOptionsBase
    {
        public JpegOptions() : base(ImageFormat.Jpeg) { }
    }

    public class GifOptions : ImageOptionsBase
    {
        public GifOptions() : base(ImageFormat.Gif) { }
    }

    public class BmpOptions : ImageOptionsBase
    {
        public BmpOptions() : base(ImageFormat.Bmp) { }
    }

    public class PngOptions : ImageOptionsBase
    {
        public PngOptions() : base(ImageFormat.Png) { }
    }

    // System.Drawing's TIFF encoder picks its own compression: the expected format is not applied.
    public class TiffOptions : ImageOptionsBase
    {
        public TiffOptions(TiffExpectedFormat expectedFormat) : base(ImageFormat.Tiff) { }
    }

    public class PdfOptions : ImageOptionsBase
    {
        public PdfOptions() : base(null) { }
    }
}

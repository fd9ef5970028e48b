/*
 * Makes thumbnail bytes from an image stream. ThumbnailCreator reads the image, asks ImageResizer
 * for a size that keeps the aspect ratio and never enlarges, draws the scaled image into a new
 * bitmap and saves it in the format mapped from the content type. ImageSize carries width and
 * height between them.
 */
namespace NORLENIA.MVC.NET.Models
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;

    public class ImageResizer
    {
        public ImageSize Resize(ImageSize originalSize, ImageSize targetSize)
        {
            // Aspect ratio as width over height; above 1 means wider than tall.
            var factor = (float)originalSize.Width / originalSize.Height;

            var width = targetSize.Width;
            var height = targetSize.Height;
            // Shrinks only when a side exceeds the target: a wide image keeps the target width, a
            // tall or square one keeps the target height. For 800x400 into 100x100 the factor is
            // 2, giving width 100 and height 50.
            if (originalSize.Width > targetSize.Width || originalSize.Height > targetSize.Height)
            {
                if (factor > 1)
                {
                    height = (int)(targetSize.Width / factor);
                }
                else
                {
                    width = (int)(targetSize.Height * factor);
                }
            }
            else
            {
                // An image already within the target keeps its own size.
                width = originalSize.Width;
                height = originalSize.Height;
            }

            // Each side is at least 1 pixel, since the int casts can truncate to 0.
            return new ImageSize { Width = Math.Max(width, 1), Height = Math.Max(height, 1) };
        }
    }

    public class ThumbnailCreator
    {

        /// <summary>
        /// Only these three content types are accepted; any other makes Create throw
        /// KeyNotFoundException when it saves.
        /// </summary>
        private static readonly IDictionary<string, ImageFormat> ImageFormats = new Dictionary<string, ImageFormat>()
            {
                { "image/png", ImageFormat.Png },
                { "image/gif", ImageFormat.Gif },
                { "image/jpeg", ImageFormat.Jpeg }
            };
        private readonly ImageResizer resizer;

        public ThumbnailCreator()
        {
            resizer = new ImageResizer();
        }

        public byte[] Create(Stream source, ImageSize desiredSize, string contentType)
        {
            using (var image = Image.FromStream(source))
            {
                var originalSize = new ImageSize { Height = image.Height, Width = image.Width };
                var size = resizer.Resize(originalSize, desiredSize);

                using (var thumbnail = new Bitmap(size.Width, size.Height))
                {
                    ScaleImage(image, thumbnail);
                    using (var stream = new MemoryStream())
                    {
                        thumbnail.Save(stream, ImageFormats[contentType]);
                        return stream.ToArray();
                    }
                }
            }
        }

        private void ScaleImage(Image source, Image destination)
        {
            using (Graphics graphics = Graphics.FromImage(destination))
            {
                // SourceCopy replaces destination pixels, and the other settings ask for
                // high-quality bicubic scaling; DrawImage stretches the whole source over the
                // destination size.
                graphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
                graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graphics.DrawImage(source, 0, 0, destination.Width, destination.Height);
            }
        }
    }

    public class ImageSize
    {
        private int _Height;
        public int Height
        {
            get { return this._Height; }
            set { this._Height = value; }
        }

        private int _Width;
        public int Width
        {
            get { return this._Width; }
            set { this._Width = value; }
        }
    }
}

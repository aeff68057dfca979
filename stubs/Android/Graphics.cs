// Stand-in for Android.Graphics and Android.Graphics.Pdf: bitmaps and canvases over SkiaSharp, PDF pages rendered by PDFtoImage.
using System;
using System.IO;
using Android.OS;
using PDFtoImage;
using SkiaSharp;

namespace Android.Graphics
{
    public readonly record struct Color(byte R, byte G, byte B, byte A)
    {
        public static Color White => new Color(255, 255, 255, 255);
    }

    [Flags]
    public enum PaintFlags { UnderlineText = 8 }

    public class Paint { }

    public class Matrix { }

    public class Rect
    {
        public int Left, Top, Right, Bottom;

        public Rect(int left, int top, int right, int bottom)
        {
            Left = left; Top = top; Right = right; Bottom = bottom;
        }
    }

    /// <summary>A bitmap over an SKBitmap; a new one is transparent.</summary>
    public class Bitmap : IDisposable
    {
        internal readonly SKBitmap Sk;

        Bitmap(SKBitmap bitmap) { Sk = bitmap; }

        public enum Config { Argb8888 }

        public enum CompressFormat { Jpeg }

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            var bitmap = new SKBitmap(width, height);
            bitmap.Erase(SKColors.Transparent);
            return new Bitmap(bitmap);
        }

        public int Width => Sk.Width;

        public int Height => Sk.Height;

        public bool Compress(CompressFormat format, int quality, Stream stream) =>
            Sk.Encode(stream, SKEncodedImageFormat.Jpeg, quality);

        public void Dispose() => Sk.Dispose();
    }

    public class Canvas
    {
        readonly SKCanvas _canvas;

        public Canvas(Bitmap bitmap) { _canvas = new SKCanvas(bitmap.Sk); }

        public void DrawColor(Color color) => _canvas.DrawColor(new SKColor(color.R, color.G, color.B, color.A));

        public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint)
        {
            using (var copy = bitmap.Sk.Copy()) _canvas.DrawBitmap(copy, left, top);
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable { }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) { Color = color; }

        public Color Color { get; }
    }
}

namespace Android.Graphics.Pdf
{
    public enum PdfRenderMode { ForDisplay }

    /// <summary>Reads the whole file when opened; pages are rendered by PDFtoImage.</summary>
    public class PdfRenderer
    {
        readonly byte[] _pdf;

        public PdfRenderer(ParcelFileDescriptor input) { _pdf = File.ReadAllBytes(input.Path); }

        public int PageCount => Conversion.GetPageCount(_pdf);

        public Page OpenPage(int index) => new Page(_pdf, index);

        /// <summary>
        /// Closing does nothing here, unlike Android, after which the renderer can no longer be
        /// used.
        /// </summary>
        public void Close() { }

        public class Page
        {
            readonly byte[] _pdf;
            readonly int _index;

            internal Page(byte[] pdf, int index)
            {
                _pdf = pdf;
                _index = index;
                var size = Conversion.GetPageSize(pdf, index);
                Width = (int)Math.Round(size.Width);
                Height = (int)Math.Round(size.Height);
            }

            /// <summary>Size in points (1/72 inch).</summary>
            public int Width { get; }

            public int Height { get; }

            /// <summary>Draws the page, scaled to fill destClip (the whole bitmap when null), over what the bitmap holds.</summary>
            public void Render(Bitmap destination, Rect destClip, Matrix transform, PdfRenderMode renderMode)
            {
                var r = destClip ?? new Rect(0, 0, destination.Width, destination.Height);
                var options = new RenderOptions(Width: r.Right - r.Left, Height: r.Bottom - r.Top, BackgroundColor: SKColors.Transparent);
                using (var page = Conversion.ToImage(_pdf, _index, null, options))
                using (var canvas = new SKCanvas(destination.Sk))
                    canvas.DrawBitmap(page, r.Left, r.Top);
            }

            public void Close() { }
        }
    }
}

/*
 * Renders one page of PDF bytes into a JPEG thumbnail sized to fit a view on Android.
 * CreateThumbnail writes the bytes to a temporary file through CreatePdfRenderer and opens the
 * requested page. It then scales the view size from density-independent units to pixels and asks
 * CalcBitmapSize for the largest size with the page's aspect ratio. The renderer is kept in a
 * field and closed before the result, page count included, is returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Graphics;
using Android.Graphics.Pdf;
using Android.OS;
using AnyPDF.Droid.Providers;
using AnyPDF.Services.Pdf;
using Plugin.CurrentActivity;
using Java.IO;
using Math = System.Math;


[assembly: Xamarin.Forms.Dependency(typeof(PdfService))]

namespace AnyPDF.Droid.Providers
{
    public class PdfService : IPdfService
    {
        private PdfRenderer _pdfRenderer;

        public ThumbnailInfo CreateThumbnail(byte[] pdfFileData, int pageNumber, int viewWidth, int viewHeight)
        {
            _pdfRenderer = CreatePdfRenderer(pdfFileData);

            MemoryStream outputStream = new MemoryStream();

            // The page number is used as PdfRenderer's zero-based page index.
            var page = _pdfRenderer.OpenPage(pageNumber);
            
            var density = CrossCurrentActivity.Current.AppContext.Resources.DisplayMetrics.Density;

            // Density turns view units into pixels: a 100-unit width at density 2.5 becomes 250
            // pixels.
            viewWidth = Convert.ToInt32(viewWidth * density);
            viewHeight = Convert.ToInt32(viewHeight * density);

            var bitmapSize = CalcBitmapSize(viewWidth, viewHeight, page.Width, page.Height);

            using (var bitmap = Bitmap.CreateBitmap(bitmapSize[0], bitmapSize[1], Bitmap.Config.Argb8888))
            {
                var canvas = new Canvas(bitmap);
                // The new bitmap starts transparent, so painting it white first gives a page
                // without its own background a white backdrop in the JPEG.
                canvas.DrawColor(Android.Graphics.Color.White);
                page.Render(bitmap, new Rect(0, 0, bitmapSize[0], bitmapSize[1]), null, PdfRenderMode.ForDisplay);
                canvas.DrawBitmap(bitmap, 0, 0, null);
                // JPEG at quality 50 keeps the thumbnail bytes small.
                bitmap.Compress(Bitmap.CompressFormat.Jpeg, 50, outputStream);
                page.Close();
            }

            var totalPages = _pdfRenderer.PageCount;
            
            _pdfRenderer.Close();

            return new ThumbnailInfo()
            {
                TotalPage = totalPages,
                CurrentPage = pageNumber,
                CurrentPageThumbnail = outputStream.ToArray()
            };
        }

        private PdfRenderer CreatePdfRenderer(byte[] pdfFileData)
        {
            Java.IO.File tempFile = Java.IO.File.CreateTempFile("theta", "theta");

            var outputStream = new FileOutputStream(tempFile);
            outputStream.Write(pdfFileData);
            outputStream.Close();
            
            // PdfRenderer reads from a seekable file descriptor, which is why the bytes go through
            // a temporary file rather than straight from memory.
            PdfRenderer pdfRenderer = new PdfRenderer(ParcelFileDescriptor.Open(tempFile, ParcelFileMode.ReadOnly));

            // The open descriptor keeps the bytes, so the temporary file can go now.
            tempFile.Delete();
            
            return pdfRenderer;
        }

        private int[] CalcBitmapSize(int viewWidth, int viewHeight, int pdfWidth, int pdfHeight)
        {
            List<int> size = new List<int>();

            var viewRate = (double) viewWidth/viewHeight;
            var pdfRate = (double) pdfWidth/pdfHeight;

            int width = 0;
            int height = 0;

            // A view wider than the page fills the height: view 600x300 and page 612x792 give
            // height 300 and width (int)(300*0.773)=231. Otherwise the width fills, so view
            // 300x600 gives width 300 and height 388.
            if (viewRate > pdfRate)
            {
                height = viewHeight;
                width = (int) (height*pdfRate);
            }
            else
            {
                width = viewWidth;
                height = (int) (width/pdfRate);
            }

            size.Add(width);
            size.Add(height);

            return size.ToArray();
        }
    }
}

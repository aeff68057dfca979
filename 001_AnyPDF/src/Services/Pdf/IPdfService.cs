namespace AnyPDF.Services.Pdf
{
    /// <summary>
    /// Renders PDF pages; implemented in each platform head.
    /// </summary>
    public interface IPdfService
    {
        ThumbnailInfo CreateThumbnail(byte[] pdfFileData, int pageNumber, int viewWidth, int viewHeight);
    }
}

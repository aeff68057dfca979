namespace AnyPDF.Services.Pdf
{
    /// <summary>
    /// A page thumbnail as JPEG bytes, with the page it shows and the document's page count.
    /// </summary>
    public class ThumbnailInfo
    {
        public int TotalPage { get; set; }

        public int CurrentPage { get; set; }

        public byte[] CurrentPageThumbnail { get; set; }
    }
}

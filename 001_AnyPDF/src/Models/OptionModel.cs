using Xamarin.Forms;

namespace AnyPDF.Models
{
    public enum OptionName
    {
        ViewAsGrid,
        ViewAsList,
        SortByDate,
        SortByName,
        SortBySize
    }

    /// <summary>
    /// One row of the layout options panel.
    /// </summary>
    public class OptionModel
    {
        public OptionName Name { get; set; }

        public string Icon { get; set; }

        public Color IconColor { get; set; }

        public string Title { get; set; }
    }
}

/*
 * Describes one action a document can offer: each ActionModel pairs an ActionName with the icon,
 * icon colour and title shown for it.
 */
using Xamarin.Forms;

namespace AnyPDF.Models
{
    public enum ActionName
    {
        ShareLink,
        EmailLink,
        Rename,
        Delete
    }

    /// <summary>
    /// One row of the document options panel.
    /// </summary>
    public class ActionModel
    {
        public ActionName Name { get; set; }

        public string Icon { get; set; }

        public Color IconColor { get; set; }

        public string Title { get; set; }

        public bool ShowSeperator { get; set; }
    }
}

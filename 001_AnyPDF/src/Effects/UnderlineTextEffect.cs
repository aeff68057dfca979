using Xamarin.Forms;

namespace AnyPDF.Effects
{
    /// <summary>
    /// Underlines a label's text through the platform effect exported as "UnderlineTextEffect".
    /// </summary>
    public class UnderlineTextEffect : RoutingEffect
    {
        public const string GroupName = "AnyPDF";

        public UnderlineTextEffect() : base($"{GroupName}.{nameof(UnderlineTextEffect)}")
        {
        }
    }
}

/*
 * An exported Xamarin.Forms effect that underlines Android text by adding the underline flag to
 * the native TextView's paint flags when the effect attaches.
 */
using AnyPDF.Droid.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Widget;

[assembly: ResolutionGroupName("AnyPDF")]
[assembly: ExportEffect(typeof(UnderlineTextEffect), "UnderlineTextEffect")]

namespace AnyPDF.Droid.Effects {
    public class UnderlineTextEffect : PlatformEffect {
        protected override void OnAttached() {
            var control = Control as TextView;
            // Controls that are not TextViews are left as they are.
            if (control != null) {
                control.PaintFlags |= PaintFlags.UnderlineText;
            }
        }

        protected override void OnDetached() {
        }
    }
}

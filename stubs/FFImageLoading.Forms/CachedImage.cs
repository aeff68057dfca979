// Stand-in for FFImageLoading: CachedImage is a plain Image that keeps its transformations; a tint is described by its Key.
using System.Collections.Generic;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    /// <summary>
    /// No caching, downsampling or transformation is applied here, unlike FFImageLoading;
    /// Transformations is only stored.
    /// </summary>
    public class CachedImage : Image
    {
        public static readonly BindableProperty TransformationsProperty = BindableProperty.Create(nameof(Transformations),
            typeof(List<ITransformation>), typeof(CachedImage));

        public List<ITransformation> Transformations
        {
            get => (List<ITransformation>)GetValue(TransformationsProperty);
            set => SetValue(TransformationsProperty, value);
        }

        public bool BitmapOptimizations { get; set; }
    }
}

namespace FFImageLoading.Work
{
    public interface ITransformation
    {
        /// <summary>Identifies the transformation and its settings.</summary>
        string Key { get; }
    }
}

namespace FFImageLoading.Transformations
{
    public class TintTransformation : ITransformation
    {
        public TintTransformation(int r, int g, int b, int a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public int R { get; set; }
        public int G { get; set; }
        public int B { get; set; }
        public int A { get; set; }
        public bool EnableSolidColor { get; set; }

        public string Key => $"TintTransformation,{R},{G},{B},{A}" + (EnableSolidColor ? ",solid" : "");
    }
}

/*
 * Gives menu list cells a selected look on Android by recolouring the background, label text and
 * icon tint. GetCellCore runs first for each cell view and captures the native view, icon, label,
 * unselected text colour and background into fields. OnCellPropertyChanged reads those fields on
 * each IsSelected change, either applying the selected colours or restoring the captured ones.
 * Each GetCellCore call overwrites the fields with the view it has just built.
 */
using AnyPDF.Droid.Renderers.ListView;
using AnyPDF.Renderers.ListView;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Android.Graphics.Drawables;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(MenuItemViewCell), typeof(MenuItemViewCellRenderer))]

namespace AnyPDF.Droid.Renderers.ListView
{
    public class MenuItemViewCellRenderer : Xamarin.Forms.Platform.Android.ViewCellRenderer
    {
        private Android.Views.View _cellCore;
        private Drawable _unselectedBackground;
        private CachedImage _icon;
        private Label _text;
        private Color _unselectedColor;
        private bool _selected;

        protected override Android.Views.View GetCellCore(Cell item, Android.Views.View convertView, ViewGroup parent, Android.Content.Context context)
        {
            _cellCore = base.GetCellCore(item, convertView, parent, context);

            var cell = item as MenuItemViewCell;
            if (cell != null)
            {
                // The cell's view is expected to be a StackLayout with the icon image first and
                // the label second; other child types leave the matching field null, and that
                // part's recolouring is skipped.
                var itemView = cell.View as StackLayout;

                _icon = itemView?.Children[0] as CachedImage;
                _text = itemView?.Children[1] as Label;

                // The label of a selected cell already wears the selected colour, so a view
                // rebuilt while selected keeps the earlier capture.
                if (_text != null && !cell.IsSelected)
                {
                    _unselectedColor = _text.TextColor;
                }
            }

            // Each rebuild starts unselected; each IsSelected change then sets the flag from the cell.
            _selected = false;

            // The original background drawable is kept so deselection can put it back instead of
            // leaving a flat colour.
            _unselectedBackground = _cellCore.Background;

            return _cellCore;
        }

        protected override void OnCellPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnCellPropertyChanged(sender, e);

            if (e.PropertyName == nameof(MenuItemViewCell.IsSelected))
            {
                var cell = sender as MenuItemViewCell;
                if (cell == null)
                {
                    return;
                }

                _selected = cell.IsSelected;

                // Selection sets background, text colour and icon tint together, and the else
                // branch restores all three from the captured values.
                if (_selected)
                {
                    _cellCore.SetBackgroundColor(cell.SelectedBackgroundColor.ToAndroid());

                    if (_text != null)
                    {
                        _text.TextColor = cell.SelectedForcegroundColor;
                    }

	                if (_icon != null)
	                {
		                var color = cell.SelectedForcegroundColor;

		                // Forms colour channels run from 0 to 1 while the tint takes 0 to 255: a
		                // channel of 0.5 becomes 127.5, which Convert.ToInt32 rounds to the even
		                // 128.
		                int colorR = Convert.ToInt32(color.R * 255);
		                int colorG = Convert.ToInt32(color.G * 255);
		                int colorB = Convert.ToInt32(color.B * 255);
		                int colorA = Convert.ToInt32(color.A * 255);

		                // Setting the property replaces the whole transformation list, so the new
		                // tint takes the place of any earlier one rather than stacking on it.
		                _icon.SetValue(CachedImage.TransformationsProperty,
			                new List<ITransformation>
				                {new TintTransformation(colorR, colorG, colorB, colorA) {EnableSolidColor = true}});
	                }
                }
                else
                {
                    // The captured drawable is reapplied, undoing the flat selected colour.
                    _cellCore.SetBackground(_unselectedBackground);

                    if (_text != null)
                    {
                        _text.TextColor = _unselectedColor;
                    }

	                if (_icon != null)
	                {
		                // The icon is tinted back with the label's original text colour, so it
		                // matches the unselected text; a label with no colour of its own leaves the
		                // icon untinted.
		                var color = _unselectedColor;

		                int colorR = Convert.ToInt32(color.R * 255);
		                int colorG = Convert.ToInt32(color.G * 255);
		                int colorB = Convert.ToInt32(color.B * 255);
		                int colorA = Convert.ToInt32(color.A * 255);

		                _icon.SetValue(CachedImage.TransformationsProperty, color.IsDefault ? new List<ITransformation>() :
			                new List<ITransformation>
				                {new TintTransformation(colorR, colorG, colorB, colorA) {EnableSolidColor = true}});
	                }
                }
            }
        }
    }
}

/*
 * Options panel whose inner mainContent element has its own DocumentOptionsViewModel; the
 * CurrentFile bindable property forwards each change into that view model.
 */
using AnyPDF.Models;
using AnyPDF.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AnyPDF.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DocumentOptionsView : ContentView
	{
		public DocumentOptionsView()
		{
			InitializeComponent();

			// Setting this on mainContent rather than on the view itself means bindings on
			// CurrentFile still resolve against the parent's context.
			mainContent.BindingContext = new DocumentOptionsViewModel();
		}

		public FirebaseFileInfo CurrentFile
		{
			get { return (FirebaseFileInfo)GetValue(CurrentFileProperty); }
			set { SetValue(CurrentFileProperty, value); }
		}

		public static readonly BindableProperty CurrentFileProperty =
			BindableProperty.Create(nameof(CurrentFile), typeof(FirebaseFileInfo), typeof(DocumentOptionsView), null, BindingMode.TwoWay, null, OnCurrentFilePropertyChanged);

		/// <summary>
		/// Any value that is not a FirebaseFileInfo, including null, clears the view model's file.
		/// </summary>
		static void OnCurrentFilePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
		{
			((DocumentOptionsViewModel)((DocumentOptionsView)bindable).mainContent.BindingContext).CurrentFile = newvalue as FirebaseFileInfo;
		}
	}
}

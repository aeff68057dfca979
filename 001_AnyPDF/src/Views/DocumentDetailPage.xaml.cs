/*
 * Shows a document in the web view webViewPdf and links it to its view model through
 * MessagingCenter. When shown, it hands itself to a binding context that implements
 * IHandlePageAppearing. A DocumentSaving message runs the web view's save script, and the start
 * and end of web view navigation are re-sent as messages.
 */
using System;
using AnyPDF.Utils;
using AnyPDF.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AnyPDF.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DocumentDetailPage : ContentPage
	{
		public DocumentDetailPage()
		{
			InitializeComponent();

			MessagingCenter.Subscribe<DocumentDetailViewModel>(this, MessengerKeys.DocumentSaving, OnDocumentSaving);
		}

		protected async override void OnAppearing()
        {
			base.OnAppearing();

			if(BindingContext is ViewModels.Base.IHandlePageAppearing appearingParam)
            {
				await appearingParam.OnPageAppearingAsync(this);
            }
        }

		void OnDocumentSaving(DocumentDetailViewModel vm)
        {
			// The content loaded in the web view must define saveDocument for this call to do
			// anything.
			webViewPdf.Eval("saveDocument();");
        }

        private void WebViewPdf_OnNavigating(object sender, WebNavigatingEventArgs e)
        {
			MessagingCenter.Send(this, MessengerKeys.WebViewNavigating);
        }

		private void WebViewPdf_OnNavigated(object sender, WebNavigatedEventArgs e)
		{
			MessagingCenter.Send(this, MessengerKeys.WebViewNavigated);
		}
    }
}

/*
 * Wraps the UserDialogs.Instance singleton so view models show toasts, alerts, confirmations,
 * prompts and a loading indicator through IDialogService; each method passes its arguments
 * straight on and returns the library's task.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;

namespace AnyPDF.Services.Dialog
{
    /// <summary>
    /// Dialogs through Acr.UserDialogs.
    /// </summary>
    public class DialogService : IDialogService
    {
        /// <summary>
        /// duration is in milliseconds: the default of 5000 becomes a five-second TimeSpan.
        /// </summary>
        public void ShowToast(string message, int duration = 5000)
        {
            UserDialogs.Instance.Toast(message, TimeSpan.FromMilliseconds(duration));
        }

        public Task ShowAlertAsync(string message, string title, string buttonLabel)
        {
            return UserDialogs.Instance.AlertAsync(message, title, buttonLabel);
        }

        public Task<bool> ShowConfirmAsync(string message, string title, string acceptLabel, string cancelLabel)
        {
            return UserDialogs.Instance.ConfirmAsync(message, title, acceptLabel, cancelLabel);
        }

        public void Prompt(string title, string message, string text, Action<string> onOk, Action<string> onCancel)
        {
            // The single OnAction callback is split in two: Ok sends the entered text to onOk,
            // anything else sends it to onCancel, and ?.Invoke skips whichever handler is null.
            UserDialogs.Instance.Prompt(new PromptConfig
            {
                Title = title,
                Message = message,
                Text = text,
                OnAction = result => (result.Ok ? onOk : onCancel)?.Invoke(result.Text)
            });
        }

        public void ShowLoading(string message)
        {
            UserDialogs.Instance.ShowLoading(message);
        }

        public void HideLoading()
        {
            UserDialogs.Instance.HideLoading();
        }
    }
}

/*
 * Dialog contract for view models: toasts with a duration in milliseconds, alerts, yes/no
 * confirmation, a text prompt with OK and cancel callbacks, and a loading indicator.
 */
using System;
using System.Threading.Tasks;

namespace AnyPDF.Services.Dialog
{
    public interface IDialogService
    {
        void ShowToast(string message, int duration = 5000);

        Task ShowAlertAsync(string message, string title, string buttonLabel);

        Task<bool> ShowConfirmAsync(string message, string title, string acceptLabel, string cancelLabel);

        void Prompt(string title, string message, string text, Action<string> onOk, Action<string> onCancel);

        void ShowLoading(string message);

        void HideLoading();
    }
}

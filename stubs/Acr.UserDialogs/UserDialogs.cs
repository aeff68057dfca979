// Stand-in for Acr.UserDialogs: dialogs on the console; confirm and prompt read the answer from standard input (no input: cancel).
using System;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public class PromptResult
    {
        public PromptResult(bool ok, string text)
        {
            Ok = ok;
            Text = text;
        }

        public bool Ok { get; }
        public string Text { get; }
    }

    public class PromptConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string Text { get; set; }
        public Action<PromptResult> OnAction { get; set; }
    }

    public interface IUserDialogs
    {
        void Toast(string message, TimeSpan? dismissTimer = null);
        void ShowLoading(string title = null);
        void HideLoading();
        Task AlertAsync(string message, string title = null, string okText = null);
        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null);
        IDisposable Prompt(PromptConfig config);
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; } = new ConsoleDialogs();
    }

    class ConsoleDialogs : IUserDialogs, IDisposable
    {
        public void Toast(string message, TimeSpan? dismissTimer = null) => Console.WriteLine($"Toast: {message}");

        public void ShowLoading(string title = null) => Console.WriteLine($"Loading: {title}");

        /// <summary>
        /// Does nothing in this stub, whereas Acr.UserDialogs closes the loading dialog that
        /// ShowLoading opened.
        /// </summary>
        public void HideLoading()
        {
        }

        public Task AlertAsync(string message, string title = null, string okText = null)
        {
            Console.WriteLine($"Alert: {title}: {message}");
            return Task.CompletedTask;
        }

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null)
        {
            Console.WriteLine($"Confirm: {title}: {message} [{okText}/{cancelText}]");
            var answer = Console.In.ReadLine()?.Trim();
            return Task.FromResult(answer != null && (string.Equals(answer, okText, StringComparison.OrdinalIgnoreCase)
                || string.Equals(answer, "y", StringComparison.OrdinalIgnoreCase) || string.Equals(answer, "yes", StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>
        /// OnAction runs synchronously before Prompt returns in this stub, whereas Acr.UserDialogs
        /// shows the dialog and calls OnAction later, when the user answers.
        /// </summary>
        public IDisposable Prompt(PromptConfig config)
        {
            Console.WriteLine($"Prompt: {config.Title}: {config.Message} [{config.Text}]");
            var line = Console.In.ReadLine();
            config.OnAction(string.IsNullOrEmpty(line) ? new PromptResult(false, config.Text) : new PromptResult(true, line));
            return this;
        }

        /// <summary>The console prompt is over once answered: nothing to close.</summary>
        public void Dispose()
        {
        }
    }
}

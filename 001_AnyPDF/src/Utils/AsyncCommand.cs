using System;
using System.Threading.Tasks;

namespace AnyPDF.Utils
{
    /// <summary>
    /// Command that runs an async method, over MvvmHelpers' AsyncCommand.
    /// </summary>
    public class AsyncCommand : MvvmHelpers.Commands.AsyncCommand
    {
        public AsyncCommand(Func<Task> execute) : base(execute)
        {
        }
    }
}

// Stand-in for Plugin.FilePicker: the picker reads the picked file's path from standard input (empty or missing file: cancelled).
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.FilePicker.Abstractions;

namespace Plugin.FilePicker
{
    public static class CrossFilePicker
    {
        public static IFilePicker Current { get; } = new ConsoleFilePicker();
    }

    class ConsoleFilePicker : IFilePicker
    {
        /// <summary>
        /// allowedTypes is ignored here, unlike the plugin, which limits the picker to those file
        /// types.
        /// </summary>
        public Task<FileData> PickFile(string[] allowedTypes = null)
        {
            Console.WriteLine("Pick a file:");
            var path = Console.In.ReadLine()?.Trim();
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return Task.FromResult<FileData>(null);
            return Task.FromResult(new FileData(Path.GetFileName(path), File.ReadAllBytes(path)));
        }
    }
}

namespace Plugin.FilePicker.Abstractions
{
    public interface IFilePicker
    {
        Task<FileData> PickFile(string[] allowedTypes = null);
    }

    public class FileData
    {
        public FileData(string fileName, byte[] dataArray)
        {
            FileName = fileName;
            DataArray = dataArray;
        }

        public string FileName { get; }
        public byte[] DataArray { get; }
    }
}

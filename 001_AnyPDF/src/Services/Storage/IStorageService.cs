/*
 * Stores bytes as a named file in a folder, and deletes such a file.
 */
using System.Threading.Tasks;

namespace AnyPDF.Services.Storage
{
    public interface IStorageService
    {
        Task<string> AddFile(string folder, string fileName, byte[] data);

        Task DeleteFile(string folder, string fileName);
    }
}

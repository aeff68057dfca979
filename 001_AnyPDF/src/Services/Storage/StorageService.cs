using System.IO;
using System.Threading.Tasks;
using Firebase.Storage;

namespace AnyPDF.Services.Storage
{
    /// <summary>
    /// Files in Firebase Storage under {folder}/{fileName}.
    /// </summary>
    public class StorageService : IStorageService
    {
        public const string StorageBucket = "anypdf-storage";

        private readonly FirebaseStorage _storage = new FirebaseStorage(StorageBucket);

        /// <summary>
        /// Uploads the bytes and returns their download URL.
        /// </summary>
        public async Task<string> AddFile(string folder, string fileName, byte[] data)
        {
            return await _storage.Child(folder).Child(fileName).PutAsync(new MemoryStream(data));
        }

        public Task DeleteFile(string folder, string fileName)
        {
            return _storage.Child(folder).Child(fileName).DeleteAsync();
        }
    }
}

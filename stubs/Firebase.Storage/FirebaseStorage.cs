// Stand-in for Firebase.Storage: a replacement server keeping files in a local folder; a file's download URL is its file:// URI.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Firebase.Storage
{
    public class FirebaseStorage
    {
        readonly string _bucket;

        public FirebaseStorage(string storageBucket) => _bucket = storageBucket;

        public FirebaseStorageReference Child(string childRoot) =>
            new FirebaseStorageReference(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
                "Firebase.Storage", _bucket, childRoot));
    }

    public class FirebaseStorageReference
    {
        readonly string _path;

        internal FirebaseStorageReference(string path) => _path = path;

        public FirebaseStorageReference Child(string name) => new FirebaseStorageReference(Path.Combine(_path, name));

        /// <summary>
        /// The copy starts at once, and the task reports no progress, unlike Firebase.Storage,
        /// whose task exposes upload progress.
        /// </summary>
        public FirebaseStorageTask PutAsync(Stream stream) => new FirebaseStorageTask(Upload(stream));

        Task<string> GetDownloadUrlAsync() => File.Exists(_path)
            ? Task.FromResult(new Uri(Path.GetFullPath(_path)).AbsoluteUri)
            : throw new FirebaseStorageException($"Object not found: {_path}");

        public Task DeleteAsync()
        {
            if (!File.Exists(_path))
                throw new FirebaseStorageException($"Object not found: {_path}");
            File.Delete(_path);
            return Task.CompletedTask;
        }

        async Task<string> Upload(Stream stream)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            using (var file = File.Create(_path))
                await stream.CopyToAsync(file);
            return await GetDownloadUrlAsync();
        }
    }

    /// <summary>An upload in progress; awaiting it gives the download URL once the file is written.</summary>
    public class FirebaseStorageTask
    {
        readonly Task<string> _upload;

        internal FirebaseStorageTask(Task<string> upload) => _upload = upload;

        public TaskAwaiter<string> GetAwaiter() => _upload.GetAwaiter();
    }

    public class FirebaseStorageException : Exception
    {
        public FirebaseStorageException(string message) : base(message)
        {
        }
    }
}

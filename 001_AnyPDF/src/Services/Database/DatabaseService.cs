/*
 * Reads and writes document records and user records in a Firebase Realtime Database. Every call
 * builds a child path from the one shared FirebaseClient and returns the library's task unawaited,
 * so errors reach the caller.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using AnyPDF.Models;
using Firebase.Database;
using Firebase.Database.Query;

namespace AnyPDF.Services.Database
{
    /// <summary>
    /// Files are kept under files/{userId}/{key} for the signed-in user, users under users/{id}.
    /// </summary>
    public class DatabaseService : IDatabaseService
    {
        public const string DatabaseUrl = "https://anypdf-database.example/";

        private readonly FirebaseClient _client = new FirebaseClient(DatabaseUrl);

        /// <summary>
        /// Evaluated on every use, so it reads AppSettings.User at call time: add, update and
        /// delete act on whoever is signed in when they run, while GetFilesByUser takes its id
        /// explicitly.
        /// </summary>
        private ChildQuery UserFiles => _client.Child("files").Child(AppSettings.User.Id);

        public Task<IReadOnlyCollection<FirebaseObject<FirebaseFileInfo>>> GetFilesByUser(string userId)
        {
            return _client.Child("files").Child(userId).OnceAsync<FirebaseFileInfo>();
        }

        public Task<FirebaseObject<FirebaseFileInfo>> AddFileInfo(FirebaseFileInfo fileInfo)
        {
            return UserFiles.PostAsync(fileInfo);
        }

        public Task UpdateFileInfo(FirebaseFileInfo fileInfo)
        {
            return UserFiles.Child(fileInfo.Id).PutAsync(fileInfo);
        }

        public Task DeleteFileInfo(string fileId)
        {
            return UserFiles.Child(fileId).DeleteAsync();
        }

        public Task<User> GetUser(string userId)
        {
            return _client.Child("users").Child(userId).OnceSingleAsync<User>();
        }

        public Task UpdateUser(User user)
        {
            return _client.Child("users").Child(user.Id).PutAsync(user);
        }
    }
}

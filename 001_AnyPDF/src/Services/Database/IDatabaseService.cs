/*
 * The database operations behind the file list and the profile: listing, adding, updating and
 * deleting a user's document records, and reading and saving a user record.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using AnyPDF.Models;
using Firebase.Database;

namespace AnyPDF.Services.Database
{
    public interface IDatabaseService
    {
        Task<IReadOnlyCollection<FirebaseObject<FirebaseFileInfo>>> GetFilesByUser(string userId);

        Task<FirebaseObject<FirebaseFileInfo>> AddFileInfo(FirebaseFileInfo fileInfo);

        Task UpdateFileInfo(FirebaseFileInfo fileInfo);

        Task DeleteFileInfo(string fileId);

        Task<User> GetUser(string userId);

        Task UpdateUser(User user);
    }
}

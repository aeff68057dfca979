using System.Threading.Tasks;
using AnyPDF.Services.Database;
using AnyPDF.ViewModels.Base;
using Firebase.Auth;
using User = AnyPDF.Models.User;

namespace AnyPDF.Services.Authentication
{
    /// <summary>
    /// Signs in through Firebase Auth; the signed-in user's record is kept in AppSettings.
    /// </summary>
    public class AuthenticationService : IAuthenticationService
    {
        public const string FirebaseApiKey = "anypdf-api-key";

        private readonly FirebaseAuthProvider _authProvider = new FirebaseAuthProvider(new FirebaseConfig(FirebaseApiKey));

        private IDatabaseService DatabaseService => Locator.Instance.Resolve<IDatabaseService>();

        public User AuthenticatedUser => AppSettings.User;

        /// <summary>
        /// Signs in, then loads the user's record or creates it with User's defaults (Free plan, 3 credits).
        /// </summary>
        public async Task<User> LoginAsync(string email, string password)
        {
            var auth = await _authProvider.SignInWithEmailAndPasswordAsync(email, password);
            var user = await DatabaseService.GetUser(auth.User.LocalId)
                ?? new User { Id = auth.User.LocalId, Email = email };

            await UpdateUser(user);
            return user;
        }

        public Task LogoutAsync()
        {
            AppSettings.RemoveUserData();
            return Task.CompletedTask;
        }

        public Task ResetPasswordAsync(string email)
        {
            return _authProvider.SendPasswordResetEmailAsync(email);
        }

        public async Task UpdateUser(User user)
        {
            await DatabaseService.UpdateUser(user);
            AppSettings.User = user;
        }
    }
}

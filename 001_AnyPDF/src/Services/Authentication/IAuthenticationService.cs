/*
 * Contract for signing in and out, resetting a password, saving a user and reading the signed-in
 * user.
 */
using System.Threading.Tasks;
using AnyPDF.Models;

namespace AnyPDF.Services.Authentication
{
    public interface IAuthenticationService
    {
        User AuthenticatedUser { get; }

        Task<User> LoginAsync(string email, string password);

        Task LogoutAsync();

        Task ResetPasswordAsync(string email);

        Task UpdateUser(User user);
    }
}

// Stand-in for Firebase.Auth: sign-in against accounts kept in a local JSON file; the first sign-in of an address creates its account.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Firebase.Auth
{
    public enum AuthErrorReason
    {
        UserDisabled, SystemError, InvalidEmailAddress, MissingPassword, UnknownEmailAddress, WrongPassword, TooManyAttemptedLogins
    }

    public class FirebaseAuthException : Exception
    {
        public FirebaseAuthException(string requestData, string responseData, AuthErrorReason reason)
            : base($"Firebase sign-in failed: {reason}")
        {
            Reason = reason;
        }

        public AuthErrorReason Reason { get; }
    }

    public class FirebaseConfig
    {
        public FirebaseConfig(string apiKey) => ApiKey = apiKey;

        public string ApiKey { get; }
    }

    public class User
    {
        public string LocalId { get; set; }
    }

    public class FirebaseAuthLink
    {
        public User User { get; set; }
    }

    public class FirebaseAuthProvider
    {
        static readonly object Gate = new object();
        readonly FirebaseConfig _config;

        public FirebaseAuthProvider(FirebaseConfig config) => _config = config;

        string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
            "Firebase.Auth", _config.ApiKey, "accounts.json");

        public Task<FirebaseAuthLink> SignInWithEmailAndPasswordAsync(string email, string password)
        {
            Check(email);
            if (string.IsNullOrEmpty(password))
                throw new FirebaseAuthException(email, "", AuthErrorReason.MissingPassword);
            lock (Gate)
            {
                var accounts = Load();
                var key = email.ToLowerInvariant();
                var account = (JObject)accounts[key];
                // An unknown address is signed up on the spot, unlike Firebase, which rejects it.
                // For example, a first sign-in with any password creates the account, and that
                // password must then match on every later sign-in.
                if (account == null)
                {
                    accounts[key] = account = new JObject { ["localId"] = RandomId(28), ["email"] = email, ["passwordHash"] = Hash(password) };
                    Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                    File.WriteAllText(FilePath, accounts.ToString());
                }
                else if ((string)account["passwordHash"] != Hash(password))
                    throw new FirebaseAuthException(email, "", AuthErrorReason.WrongPassword);
                var user = new User { LocalId = (string)account["localId"] };
                return Task.FromResult(new FirebaseAuthLink { User = user });
            }
        }

        public Task SendPasswordResetEmailAsync(string email)
        {
            Check(email);
            lock (Gate)
            {
                if (Load()[email.ToLowerInvariant()] == null)
                    throw new FirebaseAuthException(email, "", AuthErrorReason.UnknownEmailAddress);
            }
            // No mail is sent; the address is only printed, unlike Firebase, which emails a reset
            // link.
            Console.WriteLine($"Password reset email sent to {email}");
            return Task.CompletedTask;
        }

        static void Check(string email)
        {
            if (email == null || !Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s.]+$"))
                throw new FirebaseAuthException(email, "", AuthErrorReason.InvalidEmailAddress);
        }

        JObject Load() => File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();

        static string Hash(string password)
        {
            using (var sha = SHA256.Create())
                return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(password)).Select(b => b.ToString("x2")));
        }

        static string RandomId(int length)
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            var bytes = new byte[length];
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(bytes);
            return new string(bytes.Select(b => chars[b % chars.Length]).ToArray());
        }
    }
}

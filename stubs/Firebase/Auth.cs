// Stand-in for Firebase Authentication (Firebase.Auth). Plain stand-in for a sign-in service: accounts (email,
// a hash of the password, user id) are kept in <persistentDataPath>/firebase/auth.json; signing in works only with
// a pair that was signed up, otherwise the task faults.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Firebase.Auth
{
	public class FirebaseUser
	{
		public string UserId { get; internal set; }
		/// <summary>
		/// Always empty in this stub, whereas Firebase answers the profile's display name, which
		/// can be null.
		/// </summary>
		public string DisplayName { get { return ""; } }
	}

	public class FirebaseAuth
	{
		class Account { public string uid; public string password_sha256; }

		static string StoreFile { get { return Path.Combine(UnityEngine.Application.persistentDataPath, "firebase", "auth.json"); } }

		public static FirebaseAuth DefaultInstance { get; } = new FirebaseAuth();
		public FirebaseUser CurrentUser { get; private set; }

		static Dictionary<string, Account> Load()
		{
			return File.Exists(StoreFile) ? JsonConvert.DeserializeObject<Dictionary<string, Account>>(File.ReadAllText(StoreFile)) : new Dictionary<string, Account>();
		}

		static string Hash(string _password)
		{
			using (SHA256 sha = SHA256.Create()) return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(_password ?? "")));
		}

		static Task<FirebaseUser> Fail(string _message)
		{
			return Task.FromException<FirebaseUser>(new Exception(_message));
		}

		public Task<FirebaseUser> CreateUserWithEmailAndPasswordAsync(string _email, string _password)
		{
			lock (DefaultInstance)
			{
				string email = (_email ?? "").Trim().ToLowerInvariant();
				Dictionary<string, Account> accounts = Load();
				// Any non-empty password is taken here, while Firebase rejects passwords shorter
				// than six characters.
				if (email == "" || string.IsNullOrEmpty(_password)) return Fail("An email address and a password must be provided.");
				if (accounts.ContainsKey(email)) return Fail("The email address is already in use by another account.");
				accounts[email] = new Account { uid = Guid.NewGuid().ToString("N"), password_sha256 = Hash(_password) };
				Directory.CreateDirectory(Path.GetDirectoryName(StoreFile));
				File.WriteAllText(StoreFile, JsonConvert.SerializeObject(accounts, Formatting.Indented));
				CurrentUser = new FirebaseUser { UserId = accounts[email].uid };
				return Task.FromResult(CurrentUser);
			}
		}

		public Task<FirebaseUser> SignInWithEmailAndPasswordAsync(string _email, string _password)
		{
			lock (DefaultInstance)
			{
				string email = (_email ?? "").Trim().ToLowerInvariant();
				if (!Load().TryGetValue(email, out Account account) || account.password_sha256 != Hash(_password))
					return Fail("The email address or the password is wrong.");
				CurrentUser = new FirebaseUser { UserId = account.uid };
				return Task.FromResult(CurrentUser);
			}
		}

		// No mail leaves this machine: the task succeeds for a known address and faults otherwise.
		public Task SendPasswordResetEmailAsync(string _email)
		{
			return Load().ContainsKey((_email ?? "").Trim().ToLowerInvariant()) ? Task.CompletedTask : Fail("There is no user record corresponding to this identifier.");
		}

		public void SignOut() { CurrentUser = null; }
	}
}

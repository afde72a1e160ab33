// Stand-in for Firebase Authentication (Unity SDK): a small sign-in service keeping its accounts in auth.json in the data folder; SMS codes are printed to the console.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;

namespace Firebase.Auth
{
	public class FirebaseAuth
	{
		public static FirebaseAuth DefaultInstance { get; } = new FirebaseAuth();

		public FirebaseUser CurrentUser { get; private set; }

		public Task<FirebaseUser> SignInWithCredentialAsync(Credential credential)
		{
			List<Account> accounts = Account.LoadAll();
			Account account;
			if (credential.Email != null)
			{
				account = accounts.Find(a => Account.SameEmail(a.email, credential.Email));
				if (account == null)
					return Account.Fail<FirebaseUser>("There is no user with this e-mail.");
				if (account.password != credential.Password)
					return Account.Fail<FirebaseUser>("The password is wrong.");
			}
			else
			{
				if (credential.VerificationId == null || !PhoneAuthProvider.Sent.TryGetValue(credential.VerificationId, out (string phone, string code) sent))
					return Account.Fail<FirebaseUser>("The verification id is unknown.");
				if (credential.Code != sent.code)
					return Account.Fail<FirebaseUser>("The SMS code is wrong.");
				PhoneAuthProvider.Sent.Remove(credential.VerificationId);
				account = accounts.Find(a => a.phone == sent.phone);
				if (account == null)
				{
					account = new Account { uid = Guid.NewGuid().ToString("N"), phone = sent.phone };
					accounts.Add(account);
					Account.SaveAll(accounts);
				}
			}
			CurrentUser = new FirebaseUser { UserId = account.uid, Email = account.email };
			return Task.FromResult(CurrentUser);
		}
	}

	public class FirebaseUser
	{
		public string UserId { get; internal set; }
		public string Email { get; internal set; }

		// Adds an e-mail and password to this account; faults if the e-mail is taken or the account already has one.
		public Task<FirebaseUser> LinkWithCredentialAsync(Credential credential)
		{
			List<Account> accounts = Account.LoadAll();
			Account account = accounts.Find(a => a.uid == UserId);
			if (account == null || credential == null || string.IsNullOrEmpty(credential.Email) || string.IsNullOrEmpty(credential.Password))
				return Account.Fail<FirebaseUser>("Cannot link this credential.");
			if (!string.IsNullOrEmpty(account.email))
				return Account.Fail<FirebaseUser>("An e-mail is already linked to this account.");
			if (accounts.Exists(a => Account.SameEmail(a.email, credential.Email)))
				return Account.Fail<FirebaseUser>("The e-mail is already in use by another account.");
			account.email = Email = credential.Email;
			account.password = credential.Password;
			Account.SaveAll(accounts);
			return Task.FromResult(this);
		}

		public Task UpdatePasswordAsync(string password)
		{
			List<Account> accounts = Account.LoadAll();
			Account account = accounts.Find(a => a.uid == UserId);
			if (account == null || string.IsNullOrEmpty(account.email))
				return Account.Fail<object>("This account has no e-mail and password.");
			account.password = password;
			Account.SaveAll(accounts);
			return Task.CompletedTask;
		}
	}

	public class Credential
	{
		internal string Email, Password, VerificationId, Code;
	}

	public class ForceResendingToken
	{
	}

	public static class EmailAuthProvider
	{
		public static Credential GetCredential(string email, string password) => new Credential { Email = email ?? "", Password = password };
	}

	public class PhoneAuthProvider
	{
		// Codes sent and not yet used: verification id → (phone, code).
		internal static readonly Dictionary<string, (string phone, string code)> Sent = new Dictionary<string, (string phone, string code)>();

		public static PhoneAuthProvider GetInstance(FirebaseAuth auth) => new PhoneAuthProvider();

		/// <summary>
		/// The timeout and resending token are ignored and verificationCompleted is never called
		/// here, whereas the Firebase SDK can call it on Android when it verifies the number
		/// without a typed code; in this stub every sign-in by phone needs the printed code.
		/// </summary>
		public void VerifyPhoneNumber(string phoneNumber, uint autoVerifyTimeOutMs, ForceResendingToken forceReSendingToken,
			Action<Credential> verificationCompleted, Action<string> verificationFailed, Action<string, ForceResendingToken> codeSent)
		{
			if (string.IsNullOrWhiteSpace(phoneNumber))
			{
				verificationFailed?.Invoke("The phone number is empty.");
				return;
			}
			string code = Random.Shared.Next(1000000).ToString("D6");
			string verificationId = Guid.NewGuid().ToString("N");
			Sent[verificationId] = (phoneNumber, code);
			Console.WriteLine("SMS to " + phoneNumber + ": " + code);
			codeSent?.Invoke(verificationId, new ForceResendingToken());
		}

		public Credential GetCredential(string verificationId, string verificationCode) => new Credential { VerificationId = verificationId, Code = verificationCode };
	}

	// An account in auth.json.
	class Account
	{
		public string uid, email, password, phone;

		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		internal static List<Account> LoadAll()
		{
			string file = Stubs.DataFolder.PathOf("auth.json");
			return (File.Exists(file) ? JsonSerializer.Deserialize<List<Account>>(File.ReadAllText(file), options) : null) ?? new List<Account>();
		}

		internal static void SaveAll(List<Account> accounts) => File.WriteAllText(Stubs.DataFolder.PathOf("auth.json"), JsonSerializer.Serialize(accounts, options));

		internal static bool SameEmail(string a, string b) => !string.IsNullOrEmpty(a) && string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

		internal static Task<T> Fail<T>(string message) => Task.FromException<T>(new FirebaseException(message));
	}
}

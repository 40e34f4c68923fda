/*
 * Sends serial-number validation and registration requests to a web endpoint and parses the
 * replies. A lazily created, hidden singleton GameObject hosts the coroutines. Validate and
 * Register post a form with the function name, device id, serial and ISBN. The matching
 * CheckCoroutine overload then waits for the response and either calls the error callback or
 * parses the text into a ValidationResult or RegistrationResult for the success callback. Dispose
 * destroys the host and clears the instance, so the next access to Instance creates a new one.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using UnityEngine;

namespace IxvaLin.Core.Registration
{
	public class ClientRegistration : MonoBehaviour, IDisposable
	{
		/// <summary>
		/// When the REGISTRATION_URL environment variable is set, it overrides the built-in
		/// endpoint.
		/// </summary>
		protected static string url { get { return Environment.GetEnvironmentVariable("REGISTRATION_URL") ?? "http://www.vendor.example/content/paintar/php/paintar.php"; } }

		protected static ClientRegistration _instance;

		protected ClientRegistration (){}

		public static ClientRegistration Instance
		{
			get
			{
				var instance = _instance;

				// The cast to object makes this a plain reference check that bypasses Unity's null
				// overload, so Dispose must clear _instance before a new host can be made.
				if ((object)instance == null)
				{
					var gameObject = new GameObject(typeof(ClientRegistration).Name);

					// HideAndDontSave keeps the host out of the hierarchy and stops it from being
					// saved with scenes.
					gameObject.hideFlags = HideFlags.HideAndDontSave;

					instance = gameObject.AddComponent<ClientRegistration>();

					_instance = instance;
				}

				return instance;
			}
		}

		public void Dispose ()
		{
			Destroy(gameObject);

			_instance = null;
		}

		public Coroutine Validate ( string serial, string isbn, [NotNull] Action<ValidationResult> callback, [NotNull] Action<string> errorCallback )
		{
			var form = new WWWForm();

			form.AddField("function", "validate");
			form.AddField("device", SystemInfo.deviceUniqueIdentifier);
			form.AddField("serial", serial);
			form.AddField("isbn", isbn);

			var www = new WWW(url, form);

			return StartCoroutine(CheckCoroutine(www, callback, errorCallback));
		}

		public Coroutine Register ( string serial, string isbn, [NotNull] Action<RegistrationResult> callback, [NotNull] Action<string> errorCallback )
		{
			var form = new WWWForm();

			form.AddField("function", "register");
			form.AddField("device", SystemInfo.deviceUniqueIdentifier);
			form.AddField("serial", serial);
			form.AddField("isbn", isbn);

			var www = new WWW(url, form);

			return StartCoroutine(CheckCoroutine(www, callback, errorCallback));
		}

		protected IEnumerator CheckCoroutine ( WWW www, [NotNull] Action<RegistrationResult> callback, [NotNull] Action<string> erorCallback )
		{
			yield return www;

			// A transport error and an empty body both go to the error callback; when the body is
			// empty and there is no error message, the callback receives UNKNOWN.
			if (!string.IsNullOrEmpty(www.error) || string.IsNullOrEmpty(www.text))
			{
				erorCallback(www.error ?? "UNKNOWN");

				yield break;
			}

			callback(RegistrationResult.Parse(www.text));
		}

		protected IEnumerator CheckCoroutine ( WWW www, [NotNull] Action<ValidationResult> callback, [NotNull] Action<string> erorCallback )
		{
			yield return www;

			if (!string.IsNullOrEmpty(www.error) || string.IsNullOrEmpty(www.text))
			{
				erorCallback(www.error ?? "UNKNOWN");

				yield break;
			}

			callback(ValidationResult.Parse(www.text));
		}
	}

	public class ValidationResult : RegistrationResult
	{
		protected ValidationResult (){}

		/// <summary>
		/// This State hides the base class State. Read through a RegistrationResult reference, you
		/// get the base value, which is left at 0 here.
		/// </summary>
		public int State {get; protected set;}

		public DateTime Date {get; protected set;}

		public new static  ValidationResult Parse ( string json )
		{
			Debug.LogError(json);
			// Each lookbehind expects a quoted numeric value. {"State":"2","Total":"5"} yields
			// State 2 and Total 5, and Registered is 0 because that key is absent. With no State
			// match, int.Parse gets an empty string and throws FormatException.
			Match match = Regex.Match(json,@"(?<=\""State\"":\"")[-+]?\d+");
			Match match1 = Regex.Match(json,@"(?<=\""Total\"":\"")[-+]?\d+");
			Match match2 = Regex.Match(json,@"(?<=\""Registered\"":\"")[-+]?\d+");
			Match match3 = Regex.Match(json,@"(?<=\""Date\"":\"")[^\""]+");
			Debug.LogError(match.Value);
			Debug.LogError(match1.Value);
			Debug.LogError(match2.Value);
			Debug.LogError(match3.Value);

			return new ValidationResult
			{
				State = int.Parse(match.Value),
				Total = match1.Success ? int.Parse(match1.Value) : 0,
				Registered = match2.Success ? int.Parse(match2.Value) : 0,
				Date = match3.Success ? DateTime.Parse(match3.Value) : DateTime.MinValue,
			};
		}

		public override string ToString ()
		{
			return string.Format("State: {0}, Total: {1}, Registered: {2}, Date: {3}", State, Total, Registered, Date);
		}
	}

	public class RegistrationResult
	{
		protected RegistrationResult (){}

		public int State {get; protected set;}

		public int Total {get; protected set;}

		public int Registered {get; protected set;}

		public static RegistrationResult Parse ( string json )
		{
			Match match = Regex.Match(json, @"(?<=\""State\"":\"")[-+]?\d+");
			Match match1 = Regex.Match(json, @"(?<=\""Total\"":\"")[-+]?\d+");
			Match match2 = Regex.Match(json, @"(?<=\""Registered\"":\"")[-+]?\d+");

			return new RegistrationResult
			{
				State = int.Parse(match.Value),
				Total = match1.Success ? int.Parse(match1.Value) : 0,
				Registered = match2.Success ? int.Parse(match2.Value) : 0,
			};
		}

		public override string ToString ()
		{
			return string.Format("State: {0}, Total: {1}, Registered: {2}", State, Total, Registered);
		}
	}
}

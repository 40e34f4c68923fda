namespace IxvaLin.Core.Registration
{
	/// <summary>
	/// Values of the registration server's "State", read into RegistrationResult.State.
	/// </summary>
	public static class RegistrationState
	{
		public const int NewRegistration = 1;

		public const int ExistingRegistration = 2;

		public const int MaxRegistrationsReached = 3;

		public const int InvalidKey = 4;

		public const int TokenAndKeyDontMatch = 5;

		public const int CodeInvalid = 6;
	}
}

using System;

namespace LormeNix.Settings
{
	#region User Modes

	/// <summary>
	/// Implements a set of flags dealing with where and how an application is used.
	/// </summary>
	public sealed class UserMode
	{
		/// <summary>
		/// Provides the container for the bit flags required to support the values represented by this structure.
		/// </summary>
		private readonly UInt64 bits;

		// Static Variables for the Nexted Bits
		private static UInt64 nextRegisteredBits = 1;

		// Constructor for the User Mode
		private UserMode(UInt64 bits)
		{
			// Instances can be built only by the factory members and operators of this class.
			this.bits = bits;
		}

		/// <summary>
		/// Provides a user mode instance containing the set of all supported modes.
		/// </summary>
		private static readonly UserMode allUserModesSupported = new UserMode(UInt64.MaxValue);
		/// <summary>
		/// Every bit set, so ContainsModeBits is true against any mode that has at least one bit.
		/// </summary>
		public static UserMode AllUserModesSupported
		{
			get { return UserMode.allUserModesSupported; }
		}

		/// <summary>
		/// Returns an instance of this type containing the bits assigned to the user mode in question.
		/// </summary>
		public static UserMode RegisterNewUserMode()
		{
			// Each call gets the next single bit: 1, 2, 4 and so on. After 64 registrations the
			// shift leaves zero, and later modes have no bits and never match.
			UserMode newUserMode = new UserMode(nextRegisteredBits);

			// Not thread-safe; concurrent registrations can receive the same bit.
			nextRegisteredBits = nextRegisteredBits << 1;

			return newUserMode;
		}

		/// <summary>
		/// Returns whether this bit struct contains the bits required to pass the user mode in question.
		/// </summary>
		/// <param name="mode"></param>
		/// <returns></returns>
		public bool ContainsModeBits(UserMode mode)
		{
			// True on any shared bit, not on all bits; a mode with no bits never matches.
			return (this.bits & mode.bits) != 0;
		}

		/// <summary>
		/// Determines whether this instance of <see cref="UserMode"/> is equal
		/// to the other instance.
		/// </summary>
		/// <param name="otherMode">
		/// The <see cref="object"/> to be compared to this instance.
		/// </param>
		/// <returns>
		/// <see langword="true"/> if the parameter is of type <see cref="UserMode"/>
		/// and contains the same bit flags as this instance; otherwise <see langword="false"/>.
		/// </returns>
		public override bool Equals(object otherMode)
		{
			// The type test comes first, so null or another type returns false without reaching
			// the == operator.
			return otherMode is UserMode && (this == (UserMode)otherMode);
		}

		/// <summary>
		/// Returns a hash code that uniquely identifies this <see cref="UserMode"/>
		/// instance.
		/// </summary>
		/// <returns>A hash code that uniquely identifies this instance; zero if no flags are set.</returns>
		public override int GetHashCode()
		{
			return bits.GetHashCode();
		}

		/// <summary>
		/// Returns whether this instance contains no user bits.
		/// </summary>
		public bool IsZero
		{
			get { return this.bits == 0; }
		}

		#region Operators

		/// <summary>
		/// Compares bits directly, so passing a null operand throws NullReferenceException; Equals
		/// avoids this with its type test.
		/// </summary>
		public static bool operator ==(UserMode mode1, UserMode mode2)
		{
			return (mode1.bits == mode2.bits);
		}
		public static bool operator !=(UserMode mode1, UserMode mode2)
		{
			return !(mode1 == mode2);
		}

		/// <summary>
		/// The complement of a single registered bit contains every other mode, including
		/// unregistered bits.
		/// </summary>
		public static UserMode operator ~(UserMode mode)
		{
			return new UserMode(~mode.bits);
		}
		public static UserMode operator &(UserMode mode1, UserMode mode2)
		{
			return new UserMode(mode1.bits & mode2.bits);
		}
		public static UserMode operator |(UserMode mode1, UserMode mode2)
		{
			return new UserMode(mode1.bits | mode2.bits);
		}
		public static UserMode operator ^(UserMode mode1, UserMode mode2)
		{
			return new UserMode(mode1.bits ^ mode2.bits);
		}
		#endregion
	}
	#endregion

	#region Input Modes

	/// <summary>
	/// Implements a set of flags dealing with where and how an application is used.
	/// This more specifically represents what type of input will be allowed.
	/// </summary>
	[Serializable]
	public sealed class InputMode
	{
		/// <summary>
		/// Provides the container for the bit flags required to support the values represented by this structure.
		/// </summary>
		private readonly UInt64 bits;

		// Static Variables for the Nexted Bits
		private static UInt64 nextRegisteredBits = 1;

		// Constructor for the Input Mode
		private InputMode(UInt64 bits)
		{
			this.bits = bits;
		}

		/// <summary>
		/// Provides a user mode instance containing the set of all supported modes.
		/// </summary>
		private readonly static InputMode allInputModesSupported = new InputMode(UInt64.MaxValue);
		/// <summary>
		/// Declared before standard; static initializers run in text order, and neither depends on
		/// the other.
		/// </summary>
		public static InputMode AllInputModesSupported
		{
			get { return allInputModesSupported; }
		}

		/// <summary>
		/// Provides a user mode instance containing only Standard Input
		/// </summary>
		private readonly static InputMode standard = RegisterNewInputMode();
		public static InputMode Standard
		{
			get { return standard; }
		}

		/// <summary>
		/// Returns an instance of this type containing the bits assigned to the Input Mode in question.
		/// </summary>
		public static InputMode RegisterNewInputMode()
		{
			// Bits double per registration as with UserMode; after 64 registrations new modes have
			// zero bits.
			InputMode newInputMode = new InputMode(nextRegisteredBits);

			nextRegisteredBits = nextRegisteredBits << 1;

			return newInputMode;
		}

		/// <summary>
		/// Returns whether this bit struct contains the bits required to pass the user mode in question.
		/// </summary>
		/// <param name="bitMode"></param>
		/// <returns></returns>
		public bool ContainsModeBits(InputMode bitMode)
		{
			return (this.bits & bitMode.bits) != 0;
		}

		/// <summary>
		/// Determines whether this instance of <see cref="InputMode"/> is equal
		/// to the other instance.
		/// </summary>
		/// <param name="otherMode">
		/// The <see cref="object"/> to be compared to this instance.
		/// </param>
		/// <returns>
		/// <see langword="true"/> if the parameter is of type <see cref="InputMode"/>
		/// and contains the same bit flags as this instance; otherwise <see langword="false"/>.
		/// </returns>
		public override bool Equals(object otherMode)
		{
			return otherMode is InputMode && (this == (InputMode)otherMode);
		}

		/// <summary>
		/// Returns a hash code that uniquely identifies this <see cref="InputMode"/>
		/// instance.
		/// </summary>
		/// <returns>A hash code that uniquely identifies this instance; zero if no flags are set.</returns>
		public override int GetHashCode()
		{
			return bits.GetHashCode();
		}

		/// <summary>
		/// Returns whether this instance contains no user bits.
		/// </summary>
		public bool IsZero
		{
			get { return this.bits == 0; }
		}

		#region Operators

		public static bool operator ==(InputMode mode1, InputMode mode2)
		{
			// Null operands throw here because bits are read without a null check.
			return (mode1.bits == mode2.bits);
		}
		public static bool operator !=(InputMode mode1, InputMode mode2)
		{
			return !(mode1 == mode2);
		}

		public static InputMode operator ~(InputMode mode)
		{
			return new InputMode(~mode.bits);
		}
		public static InputMode operator &(InputMode mode1, InputMode mode2)
		{
			return new InputMode(mode1.bits & mode2.bits);
		}
		public static InputMode operator |(InputMode mode1, InputMode mode2)
		{
			return new InputMode(mode1.bits | mode2.bits);
		}
		public static InputMode operator ^(InputMode mode1, InputMode mode2)
		{
			return new InputMode(mode1.bits ^ mode2.bits);
		}
		#endregion
	}
	#endregion

	/// <summary>
	/// Serves as the primary interface through which all modal settings are queried.
	/// </summary>
	[Serializable]
	public static class ApplicationModeSettings
	{
		/// <summary>
		/// Returns the current input mode.
		/// </summary>
		public static InputMode CurrentInputMode
		{
			get { return ApplicationSettings.CurrentInputMode; }
		}

		/// <summary>
		/// Returns the current user mode.
		/// </summary>
		public static UserMode CurrentUserMode
		{
			get { return ApplicationSettings.CurrentUserMode; }
		}

		/// <summary>
		/// Returns whether the specified user mode is valid within the current application context.
		/// </summary>
		/// <param name="mode"></param>
		/// <returns></returns>
		public static bool IsUserModeValid(UserMode mode)
		{
			// Passes when the given mode shares any bit with the current user mode.
			return CurrentUserMode.ContainsModeBits(mode);
		}

		/// <summary>
		/// Returns whether the specified mode is the valid input mode within the current application context.
		/// </summary>
		/// <param name="mode"></param>
		/// <returns></returns>
		public static bool IsInputModeValid(InputMode mode)
		{
			// Stricter than the user mode test: mode must contain every bit of the current input
			// mode. With the current mode at AllInputModesSupported, only a mode with all bits set
			// passes.
			return (mode & CurrentInputMode) == CurrentInputMode;
		}

		/// <summary>
		/// Returns whether all passed modes are valid withing the current application context.
		/// </summary>
		/// <param name="userMode"></param>
		/// <param name="inputMode"></param>
		/// <returns></returns>
		public static bool IsModeValid(UserMode userMode, InputMode inputMode)
		{
			return IsUserModeValid(userMode) && IsInputModeValid(inputMode);
		}
	}
}

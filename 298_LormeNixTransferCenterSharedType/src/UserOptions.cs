/*
 * Observable data contract holding one user's profile, preferences, permissions and three child
 * collections of companies and schemes. Copying takes two steps. CopyFrom resizes the local
 * collections to the source's counts with blank placeholders. RestoreFrom insists the counts
 * already match, then copies every scalar and fills each slot with a clone or an in-place copy.
 * Equals and GetHashCode cover the same members, comparing pair-valued members by Id and
 * collections in order.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
	[DataContract]
	public sealed class UserOptions : Observable, IEquatable<UserOptions>, ICopyFrom<UserOptions>
	{
		private string _id;
		private string _userName;
		private string _name;
		private string _email;
		private string _phone;
		private bool _separatePDFs;
		private bool _displaySendResults;
		private IdStringValuePair _privilege;
		private IdStringValuePair _engineeringOffice;
		/// <summary>
		/// The three collection fields are replaced only through their private setters, by Init or
		/// deserialization; elsewhere they are cleared, filled or indexed in place, so bindings to
		/// a collection instance stay attached.
		/// </summary>
		private ObservableCollection<IdStringValuePair> _registeredCompanies;
		private string _selectedRegisteredCompanyId;
		private ObservableCollection<IdStringValuePair> _schemes;
		private string _selectedSchemeId;
		private ObservableCollection<RegisteredCompany> _fullRegisteredCompanies;
		private uint _permissionsOrdinal;

		public UserOptions()
		{
		}

		public UserOptions(UserOptions copy)
		{
			// CopyFrom clears the collection fields, so this constructor relies on them already
			// existing; Init is what assigns them empty collections.
			CopyFrom(copy);
		}

		#region Public Properties

		/// <summary>
		/// globally unique id in the database
		/// </summary>
		[DataMember]
		public string Id
		{
			get { return _id; }
			set { Set(ref _id, value ?? string.Empty, nameof(Id)); }
		}

		[DataMember]
		public string UserName
		{
			get { return _userName; }
			set { Set(ref _userName, value ?? string.Empty, nameof(UserName)); }
		}

		[DataMember]
		public string Name
		{
			get { return _name; }
			set { Set(ref _name, value ?? string.Empty, nameof(Name)); }
		}

		[DataMember]
		public string Email
		{
			get { return _email; }
			set { Set(ref _email, value ?? string.Empty, nameof(Email)); }
		}

		[DataMember]
		public string Phone
		{
			get { return _phone; }
			set { Set(ref _phone, value ?? string.Empty, nameof(Phone)); }
		}

		[DataMember]
		public bool SeparatePDFs
		{
			get { return _separatePDFs; }
			set { Set(ref _separatePDFs, value, nameof(SeparatePDFs)); }
		}

		[DataMember]
		public bool DisplaySendResults
		{
			get { return _displaySendResults; }
			set { Set(ref _displaySendResults, value, nameof(DisplaySendResults)); }
		}

		[DataMember]
		public IdStringValuePair Privilege
		{
			get { return _privilege; }
			set { SetObject(ref _privilege, value ?? new IdStringValuePair(), nameof(Privilege)); }
		}

		[DataMember]
		public IdStringValuePair EngineeringOffice
		{
			get { return _engineeringOffice; }
			set { SetObject(ref _engineeringOffice, value ?? new IdStringValuePair(), nameof(EngineeringOffice)); }
		}

		[DataMember]
		public uint PermissionsOrdinal
		{
			get { return _permissionsOrdinal; }
			set
			{
				// When Set returns true, Permissions is announced as changed as well, since both
				// properties read the same field.
				if (Set(ref _permissionsOrdinal, value, nameof(PermissionsOrdinal)))
					OnPropertyChanged(nameof(Permissions));
			}
		}

		public SystemPermissions Permissions
		{
			// A plain cast each way with no validation of bits, so any uint round-trips through
			// the enum unchanged.
			get { return (SystemPermissions)_permissionsOrdinal; }
			set { PermissionsOrdinal = (uint)value; }
		}

		/// <summary>
		/// The plant codes a user can send jobs to
		/// </summary>
		[DataMember]
		public ObservableCollection<IdStringValuePair> RegisteredCompanies
		{
			get { return _registeredCompanies; }
			private set { SetObject(ref _registeredCompanies, value ?? new ObservableCollection<IdStringValuePair>(), nameof(RegisteredCompanies)); }
		}

		[DataMember]
		public string SelectedRegisteredCompanyId
		{
			get { return _selectedRegisteredCompanyId; }
			set
			{
				Set(ref _selectedRegisteredCompanyId, value ?? string.Empty, nameof(SelectedRegisteredCompanyId));
			}
		}

		[DataMember]
		public ObservableCollection<IdStringValuePair> Schemes
		{
			get { return _schemes; }
			private set { SetObject(ref _schemes, value ?? new ObservableCollection<IdStringValuePair>(), nameof(Schemes)); }
		}

		[DataMember]
		public string SelectedSchemeId
		{
			get { return _selectedSchemeId; }
			set
			{
				Set(ref _selectedSchemeId, value ?? string.Empty, nameof(SelectedSchemeId));
			}
		}

		[DataMember]
		public ObservableCollection<RegisteredCompany> FullRegisteredCompanies
		{
			get { return _fullRegisteredCompanies; }
			private set { SetObject(ref _fullRegisteredCompanies, value ?? new ObservableCollection<RegisteredCompany>(), nameof(FullRegisteredCompanies)); }
		}

		#endregion Public Properties

		public bool CopyFrom(UserOptions copy)
		{
			if (copy == null)
			{
				throw new ArgumentNullException(nameof(copy));
			}

			// Clearing first and then adding one blank element per source element makes the counts
			// equal, which RestoreFrom checks before copying. For example, one local scheme and
			// three source schemes give three blanks that RestoreFrom then overwrites.
			_registeredCompanies.Clear();
			_schemes.Clear();
			_fullRegisteredCompanies.Clear();

			foreach (IdStringValuePair idStringPair in copy.RegisteredCompanies)
			{
				_registeredCompanies.Add(new IdStringValuePair());
			}

			foreach (IdStringValuePair idStringPair in copy.Schemes)
			{
				_schemes.Add(new IdStringValuePair());
			}

			foreach (RegisteredCompany registeredCompany in copy.FullRegisteredCompanies)
			{
				_fullRegisteredCompanies.Add(new RegisteredCompany());
			}

			// Does the actual value copying; CopyFrom always returns true, and failures surface
			// only as exceptions.
			RestoreFrom(copy);

			return true;
		}

		#region Overrides, Observable

		/// <summary>
		/// Initializes data members with defaults, call base.Init() inheriting instances
		/// </summary>
		protected override void Init()
		{
			// Assigns through the setters, so strings become empty, pair members get new
			// IdStringValuePair instances and collections get new empty ones; PermissionsOrdinal 0
			// also notifies Permissions when Set reports a change.
			base.Init();

			Id = null;
			Name = null;
			UserName = null;
			Email = null;
			Phone = null;
			Privilege = null;
			EngineeringOffice = null;
			RegisteredCompanies = null;
			SelectedRegisteredCompanyId = null;
			Schemes = null;
			SelectedSchemeId = null;
			FullRegisteredCompanies = null;
			PermissionsOrdinal = 0u;
		}

		public void RestoreFrom(UserOptions original)
		{
			if (original == null)
			{
				throw new ArgumentNullException(nameof(original));
			}
			// The count check runs before any assignment, so a mismatch throws without changing
			// this instance; RestoreFrom never resizes collections, which is why CopyFrom prepares
			// them.
			if (RegisteredCompanies.Count != original.RegisteredCompanies.Count
				|| Schemes.Count != original.Schemes.Count
				|| FullRegisteredCompanies.Count != original.FullRegisteredCompanies.Count)
			{
				throw new ArgumentException("Child collection counts do not match", nameof(original));
			}

			Id = original.Id;
			Name = original.Name;
			UserName = original.UserName;
			Email = original.Email;
			Phone = original.Phone;
			SeparatePDFs = original.SeparatePDFs;
			DisplaySendResults = original.DisplaySendResults;
			Privilege = original.Privilege.Clone();
			EngineeringOffice = original.EngineeringOffice.Clone();
			PermissionsOrdinal = original.PermissionsOrdinal;

			for (int i = 0; i < RegisteredCompanies.Count; i++)
			{
				// Pair slots are replaced by Clone results, which raises a replace change for each
				// slot. FullRegisteredCompanies entries below keep their instances and are updated
				// through their own CopyFrom.
				RegisteredCompanies[i] = original.RegisteredCompanies[i].Clone();
			}
			SelectedRegisteredCompanyId = original.SelectedRegisteredCompanyId;

			for (int i = 0; i < Schemes.Count; i++)
			{
				Schemes[i] = original.Schemes[i].Clone();
			}
			SelectedSchemeId = original.SelectedSchemeId;

			for (int i = 0; i < FullRegisteredCompanies.Count; i++)
			{
				FullRegisteredCompanies[i].CopyFrom(original.FullRegisteredCompanies[i]);
			}
		}

		#endregion Overrides, Observable

		#region Equality handling

		public override int GetHashCode()
		{
			// Name is not null here because its setter stores string.Empty for null; Privilege and
			// EngineeringOffice likewise have setters that substitute new instances for null.
			int hash = Name.GetHashCode();

			SharedUtilities.BuildHashCodePart(ref hash, Id);
			SharedUtilities.BuildHashCodePart(ref hash, UserName);
			SharedUtilities.BuildHashCodePart(ref hash, Email);
			SharedUtilities.BuildHashCodePart(ref hash, Phone);
			SharedUtilities.BuildHashCodePart(ref hash, SeparatePDFs);
			SharedUtilities.BuildHashCodePart(ref hash, DisplaySendResults);
			SharedUtilities.BuildHashCodePart(ref hash, Privilege.Id);
			SharedUtilities.BuildHashCodePart(ref hash, EngineeringOffice.Id);
			SharedUtilities.BuildHashCodePart(ref hash, PermissionsOrdinal);

			// Collections are hashed in order, by Id for the pair lists and by each
			// RegisteredCompany's own hash, matching the ordered SequenceEqual checks in Equals.
			foreach (IdStringValuePair id in RegisteredCompanies)
			{
				SharedUtilities.BuildHashCodePart(ref hash, id.Id);
			}
			SharedUtilities.BuildHashCodePart(ref hash, SelectedRegisteredCompanyId);

			foreach (IdStringValuePair id in Schemes)
			{
				SharedUtilities.BuildHashCodePart(ref hash, id.Id);
			}
			SharedUtilities.BuildHashCodePart(ref hash, SelectedSchemeId);

			foreach (RegisteredCompany id in FullRegisteredCompanies)
			{
				SharedUtilities.BuildHashCodePart(ref hash, id);
			}

			return hash;
		}

		public bool Equals(UserOptions other)
		{
			// We should never have a null user option object member
			if (other != null)
			{
				// Pair members and pair collections compare by Id only, so entries that share an
				// Id but differ in their other members count as equal; FullRegisteredCompanies
				// uses the elements' own Equals.
				return Id == other.Id
				&& UserName == other.UserName
				&& Name == other.Name
				&& Email == other.Email
				&& Phone == other.Phone
				&& SeparatePDFs == other.SeparatePDFs
				&& DisplaySendResults == other.DisplaySendResults
				&& Privilege.Id == other.Privilege.Id
				&& EngineeringOffice.Id == other.EngineeringOffice.Id
				&& PermissionsOrdinal == other.PermissionsOrdinal
				&& RegisteredCompanies.Select(rc => rc.Id).SequenceEqual(other.RegisteredCompanies.Select(rc => rc.Id))
				&& SelectedRegisteredCompanyId == other.SelectedRegisteredCompanyId
				&& Schemes.Select(scheme => scheme.Id).SequenceEqual(other.Schemes.Select(scheme => scheme.Id))
				&& SelectedSchemeId == other.SelectedSchemeId
				&& FullRegisteredCompanies.SequenceEqual(other.FullRegisteredCompanies);
			}

			return false;
		}

		public override bool Equals(object obj)
		{
			// Null, or any object that is not a UserOptions, becomes null here and so compares
			// unequal.
			return Equals(obj as UserOptions);
		}

		#endregion Equality handling
	}
}

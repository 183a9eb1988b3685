using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using LormeNix.Foundation.Core;

namespace LormeNix.Infrastructure.Core {
	/// <summary>
	/// Represents an application software version.
	/// </summary>
	public sealed class SuiteVersion : IComparable<SuiteVersion> {
		private const string MAJOR = "MAJOR";
		private const string MINOR = "MINOR";
		private const string BUILD = "BUILD";
		private const string REVISION = "REVISION";
		private const string SERVICEPACK = "SERVICEPACK";
		private const string UPDATE = "UPDATE";
		private const string FASTTRACK = "FASTTRACK";
		private const string SECURE = "SECURE";

		/// <summary>
		/// Match is anchored only at the start, so trailing text after the recognised parts still
		/// succeeds. The suffixes must appear in the order SP, Update, FT, S, and matching ignores
		/// case.
		/// </summary>
		private static readonly Regex _regex = new Regex(
			@"^(?i)(?<MAJOR>\d+)\.(?<MINOR>\d+)\.(?<BUILD>\d+)\.(?<REVISION>\d+)(?:\.SP(?<SERVICEPACK>\d+))?(?:\.Update(?<UPDATE>\d+))?(?:\.(?<FASTTRACK>FT))?(?:\.(?<SECURE>S))?(\.*)?"
		);
		/// <summary>
		/// Built once from this assembly's informational version. A missing or malformed attribute
		/// makes the type initializer throw, which breaks every use of SuiteVersion.
		/// </summary>
		private static SuiteVersion _version;

		private readonly string _productVersion;
		private SchemaVersion _schemaVersion;
		private int _update;
		private bool _isFastTrack;
		private bool _isSecure;
		private int? _hashCode;

		static SuiteVersion() {

			_version = new SuiteVersion((Assembly.GetExecutingAssembly().GetCustomAttributes(false).OfType<AssemblyInformationalVersionAttribute>().Single()).InformationalVersion);
		}

		/// <summary>
		/// Initializes a new instance of the SuiteVersion class.
		/// </summary>
		public SuiteVersion() : this("0.0.0.0") { }

		/// <summary>
		/// Initializes a new instance of the SuiteVersion class from the 
		/// given product version.
		/// </summary>
		/// <param name="productVersion">
		/// A product version string formatted like so:
		/// 
		/// Major.Minor.Build.Revision[.SPn][.UpdateN]
		/// where:
		/// 
		/// Major, Minor, Build, and Revision are any unsigned integer
		/// n is an unsigned integer denoting the n-th servicepack or n-th update as
		/// denoted by the 'n' in 'SPn' and 'UpdateN'
		/// </param>
		public SuiteVersion(string productVersion) : this(productVersion, true) { }

		/// <summary>
		/// With parseNow false the fields stay zero until ParseComponents is called, which lets
		/// TryParse report failure instead of throwing.
		/// </summary>
		private SuiteVersion(string productVersion, bool parseNow) {
			if (string.IsNullOrEmpty(productVersion)) {
				// Empty strings are also rejected with ArgumentNullException.
				throw new ArgumentNullException("productVersion");
			}
			this._productVersion = productVersion;
			if (parseNow && !ParseComponents(this._productVersion)) {
				throw new ArgumentException("Improperly formatted product version string '" + productVersion + "'", "productVersion");
			}
		}

		/// <summary>
		/// Gets an instance of the current product version.
		/// </summary>
		public static SuiteVersion Version {
			get {
				return _version;
			}
		}

		/// <summary>
		/// Gets the SchemaVersion.
		/// </summary>
		public SchemaVersion SchemaVersion {
			get {
				return _schemaVersion;
			}
		}

		/// <summary>
		/// Gets the Update.
		/// </summary>
		public int Update {
			get {
				return _update;
			}
		}

		/// <summary>
		/// Gets whether this is a FastTrack release.
		/// </summary>
		public bool IsFastTrack {
			get {
				return _isFastTrack;
			}
		}

		/// <summary>
		/// Gets whether this is a secure release.
		/// </summary>
		public bool IsSecure {
			get {
				return _isSecure;
			}
		}

		/// <summary>
		/// Converts the string representation of a suite version to its SuiteVersion 
		/// equivalent and returns a value that indicates whether the conversion succeeded.
		/// </summary>
		/// <param name="productVersion">
		/// A product version string formatted like so:
		/// 
		/// Major.Minor.Build.Revision[.SPn][.UpdateN]
		/// where:
		/// 
		/// Major, Minor, Build, and Revision are any unsigned integer
		/// n is an unsigned integer denoting the n-th servicepack or n-th update as
		/// denoted by the 'n' in 'SPn' and 'UpdateN'
		/// </param>
		/// <param name="value">The converted version.</param>
		/// <returns>
		/// true if productVersion was converted successfully; otherwise, false.
		/// </returns>
		public static bool TryParse(string productVersion, out SuiteVersion value) {
			// Null or empty input still throws here rather than returning false.
			value = new SuiteVersion(productVersion, parseNow: false);
			if (!value.ParseComponents(productVersion)) {
				value = null;
			}
			return (value != null);
		}

		/// <summary>
		/// Returns a value indicating whether the value of the component object is 
		/// earlier than, the same as, or later than the other component object.
		/// </summary>
		/// <param name="other">A suite version object to compare.</param>
		/// <returns>
		/// a negative number if the value of the suite version object is 
		/// earlier than the value of other, zero (0) if the value of suite version 
		/// object is the same as the value of other, and a value greater than zero 
		/// (0) if the value of suite version is later then the value of other. 
		/// </returns>
		/// <exception cref="ArgumentNullException">other is null</exception>
		public int CompareTo(SuiteVersion other) {
			if (null == other) {
				throw new ArgumentNullException("other");
			}
			int comparison;
			// Order sets precedence: Major, Minor, Build, ServicePack, Update, then FastTrack, so
			// 1.2.3.4.SP1 sorts after 1.2.3.9. Revision and Secure are ignored, so CompareTo can
			// return 0 for versions Equals treats as different.
			if (
				this.AreDifferent(_schemaVersion.Major, other.SchemaVersion.Major, out comparison) ||
				this.AreDifferent(_schemaVersion.Minor, other.SchemaVersion.Minor, out comparison) ||
				this.AreDifferent(_schemaVersion.Build, other.SchemaVersion.Build, out comparison) ||
				this.AreDifferent(_schemaVersion.ServicePack, other.SchemaVersion.ServicePack, out comparison) ||
				this.AreDifferent(_update, other.Update, out comparison) ||
				this.AreDifferent(_isFastTrack, other.IsFastTrack, out comparison)
			) {
				// A FastTrack build sorts after an otherwise equal non-FastTrack build because
				// true compares greater than false.
				return (comparison);
			}
			return (0);
		}

		/// <summary>
		/// Returns the product version as it was passed in
		/// </summary>
		/// <returns>The passed in product version string.</returns>
		public override string ToString() {
			// Returns the original text unchanged, so "1.2.3.4.sp1" and "1.2.3.4.SP1" are equal
			// yet print differently.
			return (_productVersion);
		}

		/// <summary>
		/// Returns a value indicating whether obj is equal to this instance.
		/// </summary>
		/// <param name="obj">The object to compare with this instance.</param>
		/// <returns>
		/// true if obj is a SuiteVersion object and its value is the same as this 
		/// instance; otherwise, false. 
		/// </returns>
		public override bool Equals(object obj) {
			SuiteVersion other = (obj as SuiteVersion);
			return (null != other) &&
			       (_schemaVersion.Major == other.SchemaVersion.Major) &&
			       (_schemaVersion.Minor == other.SchemaVersion.Minor) &&
			       (_schemaVersion.Build == other.SchemaVersion.Build) &&
			       (_schemaVersion.ServicePack == other.SchemaVersion.ServicePack) &&
				   (_schemaVersion.Revision == other.SchemaVersion.Revision) &&
			       (_update == other.Update) &&
			       (_isFastTrack == other.IsFastTrack) &&
				   (_isSecure == other.IsSecure);
		}

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		/// <returns>32-bit signed integer hash code.</returns>
		public override int GetHashCode() {
			// The hash is cached after first use. This relies on the fields not changing after
			// construction or a successful parse.
			if (!_hashCode.HasValue) {
				int num = _schemaVersion.Major.GetHashCode();
				// Each step multiplies by 33 via (num << 5) + num before mixing in the next field,
				// and overflow wraps since the code is unchecked by default.
				num = ((num << 5) + num) ^ _schemaVersion.Minor.GetHashCode();
				num = ((num << 5) + num) ^ _schemaVersion.Build.GetHashCode();
				num = ((num << 5) + num) ^ _schemaVersion.ServicePack.GetHashCode();
				num = ((num << 5) + num) ^ _schemaVersion.Revision.GetHashCode();
				num = ((num << 5) + num) ^ _update.GetHashCode();
				num = ((num << 5) + num) ^ _isFastTrack.GetHashCode();
				_hashCode = ((num << 5) + num) ^ _isSecure.GetHashCode();
			}
			return _hashCode.Value;
		}

		/// <summary>
		/// Parses each of the version components (Major, Minor, Build, etc...)
		/// </summary>
		/// <param name="productVersion">Version product.</param>
		/// <returns>True if successfully parsed; False if not</returns>
		private bool ParseComponents(string productVersion) {
			Match match = _regex.Match(productVersion);
			if (match.Success) {
				// SchemaVersion receives 0 first and ServicePack before Revision, which differs
				// from the textual order of the version string.
				_schemaVersion = new SchemaVersion(0, ParseInt(match.Groups[MAJOR]), ParseInt(match.Groups[MINOR]), ParseInt(match.Groups[BUILD]), ParseInt(match.Groups[SERVICEPACK]), ParseInt(match.Groups[REVISION]));
				_update = ParseInt(match.Groups[UPDATE]);
				// Optional groups that did not match have an empty Value, so absence reads as
				// false.
				_isFastTrack = !string.IsNullOrEmpty(match.Groups[FASTTRACK]?.Value);
				_isSecure = !string.IsNullOrEmpty(match.Groups[SECURE]?.Value);

				return (true);
			}
			return (false);
		}

		private int ParseInt(Group g) {
			if (null == g || string.IsNullOrEmpty(g.Value)) {
				return (0);
			}
			// Digits only reach here, but a component above int.MaxValue makes int.Parse throw
			// OverflowException, even from TryParse.
			return (int.Parse(g.Value));
		}

		private bool AreDifferent<T>(T left, T right, out int result) where T : IComparable {
			result = left.CompareTo(right);
			return (0 != result);
		}
	}
}

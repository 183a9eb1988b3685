/*
 * Wraps a System.IO FileSystemInfo held in the protected field ef and exposes its timestamps, full
 * path, existence check and deletion through IBlobStorageInfo, while subclasses supply moving and
 * naming. Equality and hashing both use the wrapped full path, so two wrappers for one path
 * compare equal and hash alike. Name checks run one shared regex and accept a name only when
 * nothing in it matches. Every member dereferences ef, so a subclass has to set it before the
 * wrapper is used.
 */
namespace Daldaren.JobNavigation {
	using System;
	using System.IO;
	using System.Text.RegularExpressions;

	public abstract class FileSystemInfoWrapper : IBlobStorageInfo {

		public abstract void MoveTo(IBlobContainerInfo destination);
		public abstract void MoveTo(IBlobContainerInfo destination, string newName);
		public abstract string Name {get; set; }

		/// <summary>
		/// A match means the name is rejected: one forbidden character, a run of 260 or more
		/// characters on one line, or an empty line. Multiline turns ^ and $ into line anchors, so
		/// "" and any name containing a blank line both match.
		/// </summary>
		protected static Regex nameChecker = new Regex(@"
				([\\:*?<>|/""]) # any of the invalid characters 
            |                 # or
            (.{260,})         # anything longer than 260 characters 
            |                 # or 
            (^$)              # zero length string
         ",
			 RegexOptions.IgnorePatternWhitespace | RegexOptions.Compiled | RegexOptions.Multiline);


		public static string SemephoreExtension = ".sem";
		protected FileSystemInfo ef;

		public override bool Equals(object obj) {
			FileSystemInfoWrapper wrpObj = obj as FileSystemInfoWrapper;
			if (wrpObj == null) return false;
			// String == is ordinal and case-sensitive, so wrappers for "C:\Jobs" and "c:\jobs" are
			// not equal.
			return wrpObj.ef.FullName == ef.FullName;
		}

		public override int GetHashCode() {
			return ef.FullName.GetHashCode();
		}

		bool IBlobStorageInfo.IsValidName(string nameToCheck) {
			// Inverts the regex result: "a?b" matches the character class and gives false, while
			// "job1.txt" matches nothing and gives true.
			return !nameChecker.IsMatch(nameToCheck);
		}

		public DateTime CreationTime {
			get { return ef.CreationTime; }
			set { ef.CreationTime = value; }
		}
		public DateTime CreationTimeUtc {
			get { return this.ef.CreationTimeUtc; }
			set { this.ef.CreationTimeUtc = value; }
		}
		public string FullName {
			get { return this.ef.FullName; }
		}
		public DateTime LastAccessTime {
			get { return this.ef.LastAccessTime; }
			set { this.ef.LastAccessTime = value; }
		}
		public DateTime LastAccessTimeUtc {
			get { return this.ef.LastAccessTimeUtc; }
			set { this.ef.LastAccessTimeUtc = value; }
		}
		public DateTime LastWriteTime {
			get { return this.ef.LastWriteTime; }
			set { this.ef.LastWriteTime = value; }
		}
		public DateTime LastWriteTimeUtc {
			get { return this.ef.LastWriteTimeUtc; }
			set { this.ef.LastWriteTimeUtc = value; }
		}
		public bool Exists {
			get { return this.ef.Exists; }
		}
		public void Delete() {
			this.ef.Delete();
		}
	}
}

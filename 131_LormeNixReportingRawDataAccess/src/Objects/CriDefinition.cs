using System.IO;
using System.Reflection;

namespace LormeNix.Reporting.RawDataAccess.Objects
{
	/// <summary>
	/// This class defines a Custom Report Item and exposes it to our CRI loader.
	/// </summary>
	public class CriDefinition :
		System.ICloneable
	{
		private string _typeId;
		private string _fileName;
		private string _className;
		private int _sequence;
		private bool _isUserDefined;

		public string TypeId
		{
			get { return _typeId; }
			set { _typeId = value; }
		}

		public string FileName
		{
			get { return _fileName; }
			set { _fileName = value; }
		}

		public string ClassName
		{
			get { return _className; }
			set { _className = value; }
		}

		public int Sequence
		{
			get { return _sequence; }
			set { _sequence = value; }
		}

		public bool IsUserDefined
		{
			get { return _isUserDefined; }
			set { _isUserDefined = value; }
		}

		public CriDefinition(string typeId, string file, string className, int sequence, bool isUserDefined)
		{
			// A null type id becomes an empty string, so TypeId is never null after construction.
			_typeId = typeId ?? string.Empty;
			// File paths are normalised on every construction, including Clone and reads from rows
			// or XML.
			_fileName = MakeLocalPath(file);
			_className = className;
			_sequence = sequence;
			_isUserDefined = isUserDefined;
		}

		public bool IsEqualIgnoringSequence(CriDefinition rhs)
		{
			return
				this._typeId == rhs._typeId &&
				this._fileName == rhs._fileName &&
				this._className == rhs._className &&
				this._isUserDefined == rhs._isUserDefined;
		}

		/// <summary>
		/// Reduce a path to add the relative start period if it is within the executing 
		/// assembly's directory tree.  This will make the file relative, so that
		/// if the user copies the application elsewhere, it will still work.
		/// (and also reduce the amount of space rqd for saving this in the database.)
		/// </summary>
		public static string MakeLocalPath(string assemblyPath)
		{
			// Relative paths are returned unchanged, so already-local paths keep their form.
			if (Path.IsPathRooted(assemblyPath))
			{
				Assembly ourAssembly = Assembly.GetExecutingAssembly();
				string executingDir = Path.GetDirectoryName(ourAssembly.Location) + Path.DirectorySeparatorChar;
				string crifullPath = Path.GetFullPath(assemblyPath);
				string criDir = Path.GetDirectoryName(crifullPath) + Path.DirectorySeparatorChar;

				// Check whether the cri being loaded is in the same directory tree as our assembly.
				executingDir = executingDir.ToUpperInvariant();
				string criDirUpper = criDir.ToUpperInvariant();
				// The trailing separator on both directories keeps a sibling such as "AppX" from
				// matching "App".
				if (criDirUpper.StartsWith(executingDir))
				{
					// Make it relative
					criDir = "." + Path.DirectorySeparatorChar + criDir.Substring(executingDir.Length);
					return Path.Combine(criDir, Path.GetFileName(assemblyPath));
				}
				// Paths outside the application tree are stored as full paths.
				return crifullPath;
			}

			return assemblyPath;
		}


		//////////////////////////////////////////////////////////////////////////////
		#region Overrides and interface impls

		public override string ToString()
		{
			return _typeId;
		}

		/// <summary>
		/// Make a copy with the same values as this one.
		/// </summary>
		public object Clone()
		{
			return new CriDefinition(_typeId, _fileName, _className, _sequence, _isUserDefined);
		}

		#endregion // Overrides and interface impls (public members only)
		//////////////////////////////////////////////////////////////////////////////
	}
}

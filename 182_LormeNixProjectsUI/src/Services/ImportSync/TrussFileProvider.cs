namespace LormeNix.Projects.UI.Services.ImportSync
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Text.RegularExpressions;
	using System.Text;
	using LormeNix.Foundation.Validation;
	using LormeNix.Management.Diagnostics;
	using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport;
	using LormeNix.ProjectManagement.Resources;

	/// <summary>
	/// Provides above provider for truss files
	/// </summary>
	public sealed class TrussFileProvider
	{
		/// <summary>
		/// Keys are truss file paths; a null value means no quantity override, a number is the
		/// quantity read from a list file.
		/// </summary>
		private readonly Dictionary<string, int?> _trussFiles;

		private StringBuilder _toString;

		/// <summary>
		/// Caps the summary text at roughly 1000 characters; names past that are still added to the
		/// dictionary but not to the text.
		/// </summary>
		private static readonly int MaxToString = 1000;

		/// <summary>
		/// Initializes a new instance of the <see cref="TrussFileProvider"/> class.
		/// </summary>
		public TrussFileProvider()
		{
			this._trussFiles = new Dictionary<string, int?>();
			this._toString = new StringBuilder();
		}

		/// <summary>
		/// Gets the ordered list of truss paths.
		/// </summary>
		/// <value>
		/// The ordered list of truss paths.
		/// </value>
		public IEnumerable<string> Files
		{
			get { return this._trussFiles.Keys.ToList(); }
		}

		/// <summary>
		/// Gets the file count.
		/// </summary>
		/// <value>
		/// The file count.
		/// </value>
		public int FileCount
		{
			get { return this._trussFiles.Keys.Count(); }
		}

		/// <summary>
		/// Adds the files.
		/// </summary>
		/// <param name="filePaths">The file paths.</param>
		/// <returns>Rules from validation.</returns>
		public IEnumerable<BrokenRule> AddFiles(IEnumerable<string> filePaths)
		{
			var rules = new List<BrokenRule>();

			try
			{
				foreach (var filePath in filePaths)
				{
					var fileLoc = filePath;
					var name = Path.GetFileNameWithoutExtension(fileLoc);

					if (string.Equals(Path.GetExtension(fileLoc), Resource.ImportTruss_TrussFileExtension, StringComparison.OrdinalIgnoreCase))
					{
						// Rejects both the same path and another path whose file name matches
						// case-insensitively, so two folders cannot supply the same truss name.
						if (this._trussFiles.ContainsKey(fileLoc) || this._trussFiles.Keys.ToList().Any(s => string.Equals(Path.GetFileNameWithoutExtension(s), name, StringComparison.OrdinalIgnoreCase)))
						{
							rules.Add(new BrokenRule(Resource.ImportTruss_DuplicateTrussFileError, new List<string>() { name }));
						}
						else
						{
							this.AddFile(fileLoc, null);
						}
					}
					else
					{
						// Any extension other than the truss one is read as a list file: first
						// line a count, then lines of path followed by quantity.
						var trussEntries = FileSystemLogger.File.ReadAllLines(fileLoc, nameof(this.AddFiles))
									.Skip(1) // skip truss count
									.ToList()
									.Where(s => !string.IsNullOrWhiteSpace(s)); // remove empty end rows

						foreach (var trussEntry in trussEntries)
						{
							// The lookbehind splits just after the truss extension, e.g. "A.tdl 3
							// x" gives path "A.tdl" and rest " 3 x", whose first token 3 is the
							// quantity.
							var trussDetails = Regex.Split(trussEntry, "(?<=" + Resource.ImportTruss_TrussFileExtension + ")", RegexOptions.IgnoreCase);
							fileLoc = trussDetails[0];
							name = Path.GetFileNameWithoutExtension(fileLoc);
							var count = int.Parse(Regex.Split(trussDetails[1].Trim(), " ")[0]);

							if (this._trussFiles.ContainsKey(fileLoc))
							{
								// The same path listed again adds quantities, e.g. 2 then 3 gives
								// 5, instead of reporting a duplicate.
								this._trussFiles[fileLoc] = this._trussFiles[fileLoc] + count;
							}
							else if (this._trussFiles.Keys.ToList().Any(s => string.Equals(Path.GetFileNameWithoutExtension(s), name, StringComparison.OrdinalIgnoreCase)))
							{
								rules.Add(new BrokenRule(Resource.ImportTruss_DuplicateTrussFileError, new List<string>() { name }));
							}
							else
							{
								this.AddFile(fileLoc, count);
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				rules.Add(new BrokenRule(Resource.ImportTruss_InvalidFileFormat, null, e));
			}

			return rules;
		}

		/// <summary>
		/// Adds the files.
		/// </summary>
		/// <param name="rootPath">The root path.</param>
		/// <param name="items">The items.</param>
		public void AddFiles(string rootPath, IEnumerable<ImportExportEntity> items)
		{
			foreach (var item in items)
			{
				this._trussFiles.Add(Path.Combine(rootPath, item.Name + Resource.ImportTruss_TrussFileExtension), null);
			}
		}

		/// <summary>
		/// Tries the get overridden truss count.
		/// </summary>
		/// <param name="file">The TMDL file.</param>
		/// <param name="quantity">The quantity.</param>
		/// <returns>True if truss is in list and has quantity overridden, otherwise false.</returns>
		public bool TryGetOverriddenQuantity(string file, out int quantity)
		{
			quantity = 0;
			int? dictionaryQuantity = 0;
			// Returns false both for an unknown file and for a file added without a quantity.
			if (this._trussFiles.TryGetValue(file, out dictionaryQuantity) && dictionaryQuantity.HasValue)
			{
				quantity = dictionaryQuantity.Value;
			}

			return dictionaryQuantity.HasValue;
		}

		/// <summary>
		/// Provides truss files as string
		/// </summary>
		/// <returns>Simple ToString</returns>
		public override string ToString()
		{
			return this._toString.ToString();
		}

		private void AddFile(string filePath, int? quantity)
		{
			// The length check happens before appending, so the final text can run past the cap by
			// one name.
			var length = this._toString.Length; // Avoid LINQ to Object overhead from calling .Count(), ToList().Count()
			if (length < MaxToString)
			{
				this._toString.Append((length == 0 ? string.Empty : ", ") + Path.GetFileNameWithoutExtension(filePath));
			}

			this._trussFiles.Add(filePath, quantity);
		}
	}
}

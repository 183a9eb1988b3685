using LormeNix.DisplayProperties;
using System;

namespace LormeNix.Settings
{
	/// <summary>
	/// Describes a Library Container type within the product. This Data type is intended to help define
	/// a general library type in the product, that the user can switch between, with out specifying
	/// what is the correct type to use
	/// </summary>
	[Serializable]
	public class LibraryContainerDescriptor
	{
		/// <summary>
		/// Both fields may be null; a null parent marks a top-level container.
		/// </summary>
		private string name;
		private LibraryContainerDescriptor parent;

		/// <summary>
		/// Constructs the LibraryContainerDescriptor
		/// </summary>
		public LibraryContainerDescriptor(string name, LibraryContainerDescriptor parent)
		{
			this.name = name;
			this.parent = parent;
		}

		/// <summary>
		/// Gets or sets the name of the type
		/// </summary>
		public string Displayname
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		/// <summary>
		/// Gets or Sets the parent container of this container
		/// </summary>
		public LibraryContainerDescriptor ParentContainer
		{
			get
			{
				return this.parent;
			}
			set
			{
				this.parent = value;
			}
		}
	}
}

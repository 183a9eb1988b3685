using System;

namespace LormeNix.Portability.ModelFile
{
	/// <summary>
	/// A structure to represent the various data sections within the primitive 3D model file.
	/// </summary>
	public struct ModelSectionType
	{
		/// Model section that supports simple primitive data: boxes and rectangular chords only.
		public static readonly ModelSectionType SimplePrimitives = new ModelSectionType("primitives3d");
		/// Model section that supports complex primitive data: meshes, cylinders.
		public static readonly ModelSectionType MechanicalPrimitives = new ModelSectionType("primitives3d_mechanical");

		// the section name is a prefix
		/// Model section that defines one or more thumbnail renderings of the model.
		public static readonly ModelSectionType Thumbnails = new ModelSectionType("images+", true);
		/// Model section that specifies the user markups on the model.
		public static readonly ModelSectionType Markups = new ModelSectionType("markups+", true);

		/// <summary>
		/// A default-constructed struct leaves this null, so GetHashCode returns 0 for it and
		/// IsPrefixMatch on it would throw.
		/// </summary>
		private string sectionName;
		private bool isSectionPrefix;

		/// <summary>
		/// Gets the name of this primitive 3D model section.
		/// </summary>
		public string SectionName { get { return sectionName; } }

		public bool IsSectionPrefix { get { return isSectionPrefix; } }

		/// <summary>
		/// Initializes a new instance of the <c>ModelSectionType</c> struct on the specified section name.
		/// </summary>
		/// <param name="modelSectionName"></param>
		public ModelSectionType(string modelSectionName)
			: this(modelSectionName, false)
		{
		}

		public ModelSectionType(string modelSectionName, bool sectionNameIsPrefix)
		{
			sectionName = modelSectionName;
			isSectionPrefix = sectionNameIsPrefix;
		}

		/// <summary>
		/// Determines a string representation of this primitive3d model section.
		/// </summary>
		/// <returns>The string representation of this model section name.</returns>
		public override string ToString()
		{
			return string.Format("{0}", sectionName);
		}

		/// <summary>
		/// Determines whether the specified System.Object is equal to the current ModelSection.
		/// </summary>
		/// <param name="obj">The System.Object to compare with the current ModelSection.</param>
		/// <returns>True if the specified Object is equal to the current ModelSection; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			// Equality compares only the name and ignores the prefix flag. An entry read back as
			// "images+" is therefore the same dictionary key as Thumbnails.
			if (obj is ModelSectionType)
				return string.Equals(sectionName, ((ModelSectionType)obj).sectionName);
			else
				return base.Equals(obj);
		}
		
		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>A hash code for the current ModelSection.</returns>
		public override int GetHashCode()
		{
			if (sectionName == null)
				return 0;

			return sectionName.GetHashCode();
		}

		/// <summary>
		/// This is true only when the argument is flagged as a prefix. For example, "markups+2"
		/// matches Markups, but nothing matches SimplePrimitives this way because it is not a
		/// prefix.
		/// </summary>
		public bool IsPrefixMatch(ModelSectionType prefixSectionType)
		{
			return prefixSectionType.isSectionPrefix && sectionName.StartsWith(prefixSectionType.sectionName);
		}

		/// <summary>
		/// Gets the default <c>ModelSection</c> sections that should be used when the portable
		/// model access is requeusted.
		/// </summary>
		public static ModelSectionType[] PortableSections
		{
			get
			{
				// A new array is built on each call, so a caller that changes it never alters the
				// shared static values.
				return new ModelSectionType[]
				{
					SimplePrimitives,
					MechanicalPrimitives,
					Thumbnails,
					Markups
				};
			}
		}
	}
}

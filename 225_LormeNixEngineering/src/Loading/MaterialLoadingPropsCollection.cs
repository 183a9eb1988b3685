using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using LormeNix.DisplayProperties;
using LormeNix.Engineering.Loading.Display;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Settings;

namespace LormeNix.Engineering.Loading
{
	[Serializable]
	public class MaterialLoadingPropsCollection:
		PropertiesBase, ISerializable, ILibrarySettingsAccessContainer
	{
		#region FIELDS
		#region STRINGS
		private string name;
		#endregion  // STRINGS
	
		#endregion  // FIELDS

		#region PROPERTIES
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}
		public List<string> NameList // Return all of the names
		{
			get
			{
				List <string> nList = new List <string>();
				foreach (MaterialLoadingProperties l in this)
				{
					nList.Add(l.DecoratedName);
				}

				return nList;
			}	
		}
		#endregion // PROPERTIES

		#region CONSTRUCTORS
		public MaterialLoadingPropsCollection()
			: base()
		{
		}

		public MaterialLoadingPropsCollection(string propsName)
			: this()
		{
			this.name = propsName;
		}

		public MaterialLoadingPropsCollection(MaterialLoadingPropsCollection props)
		{
			this.name = props.name;
	
			// Each entry is copied through the MaterialLoadingProperties copy constructor, so the
			// new collection does not share entries with the source.
			foreach (PropertiesBase property in props)
			{
				MaterialLoadingProperties properties = property as MaterialLoadingProperties;

				if (properties != null)
				{
					MaterialLoadingProperties loadingProperties = new MaterialLoadingProperties(properties);

					this.Add(loadingProperties);
				}
			}
		}

		private MaterialLoadingPropsCollection(
			SerializationInfo info, 
			StreamingContext context)
		{
			SerializationHelper.SetFields (
				this, 
				info,
				context);
		}

		#endregion // CONSTRUCTORS

		#region METHODS
		/// <summary>
		/// Called when is being serialized
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Defaults are taken out before the fields are written so that they are not saved.
			// They are put back afterwards, so saving leaves the live collection with the same
			// entries, although defaults then come after the others.
			List<MaterialLoadingProperties> defaultArray = RemoveDefaultEntries();

			SerializationHelper.GetFieldData (
				this, 
				info,
				context);

			//
			// Add any default MaterialLoadingProperties to the array 
			// back for the collection
			//
			base.AddRange(defaultArray);
		}

		/// <summary>
		/// Initialize default values
		/// </summary>
		public override void InitializeDefaultValues()
		{
		}

		/// <summary>
		/// Update from this display list
		/// </summary>
		public override void Update(IDisplayPropertiesBase idp)
		{
			DisplayMaterialLoadingPropsCollection display = idp as DisplayMaterialLoadingPropsCollection;

			if (display == null)
			{
				return;
			}

			Name = display.MaterialLoadingPropsCollection.Name;

			//
			// To ensure a clean update, remove all materials
			//
			Clear();

			foreach (IDisplayProperties displayProperty in display)
			{
				DisplayMaterialLoadingProperties displayLoading = 
					displayProperty as DisplayMaterialLoadingProperties;

				if (displayLoading != null)
				{
					MaterialLoadingProperties newLoading = new MaterialLoadingProperties();

					newLoading.Update(displayLoading);
					Add(newLoading);
				}
			}
		}

		/// <summary>
		/// Adds a MaterialLoadingProperties to the collection
		/// </summary>
		/// <param name="materialLoading">Material loading to add to the collection</param>
		public override int Add(PropertiesBase materialLoading)
		{
			// Rejects anything but MaterialLoadingProperties with -1 instead of throwing, which
			// keeps the casts in the loops valid.
			if (!(materialLoading is MaterialLoadingProperties))
			{
				return (-1);
			}

			return (base.Add(materialLoading));
		}

		//
		// Find a material loading name in the collection
		//
		private MaterialLoadingProperties Find(string name)
		{
			foreach (MaterialLoadingProperties properties in this)
			{
				// Matching uses DecoratedName, the same text NameList returns, and it is
				// case-sensitive. The first match wins if names repeat.
				if (properties.DecoratedName == name)
				{
					return properties;
				}
			}

			return (null);
		}

		//
		// Find a material loading name in the collection and return a copy of it
		//
		public MaterialLoadingProperties FindCopy(string name)
		{
			MaterialLoadingProperties properties = this.Find(name);

			if (properties == null)
			{
				return (null);
			}
			else
			{
				// Returns a new object so the caller's edits do not reach the stored entry.
				return (new MaterialLoadingProperties(properties));
			}
		}

		//
		// Lock or unlock all children
		// 
		public void FactorySettingsLocked (bool locked)
		{
			foreach (MaterialLoadingProperties pd in this)
			{
				pd.ReadOnly = locked;
			}
		}
		
		//
		// Returns and removes all MaterialLoadingProperties that are
		// default configured and can not be re-added back to the 
		// collection.
		//
		public List<MaterialLoadingProperties> RemoveDefaultEntries()
		{
			List<MaterialLoadingProperties> propArray = new List<MaterialLoadingProperties>();
			
			for (int i=0; i<Count; i++)
			{
				// The cast assumes every entry is a MaterialLoadingProperties, which the Add
				// override keeps true. A foreign entry would throw here.
				MaterialLoadingProperties properties = (MaterialLoadingProperties)this[i];

				if (properties.IsDefault)
				{
					propArray.Add(properties);

					// Step the index back after RemoveAt so the entry that slides into slot i is
					// still checked. Without it, two defaults in a row would leave the second one
					// in place. For example, with defaults at 0 and 1, removing 0 moves the second
					// to 0, and i-- makes the loop test slot 0 again.
					RemoveAt(i--);
				}
			}

			return (propArray);
		}

		#endregion // METHODS

		#region ILibrarySettingsAccessContainer Members

		public bool IsModified
		{
			get
			{
				// Always reports unchanged, and the setter ignores what it is given.
				return false;
			}
			set
			{
			}
		}

		public string SettingName
		{
			get { return this.name; }
			set { this.name = value; }
		}

		public string SettingType
		{
			get { return typeof(DisplayMaterialLoadingPropsCollection).ToString(); }
		}
		#endregion
	}
}

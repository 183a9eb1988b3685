#region Using

using System;
using System.Collections.Generic;
using System.Collections;

#endregion Using

namespace Daldaren.Shared.DisplayProperties
{
	#region LabelSettingsGroupInfoCollection

	/// <summary>
	/// Collection of LabelSettingsGroupInfo, looked up by LabelSetting category.
	/// </summary>
	[Serializable()]
	public class LabelSettingsGroupInfoCollection : 
         System.Collections.CollectionBase, 
		 Daldaren.Interfaces.IPersist, 
         System.Runtime.Serialization.ISerializable
	{

		#region Constructors

		/// <summary>
		/// Default constructor
		/// </summary>
		public LabelSettingsGroupInfoCollection() {}

		#endregion
		#region ISerializable members

		/// <summary>
		/// Provides data for serialization
		/// </summary>
		public void GetObjectData(
			System.Runtime.Serialization.SerializationInfo info, 
			System.Runtime.Serialization.StreamingContext context
			)
		{
			Daldaren.Serialization.SerializeHelper.DataOut(this, info, context);
		}

		/// <summary>
		/// The runtime calls this private constructor when it restores a saved collection. Removing
		/// it or changing its signature makes restoring fail.
		/// </summary>
		private LabelSettingsGroupInfoCollection(
			System.Runtime.Serialization.SerializationInfo info, 
			System.Runtime.Serialization.StreamingContext context
			)
		{
			Daldaren.Serialization.SerializeHelper.DataIn(this, info, context);
		}

		#endregion ISerializable members
		#region Public methods

		/// <summary>
		/// Adds the specified LabelSettingsGroupInfo to the collection
		/// </summary>
		new public int Add(LabelSettingsGroupInfo labelGroupInfo)
		{
			// The base List rejects a null group with ArgumentNullException, so Find never meets a
			// null entry.
			return List.Add(labelGroupInfo);
		}

		/// <summary>
		/// Removes the specified LabelSettingsGroupInfo from the collection
		/// </summary>
		new public void Remove(LabelSettingsGroupInfo labelGroupInfo)
		{
			// The base List throws ArgumentException when the group is not in the collection.
			List.Remove(labelGroupInfo);
		}

		/// <summary>
		/// Determines whether a LabelSetting belonging to the specified category exists
		/// </summary>
		/// <returns>Returns true if exists, otherwise false</returns>
		public bool Contains(LabelSettingCategory category)
		{
			return Find(category) != null;
		}

		/// <summary>
		/// Returns the LabelSetting that belongs to the specified category
		/// </summary>
		/// <returns>Returns the LabelSettingsGroupInfo if found, otherwise null</returns>
		public LabelSettingsGroupInfo Find(LabelSettingCategory category)
		{
			// Add does not reject a second group of the same category, so Find returns the
			// earliest one added and hides any later ones. The search is linear.
			foreach ( LabelSettingsGroupInfo labelGroupInfo in List )
			{
				if ( labelGroupInfo.Category == category )
					return labelGroupInfo;
			}
			return null;
		}

		/// <summary>
		/// Finds LabelSettings belongs to the Truss category.
		/// </summary>
		/// <returns>Returns the LabelSettingsGroupInfo if found, otherwise null</returns>
		public LabelSettingsGroupInfo FindTrussLabelSettings()
		{
			return Find(LabelSettingCategory.Truss);
		}


		#endregion
	}

	#endregion LabelSettingsGroupInfoCollection
}

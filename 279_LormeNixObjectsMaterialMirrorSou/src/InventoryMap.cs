using System;
using System.IO;
using System.Collections;

namespace LormeNix.Objects.MaterialMirrorSource
{
	/// <summary>
	/// The InventoryMap is a Hashtable that contains HomeID (string) as keys and
	/// invMap (string[]) as values.  It extends the basic hashtable structure to
	/// provide an AddNewID method that will produce a new invMap value for the
	/// new key, and a Write method that stores all of the key-value pairs in the
	/// map to disk, and a private GenerateInvID function to create unique ID
	/// pairs for each collection input to the container (WoodKit, GirderJoists,
	/// MasterProject, MasterHome).
	/// </summary>
	/// <remarks>
	/// This structure is not directly mirrored for serialization purposes.
	/// </remarks>
	public class InventoryMap : System.Collections.Hashtable
	{
		/// <summary>Empty Constructor for the InventoryMap structure.</summary>
		public InventoryMap()
		{
		}

		/// <summary>
		/// Write outputs the contents of this hashtable to disk at the path
		/// identified by the stream writer parameter.
		/// </summary>
		public void Write(StreamWriter sw)
		{
			sw.WriteLine("[Inventory Map]");

			foreach (DictionaryEntry entry in this)
			{
				string[] values = (string[])entry.Value;
				// values[1] is null until a second ID has been added for the same key.
				string value = (values[1]==null) ? values[0]
					: values[0] + "," + values[1];
				string output = entry.Key.ToString() + "=" + value;
				// A line is written only when the joined value is longer than 4 characters.
				if (value.Length > 4) 
				{
					sw.WriteLine(output);
				}
			}
			sw.WriteLine();
		}

		/// <summary>
		/// AddNewID produces a new key & value for the new collection, and an
		/// extended value for the existing key.
		/// </summary>
		/// <remarks>
		/// An existing key is in cases where a HomeId is a component of both
		/// a GirderJoist record and a WoodKit record.  The value in this case
		/// is the GirderJoist's WoodKit ID that needs to be one of the inputs
		/// for the Basics tool, and the WoodKit record's ID.  
		/// </remarks>
		public string AddNewID(Guid considerListID, string considerListName,
			Guid considerListCollectionID)
		{
			// considerListCollectionID must already be a key, because GenerateInvID reads slot 0
			// of its value. The ID is generated before this key is stored, so it is checked
			// against the existing entries only.
			string newInvID = GenerateInvID(considerListName,
				considerListCollectionID);

			string[] values = new string[2];
			// A second add for the same key fills slot 1. Any later add replaces slot 1, so only
			// the first and the latest IDs are kept.
			if (this.Contains(considerListID))
			{
				values = (string[])this[considerListID];
				values[1] = newInvID;
				this[considerListID] = values;
			}
			else
			{
				values[0] = newInvID;
				this.Add(considerListID, values);
			}
			return newInvID;
		}

		/// <summary>
		/// GenerateInvID creates a new unique identity for the Collection.  This
		/// prefixes the parent's ID and post fixes a random 4 character long
		/// piece of ID.
		/// </summary>
		private string GenerateInvID(string considerListName,
									 Guid considerListCollectionID)
		{
			// Compute on the fly a seed
			long temp = 1;
			// The seed depends only on the name, so the same name always starts from the same
			// value. Uniqueness comes from the retry loop below.
			for (int i = 0; i <  considerListName.Length; i++)
			{
				double chcVal = (Convert.ToInt32(considerListName[i])
							- Convert.ToInt32(' '));

				chcVal = (Convert.ToDouble(Convert.ToByte((int)chcVal & 0xFF) << 2)
						* ((long)System.Math.Sqrt((double)temp) ^ 2)
						/ (i + 1)
						* 65521)
						/ 100;
				temp += (long)chcVal;
			}
			string ID, hashID;
			int length;
			do 
			{
				temp = (Math.Abs(temp) + 1) * 65521;
				// The hex string supplies 4 characters, at length/4, length/3, length/2 and the
				// last position. For a length of 12, these are indices 3, 4, 6 and 11.
				ID = temp.ToString("x");
				length = ID.Length;
				ID = Convert.ToString(ID[length/4]) +
					Convert.ToString(ID[length/3]) +
					Convert.ToString(ID[length/2]) +
					Convert.ToString(ID[length-1]);
				// The prefix is slot 0 of the parent collection's entry.
				hashID = ((string[])this[considerListCollectionID])[0]
					+ ID;
				
				//Try again if existing ID is identical
				if (!Lookup(hashID))
					break;
				// Let's try and find another free ID
				temp = temp^2;
			} while (true);
			return hashID;
		}

		private bool Lookup (string invID)
		{
			// This is a linear scan of both slots of every entry, so each retry costs time
			// proportional to the map size.
			foreach (DictionaryEntry entry in this)
			{
				string[] stringArray = (string[])entry.Value;
				if (invID == stringArray[0] || invID == stringArray[1])
				{
					return true;
				}
			}
			return false;
		}
	} // End InventoryMap Class
}

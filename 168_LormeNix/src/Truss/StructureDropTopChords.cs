using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Pieces;

namespace LormeNix.Truss
{
	/// <summary>Structure Drop Top Chords.</summary>
	[Serializable]
	public class StructureDropTopChords :
		ISerializable
	{
		/// <summary>
		/// Becomes null just before saving when empty, and may load as null; use GetDropTops, which
		/// recreates it.
		/// </summary>
		private List<StructureDropTopChord> droppedTopChords = new();

		public StructureDropTopChords()
		{
		}

		public StructureDropTopChords(SerializationInfo info, StreamingContext context)
		{
			SerializationHelper.SetFields(this, info, context);
		}

		public List<StructureDropTopChord> GetDropTops
		{
			get
			{
				if (droppedTopChords == null)
				{
					droppedTopChords = new();
				}
				return droppedTopChords;
			}

		}

		/// <summary>Gets the number of drop top chord</summary>
		public int Count
		{
			get
			{
				int count = 0;

				if (droppedTopChords != null)
				{
					count = droppedTopChords.Count;
				}

				return count;
			}
		}

		public bool AreSame(StructureDropTopChords newDroppedTopChords)
		{
			return AreSameDropTopChords(newDroppedTopChords);
		}

		public bool AreSameDropTopChords(StructureDropTopChords newDroppedTopChords)
		{
			if (newDroppedTopChords == null)
			{
				return false;
			}

			// Count alone is compared, then each chord here must have some match there; each chord
			// there can be matched only once.
			if (newDroppedTopChords.Count != Count)
			{
				return false;
			}

			List<StructureDropTopChord> unmatchedDropTopChords = new(newDroppedTopChords.GetDropTops);
			foreach (StructureDropTopChord dropTop in GetDropTops)
			{
				bool foundMatchingDropTopChord = false;
				for (int j = 0; j < unmatchedDropTopChords.Count; j++)
				{
					if (dropTop.AreSameDropTopChord(unmatchedDropTopChords[j]))
					{
						foundMatchingDropTopChord = true;
						unmatchedDropTopChords.RemoveAt(j);
						break;
					}
				}
				if (!foundMatchingDropTopChord)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>Checks if any heel parts are dropped</summary>
		/// <param name="onLeft">check for left/right heel</param>
		/// <returns>True if heel is dropped otherwise false</returns>
		public bool IsHeelDropped(bool onLeft)
		{
			// A count is never negative, so this check never returns; an empty list falls through
			// the loop to false.
			if (GetDropTops.Count < 0)
			{
				return false;
			}

			foreach (StructureDropTopChord dropTop in GetDropTops)
			{
				if (onLeft)
				{
					if (dropTop.HeelTopChordEnum != HeelTopChordMemberEnum.Left_Heel_TopChord)
					{
						continue;
					}
					else
					{
						return true;
					}

				}
				else
				{
					if (dropTop.HeelTopChordEnum != HeelTopChordMemberEnum.Right_Heel_TopChord)
					{
						continue;
					}
					else
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>Checks the amount of dropped heel</summary>
		/// <param name="onLeft">check for left/right heel</param>
		/// <returns>amount to drop the heel</returns>
		public float GetHeelDrop(bool onLeft)
		{
			float heelDropped = 0;
			if (GetDropTops.Count < 0)
			{
				return heelDropped;
			}

			// The loop does not stop at a match, so with several chords on one heel the last one's
			// drop distance wins; none gives 0.
			foreach (StructureDropTopChord dropTop in GetDropTops)
			{
				if (onLeft)
				{
					if (dropTop.HeelTopChordEnum != HeelTopChordMemberEnum.Left_Heel_TopChord)
					{
						continue;
					}
					else
					{
						heelDropped = dropTop.DropTopSettingData.DropTopDistance;
					}
				}
				else
				{
					if (dropTop.HeelTopChordEnum != HeelTopChordMemberEnum.Right_Heel_TopChord)
					{
						continue;
					}
					else
					{
						heelDropped = dropTop.DropTopSettingData.DropTopDistance;
					}
				}
			}

			return heelDropped;
		}

		/// <summary>Gets each structure drop top chord in enumerate form</summary>
		public IEnumerable DroppedTopChords()
		{
			// GetDropTops is read first each pass so the field is not null when indexed.
			for (int i = 0; i < GetDropTops.Count; i++)
			{
				yield return droppedTopChords[i];
			}
		}

		/// <summary>Copies the contents of the current detail chord to this object</summary>
		public void Copy(StructureDropTopChords from)
		{

			if (from == null || ReferenceEquals(this, from))
			{
				return;
			}

			if (droppedTopChords == null)
			{
				droppedTopChords = new();
			}
			else
			{
				droppedTopChords.Clear();
			}

			// Each chord gets a new wrapper, but its member and settings are still shared through
			// StructureDropTopChord.Copy.
			foreach (StructureDropTopChord item in from.DroppedTopChords())
			{
				StructureDropTopChord strItem = new();
				strItem.Copy(item);
				droppedTopChords.Add(strItem);
			}
		}

		/// <summary>Loads our serialization information into the serialize object.</summary>
		/// <param name="info">Serialization information read in from the stream.</param>
		/// <param name="context">Contextual values set during the serialization. To be used but not modified.</param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (droppedTopChords != null)
			{
				// An empty list is written as null, so a loaded empty collection has a null field
				// until GetDropTops runs.
				if (droppedTopChords.Count == 0)
					droppedTopChords = null;
			}
			SerializationHelper.GetFieldData(this, info, context);
		}
	}
}

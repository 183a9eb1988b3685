/*
 * Keeps two collections of load groups: a working one and a permanent one, along with two display
 * flags. SaveHangerConnectionInfo updates the working groups that match a given ID with a new
 * carried truss, a spacing location and a hanger count. It then calls MakeHangersPermanent, which
 * clones every working group into the permanent collection and replaces any entry with the same ID
 * and incoming truss mode. Copy and Clone duplicate the collections rather than sharing them.
 * GetObjectData sets empty collections to null before the fields are gathered.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Loading;
using LormeNix.ModeledTruss;
using LormeNix.Parts;
using LormeNix.Pieces;
using LormeNix.Truss;

namespace LormeNix.DesignData
{
	[Serializable()]
	public class HangersData: ICloneable, ISerializable
	{
		#region Member Data

        /// <summary>
        /// The first collection holds the permanent groups and the second the working copies that
        /// SaveHangerConnectionInfo edits.
        /// </summary>
        private LoadGroupCollection _mploadGroupArray;
		private LoadGroupCollection _mpTempLoadGroupArray;
        
		private Boolean _bMetric;					// used for display system
		private Boolean _bSplitRoofNFloor;

		#endregion

		#region Properties

		/// <summary>
		/// The getter creates an empty collection when the field is null, so reading the property
		/// through its getter never yields null.
		/// </summary>
		public LoadGroupCollection mploadGroupArray
		{
			get
			{
				if( _mploadGroupArray == null )
					_mploadGroupArray = new LoadGroupCollection();
				return _mploadGroupArray; 
			}
			set
			{
				_mploadGroupArray = value;
			}
		}

		public LoadGroupCollection mpTempLoadGroupArray
		{
			get
			{
				if( _mpTempLoadGroupArray == null )
					_mpTempLoadGroupArray = new LoadGroupCollection();
				return _mpTempLoadGroupArray; 
			}
			set
			{
				_mpTempLoadGroupArray = value;
			}
		}

		public bool bMetric
		{
			get
			{
				return _bMetric;
			}
			set
			{
			_bMetric = value;
			}
		}
		public bool bSplitRoofNFloor
		{
			get
			{
				return _bSplitRoofNFloor;
			}
			set
			{
			_bSplitRoofNFloor = value;
			}
		}
		#endregion

        #region Construction

		public HangersData()
		{
			Initialize();
		}

		/// <summary>
		/// Replaces both collections with new empty ones instead of clearing them, so any outside
		/// code still holding the old collections keeps their contents.
		/// </summary>
		public virtual void Initialize()
		{
			mploadGroupArray = new LoadGroupCollection();
			mpTempLoadGroupArray = new LoadGroupCollection();
			
			bMetric = false;
			bSplitRoofNFloor = false;
		}
        #endregion

        #region Serialization

        public HangersData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetFields(this, info, context);
        }

        /// <summary>
        /// Fills this instance's existing collections with LoadGroupCollection.Copy, creating one
        /// first if needed, so references to them stay valid.
        /// </summary>
        public virtual void Copy(HangersData from)
		{
			if( from == null || ReferenceEquals(this, from) )
				return;

			bMetric = from.bMetric;
			bSplitRoofNFloor = from.bSplitRoofNFloor;
			
			if( from.mploadGroupArray == null )
			{
				mploadGroupArray = null;
			}
			else
			{
				if( mploadGroupArray == null )
					mploadGroupArray = new LoadGroupCollection();
				mploadGroupArray.Copy(from.mploadGroupArray);
			}

			if( from.mpTempLoadGroupArray == null )
			{
				mpTempLoadGroupArray = null;
			}
			else
			{
				if( mpTempLoadGroupArray == null )
					mpTempLoadGroupArray = new LoadGroupCollection();
				mpTempLoadGroupArray.Copy(from.mpTempLoadGroupArray);
			}
		}

		/// <summary>
		/// MemberwiseClone alone would leave the copy sharing both collections; each one is
		/// replaced with the result of its own Clone.
		/// </summary>
		public virtual object Clone()
		{
			HangersData to = (HangersData)MemberwiseClone();

			to.mploadGroupArray = mploadGroupArray == null ? null : (LoadGroupCollection)mploadGroupArray.Clone();
			to.mpTempLoadGroupArray = mpTempLoadGroupArray == null ? null : (LoadGroupCollection)mpTempLoadGroupArray.Clone();
			
			return to;
		}

		
		/// <summary>
		/// Returns true in every shown path; a null connectionInfo changes nothing and skips
		/// MakeHangersPermanent.
		/// </summary>
		public Boolean SaveHangerConnectionInfo(HangerConnectionInfo connectionInfo, Guid loadID)
		{
			if (connectionInfo != null)
			{
				Guid lightLoadID = loadID;
				foreach (LoadGroup point in mpTempLoadGroupArray)
				{
					if (point.ID == lightLoadID)
					{
						point.TrussArray.Clear();
						CarriedTruss newTruss = new CarriedTruss(connectionInfo, point.GetTrussHorzDir(), point.ChordType);
						point.TrussArray.Add(newTruss);
						
						point.OddSpaceLoc = OddSpaceLocation.NoWrappingOrSplit;
						// Maps the spacing setting: Start gives OSL_START, End gives OSL_END and
						// AllNonBearing gives OSL_CENTER, while any other value keeps
						// NoWrappingOrSplit.
						if (connectionInfo.TrussSpacingSetting == OddSpacingEnum.Start)
						{
							point.OddSpaceLoc = OddSpaceLocation.OSL_START;
						}
						else if (connectionInfo.TrussSpacingSetting == OddSpacingEnum.End)
						{
							point.OddSpaceLoc = OddSpaceLocation.OSL_END;
						}
						else if (connectionInfo.TrussSpacingSetting == OddSpacingEnum.AllNonBearing)
						{
							point.OddSpaceLoc = OddSpaceLocation.OSL_CENTER;
						}
						point.Spacing = connectionInfo.TrussSpacing;
						// Both counts are reset first, so if GetLoadGroupLoadExtents returns false
						// the group is left with zero hangers and unchanged start and end values.
						point.NumberOfHangers = 0;
						point.NumberOfHangersAuto = 0;
						float trussEnd = 0, trussStart = 0;
						if (point.GetLoadGroupLoadExtents(out trussStart, out trussEnd) )
						{
							point.TrussStart = trussStart;
							point.TrussEnd = trussEnd;
							 
							if (!point.ContainsConcLoads())
							{
                                point.NumberOfHangersAuto = point.CalculateNoOfHangers(trussStart, trussEnd, connectionInfo.TrussSkew);

                                point.NumberOfHangers = point.NumberOfHangersAuto;                                
							}
							else
							{
								// Hangers can't take concentrated loads, so should the truss contain loads,
								// create a single hanger, rather than calculating possible multiple hangers
								point.NumberOfHangers = 1;
								point.NumberOfHangersAuto = 1;
							}   
						} 
					}
				}
				// Runs for every working group, not only the ones matched above, so all working
				// groups are copied into the permanent collection.
				MakeHangersPermanent();
			}			
			return true;			
		}

		/// <summary>
		/// Leaves the working collection itself unchanged; only the permanent collection gains or
		/// swaps entries.
		/// </summary>
		private void MakeHangersPermanent()
		{
			LoadGroupCollection ITemp = mpTempLoadGroupArray;
			LoadGroup tempLoadGroup = null;

			if (mploadGroupArray == null)
				mploadGroupArray = new LoadGroupCollection();

			foreach (LoadGroup tempLg in ITemp)
			{
				tempLoadGroup = (LoadGroup)tempLg.Clone();
				HangerLoadCaseList tempLoadCase = tempLg.LCArray;
				// The clone's load lists are refilled with the original ExternalConnectionLoad
				// objects, so the permanent and working groups share those load objects. Index i
				// requires the clone's LCArray to have at least as many cases as the original.
				for (int i = 0; i < tempLoadCase.Count; i++)
				{
					HangerLoadCase origLoadCase = tempLoadCase[i];
					HangerLoadCase tempLoadGroupLoadCase = tempLoadGroup.LCArray[i];
					tempLoadGroupLoadCase.LoadList.Clear();
					for (int j = 0; j < origLoadCase.LoadList.Count; j++)
					{
						ExternalConnectionLoad oldConnLoad = origLoadCase.LoadList[j];
						tempLoadGroupLoadCase.LoadList.Add(oldConnLoad);
					}
				}

				// A match needs both ID and IncomingTrussMode, so groups with the same ID but a
				// different mode stay side by side.
				foreach (LoadGroup lg in mploadGroupArray)
				{
					if (lg.ID == tempLoadGroup.ID && lg.IncomingTrussMode == tempLoadGroup.IncomingTrussMode)
					{
						mploadGroupArray.Remove(lg);
						
						// Stopping right after Remove means the loop does not go on enumerating a
						// collection it has just changed.
						break; // found it, stop looking
					}
				}
                mploadGroupArray.Add(tempLoadGroup);				
			}
		}

		/// <summary>
		/// Empty collections become null here, and the lazy getters rebuild empty ones the next
		/// time they are read.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (mploadGroupArray != null && mploadGroupArray.Count == 0)
				mploadGroupArray = null;
			if (mpTempLoadGroupArray != null && mpTempLoadGroupArray.Count == 0)
				mpTempLoadGroupArray = null;
			
			SerializationHelper.GetFieldData(this, info, context);
		}

		#endregion
	}
}

/*
 * Builds the input controls for a job's truss bracing, valley truss attachment and bearing
 * information choices, then reads each choice back as a domain enum. CreateProperties returns a
 * reminder label and four vertical radio-button groups, each holding BooleanProperty options keyed
 * by a PropertyId member cast to int, with the first option in each group set to true. The static
 * getters pair those option ids with enum values and pass them to GetRadioButtonSelection, which
 * finds each id in a PropertyCollection and returns the enum value of the first option that is
 * true. Creation and reading depend on the same int keys.
 */
using System.Collections.Generic;
using System.Windows.Controls;

using LormeNix.TransferCenter.SharedTypes;

using LormeNix.TransferCenter.SharedTypes.MetaData;

using LormeNix.Aegis.TransferCenterPlugin.Properties;

using LormeNix.Aegis.TransferCenterPlugin.Schema;


namespace LormeNix.Aegis.TransferCenterPlugin.PropertyManagers
{
	internal sealed class TheWorksPropertyManager : PropertyManager
	{
		/// <summary>
		/// Group ids and option ids share one default numbering, so TopChordBracing is 0,
		/// TopChord_Sheathed is 1 and BearingInfo_SeparateFile is 15; inserting or reordering
		/// members shifts every key after that point on both the create and read sides.
		/// </summary>
		internal enum PropertyId
		{
			TopChordBracing,
			TopChord_Sheathed,
			TopChord_SevenEighths,
			TopChord_OneAndOneHalf,

			BottomChordBracing,
			BottomChord_Sheathed,
			BottomChord_USA,
			BottomChord_SevenEighths,
			BottomChord_OneAndOneHalf,

			ValleyTrussAttachment,
			ValleyTruss_ToBase,
			ValleyTruss_ToSheathing,
			ValleyTruss_NA,

			BearingInfo,
			BearingInfo_OnLayout,
			BearingInfo_SeparateFile
		}


		/// <summary>
		/// Neither scheme nor schemeFactors is used, and each call returns a new list holding the
		/// label followed by the four groups.
		/// </summary>
		public override List<IProperty> CreateProperties( Scheme scheme, SchemeFactors schemeFactors )
		{
			List<IProperty> properties = new List<IProperty>();

			// The label has no id, so no getter can look it up; it only shows text.
			properties.Add( new LabelProperty()
			{
				Name = Resources.TheWorks_AttachmentReminder
			}
			);

			// The group carries its own id, but the getters read only the ids of its options.
			properties.Add( new RadioButtonGroup( (int)PropertyId.TopChordBracing )
			{
				Name = Resources.TopChord_Group,
				Orientation = Orientation.Vertical,
				Properties = new System.Collections.ObjectModel.ObservableCollection<BooleanProperty>() {
					new BooleanProperty( (int)PropertyId.TopChord_Sheathed )
					{
						// Preselecting the first option means a new group always starts with a
						// selection.
						Name = Resources.Sheathed,
						Value = true
					},
					new BooleanProperty( (int)PropertyId.TopChord_SevenEighths )
					{
						Name = Resources.SevenEighthsHatChannel
					},
					new BooleanProperty( (int)PropertyId.TopChord_OneAndOneHalf )
					{
						Name = Resources.OneAndOneHalfHatChannel
					}
				}
			}
			);

			properties.Add( new RadioButtonGroup( (int)PropertyId.BottomChordBracing )
			{
				Name = Resources.BottomChord_Group,
				Orientation = Orientation.Vertical,
				Properties = new System.Collections.ObjectModel.ObservableCollection<BooleanProperty>() {
					new BooleanProperty( (int)PropertyId.BottomChord_Sheathed )
					{
						Name = Resources.Sheathed,
						Value = true
					},
					new BooleanProperty( (int)PropertyId.BottomChord_USA )
					{
						Name = Resources.USABrace
					},
					new BooleanProperty( (int)PropertyId.BottomChord_SevenEighths )
					{
						Name = Resources.SevenEighthsHatChannel
					},
					new BooleanProperty( (int)PropertyId.BottomChord_OneAndOneHalf )
					{
						Name = Resources.OneAndOneHalfHatChannel
					}
				}
			}
			);

			properties.Add( new RadioButtonGroup( (int)PropertyId.ValleyTrussAttachment )
			{
				Name = Resources.ValleyTruss_Group,
				Orientation = Orientation.Vertical,
				Properties = new System.Collections.ObjectModel.ObservableCollection<BooleanProperty>() {
					new BooleanProperty( (int)PropertyId.ValleyTruss_ToBase )
					{
						Name = Resources.ToBaseTrusses,
						Value = true
					},
					new BooleanProperty( (int)PropertyId.ValleyTruss_ToSheathing )
					{
						Name = Resources.ToSheathing
					},
					new BooleanProperty( (int)PropertyId.ValleyTruss_NA )
					{
						Name = Resources.NotApplicable
					}
				}
			}
			);

			properties.Add( new RadioButtonGroup( (int)PropertyId.BearingInfo )
			{
				Name = Resources.BearingInfo_Group,
				Orientation = Orientation.Vertical,
				Properties = new System.Collections.ObjectModel.ObservableCollection<BooleanProperty>() {
					new BooleanProperty( (int)PropertyId.BearingInfo_OnLayout )
					{
						// Bearing details default to the layout. Unlike the other groups, the
						// no-selection fallback here is BearingInfo.Invalid, because there
						// is no separate None value for this enum.
						Name = Resources.Bearing_OnLayout,
						Value = true
					},
					new BooleanProperty( (int)PropertyId.BearingInfo_SeparateFile )
					{
						Name = Resources.Bearing_SeparateFile
					}
				}
			}
			);

			return properties;
		}

		/// <summary>
		/// For example, if the option with key 2 (TopChord_SevenEighths) is true, this returns
		/// SevenEighthsInchHatChannel; if none of keys 1 to 3 is true, it returns Invalid.
		/// </summary>
		public static TopChordBracing GetTopChordBracing( PropertyCollection properties )
		{
			var mapping = new Dictionary<TheWorksPropertyManager.PropertyId, TopChordBracing>()
			{
				{ TheWorksPropertyManager.PropertyId.TopChord_Sheathed, TopChordBracing.Sheathed },
				{ TheWorksPropertyManager.PropertyId.TopChord_SevenEighths, TopChordBracing.SevenEighthsInchHatChannel },
				{ TheWorksPropertyManager.PropertyId.TopChord_OneAndOneHalf, TopChordBracing.OneAndOneHalfInchHatChannel }
			};

			return TheWorksPropertyManager.GetRadioButtonSelection( properties, mapping, TopChordBracing.Invalid );
		}

		/// <summary>
		/// Same lookup over keys 5 to 8, where key 6 (BottomChord_USA) maps to USABrace.
		/// </summary>
		public static BottomChordAndWebBracing GetBottomChordAndWebBracing( PropertyCollection properties )
		{
			var mapping = new Dictionary<TheWorksPropertyManager.PropertyId, BottomChordAndWebBracing>()
			{
				{ TheWorksPropertyManager.PropertyId.BottomChord_Sheathed, BottomChordAndWebBracing.Sheathed },
				{ TheWorksPropertyManager.PropertyId.BottomChord_USA, BottomChordAndWebBracing.USABrace },
				{ TheWorksPropertyManager.PropertyId.BottomChord_SevenEighths, BottomChordAndWebBracing.SevenEighthsInchHatChannel },
				{ TheWorksPropertyManager.PropertyId.BottomChord_OneAndOneHalf, BottomChordAndWebBracing.OneAndOneHalfInchHatChannel }
			};

			return TheWorksPropertyManager.GetRadioButtonSelection( properties, mapping, BottomChordAndWebBracing.Invalid );
		}

		/// <summary>
		/// Same lookup over keys 10 to 12, where NotApplicable is a real choice and is distinct
		/// from the Invalid fallback.
		/// </summary>
		public static ValleyTrussAttachment GetValleyTrussAttachment( PropertyCollection properties )
		{
			var mapping = new Dictionary<TheWorksPropertyManager.PropertyId, ValleyTrussAttachment>()
			{
				{ TheWorksPropertyManager.PropertyId.ValleyTruss_ToBase, ValleyTrussAttachment.ToBaseTrusses },
				{ TheWorksPropertyManager.PropertyId.ValleyTruss_ToSheathing, ValleyTrussAttachment.ToSheathing },
				{ TheWorksPropertyManager.PropertyId.ValleyTruss_NA, ValleyTrussAttachment.NotApplicable }
			};

			return TheWorksPropertyManager.GetRadioButtonSelection( properties, mapping, ValleyTrussAttachment.Invalid );
		}

		/// <summary>
		/// Only two options are mapped, keys 14 and 15.
		/// </summary>
		public static BearingInfo GetBearingInfo( PropertyCollection properties )
		{
			var mapping = new Dictionary<TheWorksPropertyManager.PropertyId, BearingInfo>()
			{
				{ TheWorksPropertyManager.PropertyId.BearingInfo_OnLayout, BearingInfo.OnLayout },
				{ TheWorksPropertyManager.PropertyId.BearingInfo_SeparateFile, BearingInfo.SeparateFile }
			};

			return TheWorksPropertyManager.GetRadioButtonSelection( properties, mapping, BearingInfo.Invalid );
		}

		/// <summary>
		/// Walks the mapping and returns the value of the first entry whose option is true, so when
		/// several options are true, the result depends on the dictionary's enumeration order.
		/// </summary>
		private static T GetRadioButtonSelection<T>( PropertyCollection properties,
													 Dictionary<TheWorksPropertyManager.PropertyId, T> selectionMapping,
													 T noSelectionValue
		)
		{
			foreach ( var entry in selectionMapping )
			{
				// A lookup that yields null, or an item that is not a BooleanProperty, becomes
				// null through the as cast and is skipped on the next line.
				var prop = properties.Find( (int)entry.Key ) as BooleanProperty;
				if ( prop?.Value == true )
				{
					return entry.Value;
				}
			}

			// Reached when no mapped option is true, or when none of them is present in the
			// collection.
			return noSelectionValue;
		}
	}
}

/*
 * Builds and reads back a form for truss-to-bearing connection details: a count picker offering 1
 * to 5, and a grid with one row per detail. CreateProperties starts the count at 1 with one
 * default row. UpdateProperties grows or shrinks the grid to match the count, then marks missing
 * required cells on every row. GetTrussToBearingConnectionDetails reads the rows back into detail
 * objects through static column accessors. The accessors are built from the nested row model's
 * properties, so that model and the accessor lambdas must change together.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows.Controls;
using LormeNix.Aegis.TransferCenterPlugin.Properties;
using LormeNix.Aegis.TransferCenterPlugin.Schema;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.MetaData;

namespace LormeNix.Aegis.TransferCenterPlugin.PropertyManagers
{
	internal sealed class TrussToBearingConnectionPropertyManager : PropertyManager
	{
		/// <summary>
		/// The same ids, cast to int, are used to create the properties and to look them up with
		/// Find, so the two must stay matched.
		/// </summary>
		public enum PropertyIds
		{
			NumberOfDetails,
			DetailsGrid
		}

		/// <summary>
		/// Uses an `as` cast, so if the id is missing or holds another property type, reading
		/// `.Value` throws a NullReferenceException.
		/// </summary>
		public static int GetNumberOfDetails(PropertyCollection collection)
		{
			return (collection.Find((int) PropertyIds.NumberOfDetails) as ComboTextProperty<int>).Value;
		}

		/// <summary>
		/// Produces one detail per grid row, in row order, so an empty grid gives an empty array.
		/// Text columns are taken as stored, while enum columns read the provider's current
		/// selection through GetValue&lt;T&gt;().
		/// </summary>
		public static TrussToBearingConnectionDetail[] GetTrussToBearingConnectionDetails(PropertyCollection collection)
		{
			var connectionDetails = new List<TrussToBearingConnectionDetail>();
			var detailCollection = collection.Find((int) PropertyIds.DetailsGrid) as GridProperty;

			foreach (GridRow row in detailCollection.Rows)
			{
				connectionDetails.Add(new TrussToBearingConnectionDetail
				{
					Label = _labelAccessor.Get(row),
					BearingMaterial = _bearingMaterialAccessor.Get(row).GetValue<Schema.BearingMaterial>().Value,
					TrussANumbers = _trussANumbersAccessor.Get(row),
					DesignReaction = _designReactionAccessor.Get(row),
					DesignReactionDirection = _designReactionDirectionAccessor.Get(row).GetValue<Direction>().Value,
					DesignReactionIfNeeded = _designReactionIfNeededAccessor.Get(row),
					DesignReactionIfNeededDirection = _designReactionIfNeededDirectionAccessor.Get(row).GetValue<Direction>().Value
				});
			}

			return connectionDetails.ToArray();
		}

		/// <summary>
		/// Typed column accessors are built once and shared by every row and every call. String
		/// accessors return the cell text, while EnumMappingProvider accessors return the provider,
		/// whose selection is read or set in place.
		/// </summary>
		private static readonly GridRowPropertyAccessor<string> _labelAccessor = GridRow<TrussToBearingConnectionDetailModel>.GetAccessor(c => c.Label);
		private static readonly GridRowPropertyAccessor<string> _trussANumbersAccessor = GridRow<TrussToBearingConnectionDetailModel>.GetAccessor(c => c.TrussANumbers);
		private static readonly GridRowPropertyAccessor<EnumMappingProvider> _bearingMaterialAccessor = GridRow<TrussToBearingConnectionDetailModel>.GetAccessor(c => c.BearingMaterial);
		private static readonly GridRowPropertyAccessor<string> _designReactionAccessor = GridRow<TrussToBearingConnectionDetailModel>.GetAccessor(c => c.DesignReaction);
		private static readonly GridRowPropertyAccessor<EnumMappingProvider> _designReactionDirectionAccessor = GridRow<TrussToBearingConnectionDetailModel>.GetAccessor(c => c.DesignReactionDirection);
		private static readonly GridRowPropertyAccessor<string> _designReactionIfNeededAccessor = GridRow<TrussToBearingConnectionDetailModel>.GetAccessor(c => c.DesignReactionIfNeeded);
		private static readonly GridRowPropertyAccessor<EnumMappingProvider> _designReactionIfNeededDirectionAccessor = GridRow<TrussToBearingConnectionDetailModel>.GetAccessor(c => c.DesignReactionIfNeededDirection);

		/// <summary>
		/// Row model for the details grid; the Display attributes supply each column's resource
		/// name and its position, from 1 to 7.
		/// </summary>
		public sealed class TrussToBearingConnectionDetailModel
		{
			[Display(ResourceType = typeof(Resources), Name = nameof(Resources.TrussToBearingConnectionDetail_Label), Description = nameof(Resources.TrussToBearingConnectionDetail_Label), Order = 1)]
			public string Label
			{
				get
				{
					return _label;
				}

				// Trims the input and turns null into empty, so " A1 " is stored as "A1" and the
				// field never holds null after a set. The other text setters follow the same rule.
				set
				{
					_label = value?.Trim() ?? string.Empty;
				}
			}

			/// <summary>
			/// Has no setter: the provider instance is fixed, and a selection changes only through
			/// SetValue on it.
			/// </summary>
			[Display(ResourceType = typeof(Resources), Name = nameof(Resources.TrussToBearingConnectionDetail_BearingMaterial), Description = nameof(Resources.TrussToBearingConnectionDetail_BearingMaterial), Order = 2)]
			public EnumMappingProvider BearingMaterial
			{
				get
				{
					return _bearingMaterial;
				}
			}

			[Display(ResourceType = typeof(Resources), Name = nameof(Resources.TrussToBearingConnectionDetail_TrussANumbers), Description = nameof(Resources.TrussToBearingConnectionDetail_TrussANumbers), Order = 3)]
			public string TrussANumbers
			{
				get
				{
					return _trussANumbers;
				}

				set
				{
					_trussANumbers = value?.Trim() ?? string.Empty;
				}
			}

			[Display(ResourceType = typeof(Resources), Name = nameof(Resources.TrussToBearingConnectionDetail_DesignReaction), Description = nameof(Resources.TrussToBearingConnectionDetail_DesignReaction), Order = 4)]
			public string DesignReaction
			{
				get
				{
					return _designReaction;
				}

				set
				{
					_designReaction = value?.Trim() ?? string.Empty;
				}
			}

			[Display(ResourceType = typeof(Resources), Name = nameof(Resources.TrussToBearingConnectionDetail_Direction), Description = nameof(Resources.TrussToBearingConnectionDetail_Direction), Order = 5)]
			public EnumMappingProvider DesignReactionDirection
			{
				get
				{
					return _designReactionDirection;
				}
			}

			[Display(ResourceType = typeof(Resources), Name = nameof(Resources.TrussToBearingConnectionDetail_DesignReactionIfNeeded), Description = nameof(Resources.TrussToBearingConnectionDetail_DesignReactionIfNeeded), Order = 6)]
			public string DesignReactionIfNeeded
			{
				get
				{
					return _designReactionIfNeeded;
				}

				set
				{
					_designReactionIfNeeded = value?.Trim() ?? string.Empty;
				}
			}

			[Display(ResourceType = typeof(Resources), Name = nameof(Resources.TrussToBearingConnectionDetail_Direction), Description = nameof(Resources.TrussToBearingConnectionDetail_Direction), Order = 7)]
			public EnumMappingProvider DesignReactionIfNeededDirection
			{
				get
				{
					return _designReactionIfNeededDirection;
				}
			}

			/// <summary>
			/// Bearing material offers every BearingMaterial value and defaults to Wood. The main
			/// reaction direction leaves out Direction.None and defaults to Up, so a reaction
			/// always has a direction. The optional direction includes None and defaults to it,
			/// which matches an empty optional reaction.
			/// </summary>
			public TrussToBearingConnectionDetailModel()
			{
				_bearingMaterial.SetOptions(Schema.Properties.Resources.ResourceManager, Enum.GetValues(typeof(Schema.BearingMaterial)).Cast<Schema.BearingMaterial>());
				_bearingMaterial.SetValue(Schema.BearingMaterial.Wood);

				_designReactionDirection.SetOptions(Schema.Properties.Resources.ResourceManager, Enum.GetValues(typeof(Direction)).Cast<Direction>().Where(v => v != Direction.None));
				_designReactionDirection.SetValue(Direction.Up);

				_designReactionIfNeededDirection.SetOptions(Schema.Properties.Resources.ResourceManager, Enum.GetValues(typeof(Direction)).Cast<Direction>());
				_designReactionIfNeededDirection.SetValue(Direction.None);
			}

			private string _label = string.Empty;
			private string _trussANumbers = string.Empty;
			private string _designReaction = string.Empty;
			private string _designReactionIfNeeded = string.Empty;
			private readonly EnumMappingProvider _bearingMaterial = new EnumMappingProvider();
			private readonly EnumMappingProvider _designReactionDirection = new EnumMappingProvider();
			private readonly EnumMappingProvider _designReactionIfNeededDirection = new EnumMappingProvider();
		}

		#region PropertyManager implementation

		public override List<IProperty> CreateProperties(Scheme scheme, SchemeFactors schemeFactors)
		{
			var properties = new List<IProperty>();

			// Starts at 1 with options 1 to 5, and the grid below starts with exactly one row, so
			// count and rows agree before the first update. The grid is listed as a dependency of
			// this property.
			properties.Add(new ComboTextProperty<int>((int) PropertyIds.NumberOfDetails)
			{
				Orientation = Orientation.Vertical,
				DependencyIds = new System.Collections.ObjectModel.ObservableCollection<int>{(int) PropertyIds.DetailsGrid},
				Name = Resources.TrussToBearing_NumberOfDetails,
				Value = 1,
				Options = new System.Collections.ObjectModel.ObservableCollection<int>{1, 2, 3, 4, 5}
			});

			// Row reordering is turned off.
			properties.Add(new GridProperty((int) PropertyIds.DetailsGrid)
			{
				AllowRowOrdering = false,
				Name = Resources.TrussToBearing_DetailsGrid,
				Rows = GridRowCollection.Create(
					new []
					{
						new TrussToBearingConnectionDetailModel()						
					})
			});

			return properties;
		}

		/// <summary>
		/// Resizes the grid first and then validates, so rows that were just added are checked in
		/// the same pass.
		/// </summary>
		public override void UpdateProperties(JobInfo jobInfo, Scheme scheme, SchemeFactors schemeFactors, bool refresh)
		{
			int numberOfDetails = GetNumberOfDetails(jobInfo.Properties);
			var gridProperty = (GridProperty) jobInfo.Properties.Find((int) PropertyIds.DetailsGrid);
			// For example, a count of 3 with 1 row pushes 2 rows. One default model row is built
			// once and copied into each new row, so added rows start with the constructor
			// defaults.
			if (gridProperty.Rows.Count < numberOfDetails)
			{
				GridRow row = GridRow.Create(new TrussToBearingConnectionDetailModel());
				foreach (GridRow newRow in gridProperty.Rows.Push(numberOfDetails - gridProperty.Rows.Count))
				{
					newRow.CopyFrom(row);
				}
			}
			else if (gridProperty.Rows.Count > numberOfDetails)
			{
				// For example, 4 rows with a count of 2 pops the 2 surplus rows.
				gridProperty.Rows.Pop(gridProperty.Rows.Count - numberOfDetails);
			}

			foreach (GridRow row in (jobInfo.Properties.Find((int) PropertyIds.DetailsGrid) as GridProperty).Rows)
			{
				// Label, truss numbers and design reaction are required. Whitespace-only text
				// counts as missing, because the check uses IsNullOrWhiteSpace.
				GridCell<string> cell = _labelAccessor.GetCell(row);
				if (string.IsNullOrWhiteSpace(cell.TypedValue))
				{
					cell.ValidationError = Resources.ValidationError_Required;
				}

				cell = _trussANumbersAccessor.GetCell(row);
				if (string.IsNullOrWhiteSpace(cell.TypedValue))
				{
					cell.ValidationError = Resources.ValidationError_Required;
				}

				cell = _designReactionAccessor.GetCell(row);
				if (string.IsNullOrWhiteSpace(cell.TypedValue))
				{
					cell.ValidationError = Resources.ValidationError_Required;
				}

				// Rule for the optional reaction: if its text is blank, its direction is forced to
				// None. If the text is filled while the direction is still None, the direction
				// cell gets the required error. For example, "500" with None is flagged.
				GridCell<EnumMappingProvider> enumCell = _designReactionIfNeededDirectionAccessor.GetCell(row);
				if (string.IsNullOrWhiteSpace(_designReactionIfNeededAccessor.Get(row)))
				{
					enumCell.TypedValue.SetValue(Direction.None);
				}
				else if (enumCell.TypedValue.GetValue<Direction>() == Direction.None)
				{
					enumCell.ValidationError = Resources.ValidationError_Required;
				}
			}
		}

		#endregion
	}
}

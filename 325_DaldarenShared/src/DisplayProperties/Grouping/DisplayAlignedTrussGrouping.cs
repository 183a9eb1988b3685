/*
 * Wraps an aligned truss grouping for display, naming new groups and deciding whether a selection
 * of grouped trusses may move. Naming is passed to the wrapped AlignedTrussGrouping, and the move
 * check walks this grouping's DisplayAlignedTrussGroup items, matching trusses by entity
 * reference.
 */
using System;
using System.Collections.Generic;
using Daldaren.Interfaces;

namespace Daldaren.Shared.DisplayProperties.Grouping
{
	[Serializable]
	public class DisplayAlignedTrussGrouping : DisplayTrussGrouping
	{
		[System.ComponentModel.Browsable(false)]
		public AlignedTrussGrouping ContainedAlignedTrussGrouping
		{
			// Yields null when the wrapped props are not an AlignedTrussGrouping.
			get { return ContainedProps as AlignedTrussGrouping; }
		}

		public DisplayAlignedTrussGrouping() : this(new AlignedTrussGrouping())
		{
		}

		public DisplayAlignedTrussGrouping(AlignedTrussGrouping sourceGrouping) : base(sourceGrouping, null)
		{
		}

		/// <summary>
		/// The loop runs Count + 1 times and keeps only the last name, so the new group gets
		/// sequence Count + 1. With 3 groups it is named with sequence 4, and with none it gets 1.
		/// </summary>
		internal string CreateNewGroupName(int groupingSequence, DisplayAlignedTrussGroup dispGroup)
		{
			string newName = string.Empty;
			int i = 0;
			while (i <= Count)
			{
				++i;
				newName = CreateGroupName(groupingSequence, i, dispGroup);
			}
			return newName;
		}

		internal string CreateGroupName(int groupingSequence, int groupSequence, DisplayAlignedTrussGroup dispGroup)
		{
			return ContainedAlignedTrussGrouping.CreateGroupName(groupingSequence, groupSequence, dispGroup.ContainedAlignedTrussGroup);
		}

		/// <summary>
		/// Returns false for a null or empty list. In each group holding the first selected truss,
		/// every truss that shares a selected label must itself be selected and must not be the
		/// group's master truss.
		/// </summary>
		public override bool IsPropsAllowedToMove(System.Collections.Generic.IList<DisplayGroupedEntityProperties> props)
		{
			HashSet<string> labels;
			DisplayGroupedTrussProperties firstProps;

			if (props == null || props.Count == 0)
			{
				return false;
			}
			labels = new HashSet<string>();
			foreach (DisplayGroupedEntityProperties dgProp in props)
			{
				labels.Add(dgProp.ContainedEntityProps.Name);
			}
			firstProps = props[0] as DisplayGroupedTrussProperties;
			foreach (DisplayAlignedTrussGroup alTrussGroup in this)
			{
				if (alTrussGroup.Contains(firstProps.ContainedProps.EntityReference))
				{
					foreach (string name in labels)
					{
						foreach (DisplayGroupedTrussProperties groupedProps
								 in alTrussGroup.GetAllTrussesWithLabel(name))
						{
							if (!GroupedPropsArrayContainsTruss(props, groupedProps.ContainedProps.EntityReference))
							{
								return false;
							}
							else //make sure master place won't be moved regardless of selection
							if (groupedProps.ContainedProps.EntityReference == alTrussGroup.MasterTruss)
							{
								return false;
							}
						}
					}
				}
			}
			return true;
		}

		private bool GroupedPropsArrayContainsTruss(IList<DisplayGroupedEntityProperties> propsArray, IEntityID truss)
		{
			foreach (DisplayGroupedEntityProperties property in propsArray)
			{
				// == on the interface type compares references, so a match means the same
				// instance.
				if (((DisplayGroupedTrussProperties)property).ContainedProps.EntityReference == truss)
				{
					return true;
				}
			}
			return false;
		}
	}
}

/*
 * Creates display property objects for overhang, northlight overhang and heel end details. Each
 * method uses a new default properties object when it is given null. It then casts the argument to
 * that detail's properties type and passes it, with the sort hints and category IDs, to the
 * display constructor.
 */
using Daldaren.ServiceInterfaces.Truss;
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Factory for creating properties for roof truss details for the display projector
	/// </summary>
	public class RoofTrussDetailPropertiesFactory : IRoofTrussDetailPropertiesFactory
	{
		#region IRoofTrussDetailPropertiesFactory

		///<summary> Creates a DisplayOverhangEndDetailProperties object </summary>
		public DisplayPropertiesBase CreateOverhangDetailDisplayProperties(PropertiesBase baseProperties, int categorySortHint, Strings.ID variablesCategoryName, int variablesSortHint)
		{
			if (baseProperties == null)
			{
				baseProperties = new OverhangEndDetailProperties();
			}
			// Throws InvalidCastException if baseProperties is not OverhangEndDetailProperties.
			return new DisplayOverhangEndDetailProperties((OverhangEndDetailProperties)baseProperties, categorySortHint, variablesCategoryName, variablesSortHint);
		}

		///<summary> Creates a DisplayNorthlightOverhangEndDetailProperties object </summary>
		public DisplayPropertiesBase CreateNorthlightOverhangDetailDisplayProperties(PropertiesBase baseProperties, int categorySortHint, Strings.ID variablesCategoryName, int variablesSortHint)
		{
			if (baseProperties == null)
			{
				baseProperties = new NorthlightOverhangEndDetailProperties();
			}
			// The cast fails the same way unless the argument is
			// NorthlightOverhangEndDetailProperties.
			return new DisplayNorthlightOverhangEndDetailProperties((NorthlightOverhangEndDetailProperties)baseProperties, categorySortHint, variablesCategoryName, variablesSortHint);
		}

		///<summary> Creates a DisplayHeelDetailProperties object </summary>
		public DisplayPropertiesBase CreateHeelDetailDisplayProperties(PropertiesBase baseProperties, int categorySortHint, Strings.ID variablesCategoryName, int variablesSortHint, Strings.ID materialsCategoryName, int materialsCategorySortHint)
		{
			if (baseProperties == null)
			{
				baseProperties = new HeelDetailProperties();
			}
			// Heel details also take a materials category and its sort hint.
			return new DisplayHeelDetailProperties((HeelDetailProperties)baseProperties, categorySortHint, variablesCategoryName, variablesSortHint, materialsCategoryName, materialsCategorySortHint);
		}

		#endregion
	}
}

/*
 * Defines a closed set of thickness/depth choices, each pairing localized resource text with a
 * ThickDepthOptionsEnum value. The static constructor creates four shared instances: Differs, Any,
 * Fix and Max. It exposes them singly and in two read-only lists, one leaving Differs out.
 */
namespace LormeNix.Materials.TrussMaterial
{
	using static LormeNix.Materials.Common.Truss.Fixity;
	using LormeNix.MaterialManagement.Resources;

	public class DTOption
	{
		private readonly string _name;
		private readonly ThickDepthOptionsEnum _type;
		private static readonly DTOption[] _listSansDiffers;
		private static readonly DTOption[] _listWithDiffers;
		private static readonly DTOption _differs;
		private static readonly DTOption _any;
		private static readonly DTOption _fix;
		private static readonly DTOption _max;

		public string Name => this._name;

		public ThickDepthOptionsEnum Type => this._type;

		/// <summary>
		/// Builds only the Differs entry, whose type is None instead of a real choice.
		/// </summary>
		private DTOption()
		{
			this._name = Resource.MMS_Text_Differs;
			this._type = ThickDepthOptionsEnum.None;
		}

		private DTOption(string name, ThickDepthOptionsEnum type)
		{
			this._name = name;
			this._type = type;
		}

		public static System.Collections.Generic.IEnumerable<DTOption> ListSansDiffers => DTOption._listSansDiffers;

		public static System.Collections.Generic.IEnumerable<DTOption> ListWithDiffers => DTOption._listWithDiffers;

		/// <summary>
		/// Runs once before first use. Both lists hold the same objects as the single properties,
		/// so an item from either list is reference-equal to Any, Fix or Max.
		/// </summary>
		static DTOption()
		{
			DTOption._differs = new DTOption();
			DTOption._any = new DTOption(Resource.DTOption_Any, ThickDepthOptionsEnum.Any);
			DTOption._fix = new DTOption(Resource.DTOption_Fix, ThickDepthOptionsEnum.Fix);
			DTOption._max = new DTOption(Resource.DTOption_Max, ThickDepthOptionsEnum.Max);
			DTOption._listSansDiffers = new global::LormeNix.Materials.TrussMaterial.DTOption[3]
			{
				DTOption._any,
				DTOption._fix,
				DTOption._max
			};
			// Differs is placed first, ahead of the three real choices.
			DTOption._listWithDiffers = new global::LormeNix.Materials.TrussMaterial.DTOption[4]
			{
				DTOption._differs,
				DTOption._any,
				DTOption._fix,
				DTOption._max
			};
		}

		public static DTOption Differs => DTOption._differs;

		public static DTOption Any => DTOption._any;

		public static DTOption Fix => DTOption._fix;

		public static DTOption Max => DTOption._max;
	}
}

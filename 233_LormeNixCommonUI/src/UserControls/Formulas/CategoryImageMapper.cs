/*
 * Looks up an image name for a category key in a static map. Any key not present in the map falls
 * back to the entry stored under DefaultKey.
 */
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Common.UI.UserControls.Formulas
{
	public static class CategoryImageMapper
	{

		#region Fields

		private const string DefaultKey = "DefaultImage";
		private static readonly IDictionary<string, string> _mapper = new Dictionary<string, string>() ;

		#endregion
		
		#region Public Methods

		public static string GetImageName(string key)
		{
			if (!_mapper.Keys.Contains(key))
			{
				return _mapper[DefaultKey];
			}

			return _mapper[key];
		}

		#endregion
	}
}

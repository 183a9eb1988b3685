using System.Collections.Generic;
using System.Linq;
using SimpsonStrongTie.HangerSelector.Canada;

public partial class SimpsonWrapper
{
	/// <summary>
	/// The three nailing fields of a hanger record, each ended by ';', in the order face, top
	/// flange, joist; a place with no nails gives an empty field.
	/// </summary>
	static string GetNailingStr(List<Nailing> nailList)
	{
		return string.Concat(new[] { NailLocation.Face, NailLocation.TopFlange, NailLocation.Joist }
			.Select(place => (nailList.FirstOrDefault(n => n.Location == place)?.Nails ?? "") + ";"));
	}
}

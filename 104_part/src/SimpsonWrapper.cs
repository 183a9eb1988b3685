/*
 * Parses a semicolon-separated parameter string into one header and one joist, runs the hanger
 * selection, and keeps the results in a list held by the lazily created Instance. Callers use
 * GetHangers to get the result count, then GetHanger to fetch each result by index as another
 * semicolon-separated string. GetHangers must run before GetHanger, and Reset empties the list
 * between lookups.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using SimpsonStrongTie.HangerSelector.Canada;

public partial class SimpsonWrapper
{
	
	public int GetHangers(string lookupParms, string dataFolderPath)
		
	{
		int count;

		// Positions 2, 13 and 14 are never read. Number parsing happens outside the try, so a
		// malformed or short string throws to the caller instead of returning 0.
		string[] inputs = lookupParms.Split(new char[] { ';' });

		InputData d = new InputData(100, Convert.ToInt32(inputs[(int)InputOrderEnum.AppPrefsPremiumProduct]));

		d.Header = new Header((HeaderType)Convert.ToInt32(inputs[(int)InputOrderEnum.HeadType]), Double.Parse(inputs[(int)InputOrderEnum.HeadWidth], CultureInfo.InvariantCulture), Double.Parse(inputs[(int)InputOrderEnum.HeadHeight], CultureInfo.InvariantCulture), Convert.ToInt32(inputs[(int)InputOrderEnum.HeadSkewEnabled]));
		
		Joist j = new Joist((JoistType)Convert.ToInt32(inputs[(int)InputOrderEnum.JoistType]),
							Double.Parse(inputs[(int)InputOrderEnum.JoistHeight], CultureInfo.InvariantCulture),
							Double.Parse(inputs[(int)InputOrderEnum.JoistWidth], CultureInfo.InvariantCulture),
							Convert.ToInt32(inputs[(int)InputOrderEnum.Std205PSFEnabled]),
							int.Parse(inputs[(int)InputOrderEnum.JoistStressGrade], CultureInfo.InvariantCulture),
							int.Parse(inputs[(int)InputOrderEnum.JoistFb], CultureInfo.InvariantCulture)
							);
		
		j.Slope = new Slope((SlopeType)Convert.ToInt32(inputs[(int)InputOrderEnum.SlopeType]), Double.Parse(inputs[(int)InputOrderEnum.SlopeSlope], CultureInfo.InvariantCulture));
		
		j.Skew = new Skew((SkewType)Convert.ToInt32(inputs[(int)InputOrderEnum.SkewType]), Double.Parse(inputs[(int)InputOrderEnum.SkewAngle], CultureInfo.InvariantCulture));
		
		d.JoistList.Add(j);
		

		try
		{
			// If Select throws, the method returns 0 and outlist keeps the results of the previous
			// successful call.
			outlist = d.Select();

		}
		catch (Exception)
		{
			return 0;

		}
		count = outlist.Count;
		return count;

	}

	public string GetHanger(int index)
	{
		int costindex = outlist[index].CostIndex;
		double hsize = outlist[index].HSize;
		double wsize = outlist[index].WSize;
		int ultcap = outlist[index].UpliftCapacity;
		int loadcap = outlist[index].LoadCapacity;
		double bsize = outlist[index].BSize;
		// Fields go in this order: model name, B size, load capacity, uplift capacity, nailing
		// text, W size, H size, note type and cost index. No ';' is added after the nailing text.
		string retstr = outlist[index].ModelName + ";" +
						bsize.ToString(CultureInfo.InvariantCulture) + ";" +
						loadcap.ToString(CultureInfo.InvariantCulture) + ";" +
						ultcap.ToString(CultureInfo.InvariantCulture) + ";" +
						GetNailingStr(outlist[index].NailList) +
						wsize.ToString(CultureInfo.InvariantCulture) + ";" +
						hsize.ToString(CultureInfo.InvariantCulture) + ";" +
						outlist[index].NoteType.ToString() + ";" +
						costindex.ToString(CultureInfo.InvariantCulture);
						
		return retstr;
	}

	List<OutputData> outlist;

	private static SimpsonWrapper instance;

	public static SimpsonWrapper Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new SimpsonWrapper();
			}
			return instance;
		}
	}

	public void Reset()
	{
		outlist.Clear();
	}

	SimpsonWrapper()
	{
		outlist = new List<OutputData>();

	}

}


/// <summary>
/// Each value is an index into the split array. For example, a HeadWidth of 5 means the sixth
/// field, inputs[5], is parsed as the header width.
/// </summary>
enum InputOrderEnum
{
	JoistType = 0,
	HeadType = 1,
	JoistHeight = 3,
	JoistWidth = 4,
	HeadWidth = 5,
	HeadHeight = 6,
	JoistStressGrade = 7,
	JoistFb = 8,
	SlopeSlope = 9,
	SlopeType = 10,
	SkewAngle = 11,
	SkewType = 12,
	AppPrefsPremiumProduct = 15,
	Std205PSFEnabled = 16,
	HeadSkewEnabled = 17
};

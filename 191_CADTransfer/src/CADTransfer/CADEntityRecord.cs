/*
 * A flat record for one CAD entity: its kind, up to two segments, sizes, an angle, two distances,
 * flags, colour, line scale and weight, two text values, layer and line type. The copy constructor
 * copies every field except seg and seg2, which stay null in the new record.
 */
namespace CADTransfer
{
	public class CADEntityRecord
	{
		public int id;
		public CADEntityType type;
		public CManLineSegXfer seg;
		public CManLineSegXfer seg2;
		public double fH;
		public double fW;
		public double fAngle;
		public double fDis1;
		public double fDis2;
		public int flag;
		public int flag1;
		public int color;
		public double lineScale;
		public double lineWeight;
		public string sValue;
		public string sValue1;
		public string sLayer;
		public string sLineType;

		public CADEntityRecord(CADEntityRecord rec)
		{
			id = rec.id;
			type = rec.type;
			fH = rec.fH;
			fW = rec.fW;
			fAngle = rec.fAngle;
			fDis1 = rec.fDis1;
			fDis2 = rec.fDis2;
			flag = rec.flag;
			flag1 = rec.flag1;
			color = rec.color;
			lineScale = rec.lineScale;
			lineWeight = rec.lineWeight;
			sValue = rec.sValue;
			sValue1 = rec.sValue1;
			sLayer = rec.sLayer;
			sLineType = rec.sLineType;			
		}
	}
}

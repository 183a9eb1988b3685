/*
 * Wraps a DevExpress XtraTabHitInfo. It maps the hit page back to its LormeNix page wrapper and
 * converts the hit-test value between DevExpress and LormeNix enums in both directions.
 */
using DevExpress.XtraTab.ViewInfo;
using LormeNix.DevEx.Structure.Enums;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExXtraTabHitInfo
	{
		private XtraTabHitInfo _wrappedXtraTabHitInfo;
		internal XtraTabHitInfo WrappedXtraTabHitInfo
		{
			get { return _wrappedXtraTabHitInfo; }
		}

		public LormeNixDevExXtraTabHitInfo(XtraTabHitInfo info)
		{
			_wrappedXtraTabHitInfo = info;
		}

		public LormeNixDevExXtraTabPage Page
		{
			get{ return _wrappedXtraTabHitInfo.Page.ToLormeNix(); }
		}

		public LormeNixDevExXtraTabHitTest HitTest
		{
			get { return _wrappedXtraTabHitInfo.HitTest.ConvertFromDevExpress();}
			// Writes the converted value into the wrapped DevExpress hit info.
			set { _wrappedXtraTabHitInfo.HitTest = value.ConvertFromLormeNix(); } 
		}
	}
}

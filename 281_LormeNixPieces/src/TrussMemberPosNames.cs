/*
 * Holds fixed position-name strings for truss members as public static fields.
 */
using System;

namespace LormeNix.Pieces
{
	[Serializable]
	public class TrussMemberPosNames
	{
		public TrussMemberPosNames()
		{
		}

		public static String None="NONE";
		public static String Butt="BUTT";
		/// <summary>
		/// Top, Bottom and Cross all hold the same text, so comparing against these values cannot
		/// tell them apart.
		/// </summary>
		public static String Top="CROSS";
		public static String Bottom="CROSS";
		public static String Cross="CROSS";
		public static String Side="SIDE";
		public static String Dummy="DUMMY";
		public static String Last="LAST";
	}
}

/*
 * Attribute for properties, enums and classes carrying one flag, LargeClickArea, fixed at
 * construction.
 */
using System;

namespace LormeNix.DisplayProperties
{
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Enum | AttributeTargets.Class)]
	public class UIAutoTypeEditor : Attribute
	{
		public UIAutoTypeEditor()
		{}
		public UIAutoTypeEditor(bool largeClickArea)
		{
			this.largeClickArea = largeClickArea;
		}
		public bool LargeClickArea
		{
			get { return largeClickArea; } 
		}
		/// <summary>
		/// True unless the bool constructor sets it.
		/// </summary>
		private bool largeClickArea = true;
	} 
}

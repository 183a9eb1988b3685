/*
 * Holds one fastener line of a connector solution: how many, what kind, and where it goes, set
 * once by the constructor.
 */
using LormeNix.ConnectorSelectionEngine.Interfaces;
using System;

namespace LormeNix.ConnectorSelectionEngine.Design
{
	internal sealed class FastenerSolution : IFastenerSolution
	{
		public FastenerSolution(Int32 quantity, String type, String location)
		{
			_quantity = quantity;
			_type = type;
			_locationDescription = location;
		}

		public String LocationDescription
		{
			get
			{
				return _locationDescription;
			}
		}
		public Int32 Quantity
		{
			get
			{
				return _quantity;
			}
		}
		public String Type
		{
			get
			{
				return _type;
			}
		}

		private String _locationDescription;
		private Int32 _quantity;
		private String _type;

		/// <summary>
		/// For example, quantity 6, type "nail" and location "Supported" format as "6- nail
		/// (Supported)".
		/// </summary>
		public override string ToString()
		{
			return String.Format("{0}- {1} ({2})", Quantity, Type, LocationDescription);
		}
	}
}

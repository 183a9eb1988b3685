/*
 * Holds the names of the design, manufacturing and shipping facilities. Unlike the other entities,
 * it has no base class and every property is settable.
 */
namespace LormeNix.Management.Reporting.Entities
{
	public class FacilityReferenceTypeData
	{
		private string _designFacilityName;

		private string _manufacturingFacilityName;

		private string _shippingFacilityName;

		public FacilityReferenceTypeData(string designFacilityName, string manufacturingFacilityName, string shippingFacilityName)
		{
			this._designFacilityName = designFacilityName;
			this._manufacturingFacilityName = manufacturingFacilityName;
			this._shippingFacilityName = shippingFacilityName;
		}

		/// <summary>
		/// Leaves all three names null so that they can be set one at a time through the
		/// properties.
		/// </summary>
		public FacilityReferenceTypeData()
		{
		}

		public string DesignFacilityName
		{
			get
			{
				return _designFacilityName;
			}
			set
			{
				_designFacilityName = value;
			}
		}

		public string ManufacturingFacilityName
		{
			get
			{
				return _manufacturingFacilityName;
			}
			set
			{
				_manufacturingFacilityName = value;
			}
		}

		public string ShippingFacilityName
		{
			get
			{
				return _shippingFacilityName;
			}
			set
			{
				_shippingFacilityName = value;
			}
		}


	}
}

using LormeNix.Materials.ModelAccess;

namespace Daldaren.Materials
{
	/// <summary>
	/// Describes the type of EWP.
	/// </summary>
	public interface IInventoryEWP : IInventoryMaterial
	{
        // get and set dimensions
        float ActualWidth { get; set; }
        /// <summary>
        /// Unlike IInventoryMaterial, these dimensions can be set here too.
        /// </summary>
        float ActualDepth { get; set;  }
      
        //
        // Allows for the getting/setting of the Region withini 
        // the Canada laoding table.
        //
        EWPRegion Region { get; set; }

		//
		// Allows for customized AlternateMaterial lookup based upon
		// the type of structural analysis that we are doing.
		// Right now the legacy code seems to translate a bunch of key numbers
		// into a specific composition of product ids.  When product Ids are 
		// different between the US and Canada we lookup the Product ID string
		// and for anything else, we assume a converseion has to happen.
		//
		string GetAlternateID( MaterialApplicationCategory cat );
        //
        // Retrieve the entire iteration of all the alternate IDs at once.
        //
        AlternateIDMap AlternateIDMap { get; set;  }

		/// <summary>
		/// Weight of the product; it can be set.
		/// </summary>
		float ProductWeight{ get; set; }

        // 
        // The following 10 properties are definited within the ewps product.xml
        //
        float MaxLoading
        {
            // MaxLoading through EndReactionLongBearing can be set here, while IEWP exposes all of
            // them read-only except MaxLoading.
            get;
            set;
        }

        float AccessoryLoading
        {
            get; set;
        }
        
        float IntermReacLongBearNoWebStiffLSD
        {
            get; set;
        }

        float IntermReacLongBearNoWebStiffASD
        {
            get;
            set;
        }
        
        float EndReacLongBearNoWebStiffLSD
        {
            get;
            set;
        }

        float EndReacLongBearNoWebStiffASD
        {
            get;
            set;
        }
        
        float EndReacShortBearNoWebStiffLSD
        {
            get;
            set;
        }

        float EndReacShortBearNoWebStiffASD
        {
            get;
            set;
        }

        float EndReactionShortBearing
        {
            get;
            set;
        }

        float EndReactionLongBearing
        {
            get;
            set;
        }

		/// <summary>
		/// Allows for overriding of the Max length of looked up material.
		/// every EWP material is so far limted becuase they are fabricated 
		/// in segments of 30.5 feet.  If we set this value to something, then
		/// we want to return this value as the max length of the material.
		/// </summary>
		float MaxLength{	get; set;	}
	}
}

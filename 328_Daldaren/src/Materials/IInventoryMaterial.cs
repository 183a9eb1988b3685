using System;

using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.Common;


namespace Daldaren.Materials
{
	/// <summary>
	/// Should be immutable.
	/// </summary>
	public interface IInventoryMaterial
	{
        /// <summary>
        /// Fixed id of the material; Name can be changed.
        /// </summary>
        Guid ID
        {
            get;
        }
        string Name
        {
            get;
            set;
        }
        /// <summary>
        /// This is the LormeNix.Materials.Common key.
        /// </summary>
        LormeNix.Materials.Common.MaterialKey MaterialKey { get; }

        LormeNix.Materials.ModelAccess.MaterialHandle SuiteMaterial { get;  }
        bool CanBeRotated { get; set; }

        // dimensions.
        float ActualWidth { get; set; }
        float ActualDepth { get; set; } 

        /// <summary>
        /// Gets or sets the manufacturer of this material.
        /// </summary>
        IMaterialManufacturer Manufacturer { get; set;  }

        /// <summary>
        /// Gets or sets the material source of this inventory material.
        /// </summary>
        IMaterialSource MaterialSource { get; set; }
		//
		//======================
		// Other Info
		//======================
		string AlternateID{	get; set;	}

        /// <summary>
        /// The category is given both as a value and as an object.
        /// </summary>
        MaterialCategory MaterialCategory { get;  }
        IMaterialCategory MaterialCategoryObj { get; }
        MaterialType MaterialType { get; }
            
		//If an attempt to retrieve is made of a product that does not exist,
		//default to null.  Good to go.
		string GetProductID(Guid manufacturerID);

        /// <summary>
        /// Stores the product id for the manufacturer, which GetProductID reads back.
        /// </summary>
        void SetProductID(Guid manufacturerID, string productID);

        /// <summary>
        /// Tells whether this material is temporary.
        /// </summary>
        bool IsTemporary { get;  }

    }
}

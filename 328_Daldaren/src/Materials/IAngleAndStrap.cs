using LormeNix.Materials.Common;


namespace Daldaren.Materials
{
	/// <summary>
	/// Metal Connector outfitted with numerous properties specifying the style of
	/// hanger to be selected.
	/// </summary>
	public interface IAngleAndStrap
	{
        /// <summary>
        /// Thickness of the angle in inches.
        /// </summary>
        float Gauge { get;  }

        /// <summary>
        /// Height of the angle in inches.
        /// </summary>
        float Height { get; }

        /// <summary>
        /// Height of the Flange in inches.
        /// </summary>
        float Width2 { get; }

        /// <summary>
        /// Length of the Strap.
        /// </summary>
        float Length { get; }

        /// <summary>
        /// Length of side one of the Strap.
        /// </summary>
        float Length1 { get; }

        /// <summary>
        /// Length of side two of the Strap.
        /// </summary>
        float Length2 { get; }

        /// <summary>
        /// Length of overstrap within the connector material.
        /// </summary>
        float OverStrapLength { get;  }

        /// <summary>
        /// Depth two of the metal connector.
        /// </summary>
        float Depth2 { get; }
        /// <summary>
        /// Further depths that go with Depth2.
        /// </summary>
        float Depth3 { get; }
        float Depth4 { get; }

        /// <summary>
        /// Loaded from the manager.  What group is this connector in.
        /// </summary>
        AngleAndStrapGroup ConnectorGroup { get; }

        /// <summary>
        /// Loaded from the manager.  What is the name of the group.
        /// (Faster than loading the connector group class
        /// for each usage when we just need the string.
        /// </summary>
        string ConnectorGroupName { get; }

        /// <summary>
        /// The entire family of items that this metal connector belongs to.
        /// </summary>
        string Series{ get; }

		/// <summary>
		/// Describes how many items are contained in a bundle or qty of the connector.
		/// </summary>
		int ContainerQuantity{	get;	}
	}
}

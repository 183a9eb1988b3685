using Daldaren.MemberClassifications;
using Daldaren.BoardStockMaterials;
using Daldaren.Geometry;
using Daldaren.Shared.MemberClassifications;
using Daldaren.Entity;
using Daldaren.Engineering;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;


namespace Daldaren.Entity
{
	/// <summary>
	/// Family of methods for the horizontal solid information class, optimized for non modeled solids
	/// </summary>
	internal class NonModeledHorizontalSolidInformation : Daldaren.ServiceInterfaces.HorizontalSolidInformation
	{
		#region Members

		/// <summary>
		/// Holds a reference, not a copy, so every value reflects the solid's current properties.
		/// </summary>
		private NonModeledSolid _solid;


		#endregion Members

		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="solid">The horizontal solid.</param>
		public NonModeledHorizontalSolidInformation( NonModeledSolid solid )
		{
			_solid = solid;
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets a value indicating whether glued nailed deck is to be used.
		/// </summary>
		/// <value>If true, use the glued nailed deck.</value>
		public override bool GluedNailedDeck
		{
			get
			{
				// Non-modeled solids in general never report a glued and nailed deck.
				return false;
			}
		}

		/// <summary>
		/// Gets the selected material.
		/// </summary>
		/// <value>The  the selected form material.</value>
		public override IInventoryMaterial DeckMaterial
		{
			get
			{
				// Decking counts only when IncludeDeckingMaterial is set; otherwise the material
				// is null.
				if ( _solid.NonModeledSolidProperties.IncludeDeckingMaterial )
					return _solid.NonModeledSolidProperties.DeckingMaterial.SelectedInventoryMaterial;
				else
					return null;
			}
		}

		/// <summary>
		/// Gets the decking thickness.
		/// </summary>
		/// <value>The decking thickness.</value>
		public override float DeckingThickness
		{
			get
			{
				// With decking excluded, the thickness is 0, matching the null material above.
				if ( _solid.NonModeledSolidProperties.IncludeDeckingMaterial )
					return _solid.NonModeledSolidProperties.DeckingMaterial.SelectedInventoryMaterial.ActualDepth;
				else
					return 0;
			}
		}

		#endregion Properties
	}
}

using Daldaren.BoardStockMaterials;
using Daldaren.Engineering;
using Daldaren.Materials;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// What a horizontal solid (beam, joist, header) tells its member problem about its deck,
    /// ceiling, bracing and deflection limits (no part declares it; written from parts 004, 087 and
    /// 204). The base answers for a solid that has none of these: no deck, no ceiling, no bracing,
    /// no limits of its own; solids that have them override the members.
    /// </summary>
    public class HorizontalSolidInformation
    {
        /// <summary>
        /// The information of a solid that has no deck, ceiling or bracing of its own.
        /// </summary>
        public static readonly HorizontalSolidInformation DefaultInstance = new HorizontalSolidInformation();

        public virtual float LiveLoadDeflectionLimit { get { return 0f; } }

        public virtual float LiveLoadDeflectionCoeff { get { return 0f; } }

        public virtual float TotalLoadDeflectionLimit { get { return 0f; } }

        public virtual float TotalLoadDeflectionCoeff { get { return 0f; } }

        public virtual float CantileverLoadDeflectionCoeff { get { return 0f; } }

        public virtual float TotalCantileverLoadDeflectionCoeff { get { return 0f; } }

        public virtual PlywoodMaterialType PlywoodMaterial { get { return default(PlywoodMaterialType); } }

        public virtual bool GluedNailedDeck { get { return false; } }

        public virtual IInventoryMaterial DeckMaterial { get { return null; } }

        public virtual float DeckingThickness { get { return 0f; } }

        public virtual AppliedCeilings AppliedCeiling { get { return AppliedCeilings.NoCeiling; } }

        public virtual Strappings Strapping { get { return default(Strappings); } }

        public virtual BlockingType Blocking { get { return default(BlockingType); } }

        public virtual int RowsOfBlocking { get { return 0; } }

        public virtual int RowsOfStrapping { get { return 0; } }

        public virtual bool ApplyOfficeSafeLoad { get { return false; } set { } }
    }
}

namespace LormeNix.TrussDesignEngine.DisplayPropertiesProviders
{
    using System.Linq;

    /// <summary>
    /// Engine support for getting and setting DamageRepairDisplayProperties
    /// </summary>
    public abstract class DamageRepairDisplayProvider : DisplayPropertiesProvider
    {
        /// <summary>
        /// The identifier for <see cref="DamageRepairDisplayProvider"/>
        /// </summary>
        public override DisplayPropertiesIdentifier DisplayPropertiesProviderID
        {
            get
            {
                return DisplayPropertiesIdentifier.DamageRepairDisplayProperties;
            }
        }

        /// <summary>
        /// Gets the damage display properties for the given <paramref name="plate"/>
        /// </summary>
        /// <param name="plate">the plate</param>
        /// <param name="truss">the truss containing the plate</param>
        /// <returns>the display properties</returns>
        public virtual LormeNix.DisplayProperties.IDisplayProperties GetPlateDamageDisplayProperties(
            LormeNix.Pieces.IPlatedConnection plate,
            LormeNix.ModeledTruss.IModeledTrussFrame truss)
        {
            // check provided plate
            if (null == plate || false == plate.IsDamagedPlate)
            {
                // A null or undamaged plate yields null rather than empty properties, so callers
                // must check before binding.
                return null;
            }

            // Only the first recorded damage is used; a damaged plate whose Damages is empty
            // passes null to the overload below.
            return this.GetPlateDamageDisplayProperties(plate.Damages.FirstOrDefault(), truss);
        }

        /// <summary>
        /// Gets the <see cref="LormeNix.DisplayProperties.IDisplayProperties"/> for the given <paramref name="damagedFace"/>
        /// </summary>
        /// <param name="damagedFace">the damagedFace</param>
        /// <param name="truss">the truss containing the damage</param>
        /// <returns>the display properties</returns>
        public abstract LormeNix.DisplayProperties.IDisplayProperties GetPlateDamageDisplayProperties(
            LormeNix.FabricatedItems.Interfaces.DamageFace damagedFace,
            LormeNix.ModeledTruss.IModeledTrussFrame truss);

        /// <summary>
        /// Gets the plate damage display properties for the given <paramref name="damage"/>
        /// </summary>
        /// <param name="damage">the damage</param>
        /// <param name="truss">the truss containing the damage</param>
        /// <returns>the display properties</returns>
        public abstract LormeNix.DisplayProperties.IDisplayProperties GetPlateDamageDisplayProperties(
            LormeNix.FabricatedItems.Interfaces.IPlateDamage damage,
            LormeNix.ModeledTruss.IModeledTrussFrame truss);

        /// <summary>
        /// Gets the member damage display properties for the given <paramref name="member"/>
        /// </summary>
        /// <param name="member">the member</param>
        /// <param name="damage">the member's damage info</param>
        /// <param name="truss">the truss containing the damage</param>
        /// <returns>the display properties</returns>
        public abstract LormeNix.DisplayProperties.IDisplayProperties GetMemberDamageDisplayProperties(
            LormeNix.Pieces.IWoodMember member,
            LormeNix.FabricatedItems.Interfaces.IMemberDamage damage,
            LormeNix.ModeledTruss.IModeledTrussFrame truss);

        /// <summary>
        /// Sets the display properties for the given <paramref name="plate"/>
        /// </summary>
        /// <param name="plate">the plate</param>
        /// <param name="displayProperties">the properties to set</param>
        /// <param name="modeledTrussFrame">the truss containing the plate</param>
        /// <returns>true if set</returns>
        public virtual bool SetPlateDamageDisplayProperties(
            LormeNix.Pieces.IPlatedConnection plate,
            LormeNix.DisplayProperties.IDisplayProperties displayProperties,
            LormeNix.ModeledTruss.IModeledTrussFrame modeledTrussFrame)
        {
            // check provided plate
            if (null == plate || false == plate.IsDamagedPlate)
            {
                // A null or undamaged plate is reported as not set, and nothing reaches the
                // abstract overload.
                return false;
            }

            // Only the first damage receives the properties; any further damages on the plate are
            // left unchanged.
            return this.SetPlateDamageDisplayProperties(plate.Damages.FirstOrDefault(), displayProperties, modeledTrussFrame);
        }

        /// <summary>
        /// Sets the <paramref name="displayProperties"/> for the given <paramref name="damage"/>
        /// </summary>
        /// <param name="damage">the damage</param>
        /// <param name="displayProperties">the properties to set</param>
        /// <param name="modeledTrussFrame">the truss containing the damage</param>
        /// <returns>true if set</returns>
        public abstract bool SetPlateDamageDisplayProperties(
            LormeNix.FabricatedItems.Interfaces.IPlateDamage damage,
            LormeNix.DisplayProperties.IDisplayProperties displayProperties,
            LormeNix.ModeledTruss.IModeledTrussFrame modeledTrussFrame);

        /// <summary>
        /// Sets the <paramref name="displayProperties"/> for the given <paramref name="member"/>'s
        /// <paramref name="damage"/>
        /// </summary>
        /// <param name="member">the member</param>
        /// <param name="damage">the member's plate damage info</param>
        /// <param name="displayProperties">the properties to set</param>
        /// <param name="modeledTrussFrame">the truss containing the damage</param>
        /// <returns>true if set</returns>
        public abstract bool SetMemberDamageDisplayProperties(
            LormeNix.Pieces.IWoodMember member,
            LormeNix.FabricatedItems.Interfaces.IMemberDamage damage,
            LormeNix.DisplayProperties.IDisplayProperties displayProperties,
            LormeNix.ModeledTruss.IModeledTrussFrame modeledTrussFrame);

        /// <summary>
        /// Returns true if the <paramref name="plate"/>'s damage displayProperties don't match the <paramref name="displayProperties"/>
        /// </summary>
        /// <param name="plate">the damaged plate</param>
        /// <param name="displayProperties">the display properties</param>
        /// <returns>returns true if the displayProperties pass are different from the current</returns>
        public virtual bool DoesDamageDifferFromProperties(
            LormeNix.Pieces.IPlatedConnection plate,
            LormeNix.DisplayProperties.IDisplayProperties displayProperties)
        {
            // check provided plate
            if (null == plate || false == plate.IsDamagedPlate)
            {
                // A null or undamaged plate counts as matching, so no change is reported for it.
                return false;
            }

            // The comparison looks only at the first damage, which may be null if Damages is
            // empty.
            return this.DoesDamageDifferFromProperties(plate.Damages.FirstOrDefault(), displayProperties);
        }

        /// <summary>
        /// Returns true if the <paramref name="damage"/> displayProperties don't match the <paramref name="displayProperties"/>
        /// </summary>
        /// <param name="damage">the plate damage info</param>
        /// <param name="displayProperties">the display properties</param>
        /// <returns>returns true if the displayProperties pass are different from the current</returns>
        public abstract bool DoesDamageDifferFromProperties(
            LormeNix.FabricatedItems.Interfaces.IPlateDamage damage,
            LormeNix.DisplayProperties.IDisplayProperties displayProperties);

        /// <summary>
        /// Returns true if the <paramref name="damage"/> displayProperties don't match the <paramref name="displayProperties"/>
        /// </summary>
        /// <param name="damage">the member damage info</param>
        /// <param name="displayProperties">the display properties</param>
        /// <returns>returns true if the displayProperties pass are different from the current</returns>
        public abstract bool DoesDamageDifferFromProperties(
            LormeNix.FabricatedItems.Interfaces.IMemberDamage damage,
            LormeNix.DisplayProperties.IDisplayProperties displayProperties);
    }
}

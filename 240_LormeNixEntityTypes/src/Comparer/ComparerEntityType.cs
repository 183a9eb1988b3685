using LormeNix.EntityTypes.BusinessEntities;
using LormeNix.EntityTypes.UI.Interfaces;
using LormeNix.Foundation.Units;
using LormeNix.Geometry.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace LormeNix.EntityTypes.Comparer
{
    /// <summary>
    /// Compares the <c>ITrussTypeData</c> entity to see whether the truss is supported by trusses.
    /// </summary>
    internal class SupportedByTrussComparer : IEntityTypeSupportPropertyComparer, IEntityTypePropertyComparer
    {
        /// <summary>
        /// Gets the entity type property supported by the current comparer.
        /// </summary>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.SupportedByTruss; }
        }

        /// <summary>
        /// Gets a hint that indicates where this comparer should be placed in the list of comparers.
        /// </summary>
        public ComparePrecedenceHint ComparePrecedence
        {
            get { return ComparePrecedenceHint.Middle; }
        }

        /// <summary>
        /// Performs the tasks associated with comparing the current entity type data.
        /// </summary>
        /// <param name="data">The entity type data to be compared.</param>
        /// <param name="editorSettings">The entity type editor settings to compare the entity type data against.</param>
        /// <returns>
        /// A <c>ComparerResult</c> indicating whether the current entity type data is equal to, not equal to,
        /// or is unknown <c>editorSettings</c>.
        /// </returns>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if (!(data != null) || !(data is ITrussTypeData))
            {
                return ComparerResult.Unknown;
            }
            var obj = data as ITrussTypeData;
            if (!(obj.SupportingEntityData != null))
            {
                return ComparerResult.Unknown;
            }
            // An empty supporter list is a definite NotEqual, while a null list is Unknown.
            if (obj.SupportingEntityData.Count <= 0)
            {
                return ComparerResult.NotEqual;
            }
            var flag = false;
            var flag2 = false;
            // A supporter counts as Equal when it is part of the same usage (roof or floor) as
            // this truss; the first such supporter wins and ends the loop.
            foreach (var supportingEntityData in obj.SupportingEntityData)
            {
                if (supportingEntityData.ConnectedEntity == null)
                {
                    continue;
                }

                var entityTypeBasicData = supportingEntityData.ConnectedEntity as ITrussTypeBasicData;

                if (entityTypeBasicData == null || entityTypeBasicData.TrussClass == null)
                {
                    continue;
                }

                // Single-member blocking, closure, fascia, ribbon and post pieces are skipped, so
                // they never make a truss count as supported by a truss; a single member with none
                // of these flags still counts.
                if (entityTypeBasicData.TrussClass.IsSingleMember == true)
                {

                    if (entityTypeBasicData.TrussClass.IsBlocking == true)
                    {
                        continue;
                    }
                    if (entityTypeBasicData.TrussClass.IsClosure == true)
                    {
                        continue;
                    }
                    if (entityTypeBasicData.TrussClass.IsFascia == true)
                    {
                        continue;
                    }
                    if (entityTypeBasicData.TrussClass.IsRibbon == true)
                    {
                        continue;
                    }
                    if (entityTypeBasicData.TrussClass.IsPost == true)
                    {
                        continue;
                    }
                }

                // The value is read only for roof and floor usage; for any other usage the flag
                // keeps its value from an earlier supporter.
                if (obj.Usage == EntityTypeUsageCategory.Roof)
                {
                    if (!entityTypeBasicData.IsPartOfRoof.HasValue)
                    {
                        // A supporter with no roof answer makes the result Unknown rather than
                        // NotEqual, unless a later supporter proves Equal.
                        flag2 = true;
                        continue;
                    }
                    flag = entityTypeBasicData.IsPartOfRoof.Value;
                }
                else if (obj.Usage == EntityTypeUsageCategory.Floor)
                {
                    if (!entityTypeBasicData.IsPartOfFloor.HasValue)
                    {
                        flag2 = true;
                        continue;
                    }
                    flag = entityTypeBasicData.IsPartOfFloor.Value;
                }

                // Because the flag is not reset per supporter, once set it stays true; in practice
                // the return below fires first, so this is only reached with a fresh true value.
                if (flag)
                {
                    return ComparerResult.Equal;
                }
            }
            // Unknown wins over NotEqual only when some supporter lacked an answer; supporters
            // skipped above as null or excluded classes do not count toward Unknown.
            if (!flag2)
            {
                return ComparerResult.NotEqual;
            }
            return ComparerResult.Unknown;
        }
    }
    /// <summary>
    /// Compares the <c>IWallTypeData</c> entity to see whether the wall is supported by roof planes.
    /// </summary>
    internal class SupportedByRoofPlaneComparer : IEntityTypeSupportPropertyComparer, IEntityTypePropertyComparer
    {
        /// <summary>
        /// Gets the entity type property supported by the current comparer.
        /// </summary>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.SupportedByRoofPlane; }
        }

        /// <summary>
        /// Gets a hint that indicates where this comparer should be placed in the list of comparers.
        /// </summary>
        public ComparePrecedenceHint ComparePrecedence
        {
            get { return ComparePrecedenceHint.Low; }
        }

        /// <summary>
        /// Performs the tasks associated with comparing the current entity type data.
        /// </summary>
        /// <param name="data">The entity type data to be compared.</param>
        /// <param name="editorSettings">The entity type editor settings to compare the entity type data against.</param>
        /// <returns>
        /// A <c>ComparerResult</c> indicating whether the current entity type data is equal to, not equal to,
        /// or is unknown <c>editorSettings</c>.
        /// </returns>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if (!(data != null) || !(data is IWallTypeData))
            {
                return ComparerResult.Unknown;
            }
            var obj = data as IWallTypeData;
            if (!(obj.SupportingEntityData != null))
            {
                return ComparerResult.Unknown;
            }
            if (obj.SupportingEntityData.Count <= 0)
            {
                return ComparerResult.NotEqual;
            }
            var result = false;
            // Any supporter that is part of the roof gives Equal at once; supporters with no
            // answer turn a final NotEqual into Unknown.
            foreach (var supportingEntityData in obj.SupportingEntityData)
            {
                if (supportingEntityData.ConnectedEntity == null)
                {
                    continue;
                }
                var connectedEntity = supportingEntityData.ConnectedEntity;
                if (!(connectedEntity != null))
                {
                    continue;
                }
                // The no-answer flag is kept even if a later supporter says false, so one missing
                // answer with no true answers gives Unknown.
                if (!connectedEntity.IsPartOfRoof.HasValue)
                {
                    result = true;
                }
                else if (connectedEntity.IsPartOfRoof.Value)
                {
                    return ComparerResult.Equal;
                }
            }
            if (!result)
            {
                return ComparerResult.NotEqual;
            }
            return ComparerResult.Unknown;
        }
    }
    /// <summary>
    /// Compares the <c>IWallTypeData</c> entity to see whether the wall is supported by other walls.
    /// </summary>
    internal class SupportedByWallComparer : IEntityTypeSupportPropertyComparer, IEntityTypePropertyComparer
    {
        /// <summary>
        /// Gets the entity type property supported by the current comparer.
        /// </summary>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.SupportedByWall; }
        }

        /// <summary>
        /// Gets a hint that indicates where this comparer should be placed in the list of comparers.
        /// </summary>
        public ComparePrecedenceHint ComparePrecedence
        {
            get { return ComparePrecedenceHint.Low; }
        }

        /// <summary>
        /// Performs the tasks associated with comparing the current entity type data.
        /// </summary>
        /// <param name="data">The entity type data to be compared.</param>
        /// <param name="editorSettings">The entity type editor settings to compare the entity type data against.</param>
        /// <returns>
        /// A <c>ComparerResult</c> indicating whether the current entity type data is equal to, not equal to,
        /// or is unknown <c>editorSettings</c>.
        /// </returns>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if (!(data != null) || !(data is IWallTypeData))
            {
                return ComparerResult.Unknown;
            }
            var obj = data as IWallTypeData;
            if (!(obj.SupportingEntityData != null))
            {
                return ComparerResult.Unknown;
            }
            if (obj.SupportingEntityData.Count <= 0)
            {
                return ComparerResult.NotEqual;
            }
            var result = false;
            // Same rule as the roof-plane comparer, applied to the wall flag of each supporter.
            foreach (var supportingEntityData in obj.SupportingEntityData)
            {
                if (supportingEntityData.ConnectedEntity == null)
                {
                    continue;
                }
                var connectedEntity = supportingEntityData.ConnectedEntity;
                if (!(connectedEntity != null))
                {
                    continue;
                }
                if (!connectedEntity.IsPartOfWall.HasValue)
                {
                    result = true;
                }
                else if (connectedEntity.IsPartOfWall.Value)
                {
                    return ComparerResult.Equal;
                }
            }
            if (!result)
            {
                return ComparerResult.NotEqual;
            }
            return ComparerResult.Unknown;
        }
    }
    /// <summary>
    /// Compares the <c>ITrussTypeData</c> entity to see whether the truss is part of a hip set.
    /// </summary>
    internal class PartOfHipSetComparer : IEntityTypePropertyComparer
    {
        /// <summary>
        /// Gets the entity type property supported by the current comparer.
        /// </summary>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.PartOfHipSet; }
        }

        /// <summary>
        /// Gets a hint that indicates where this comparer should be placed in the list of comparers.
        /// </summary>
        public ComparePrecedenceHint ComparePrecedence
        {
            get { return ComparePrecedenceHint.Middle; }
        }

        /// <summary>
        /// Performs the tasks associated with comparing the current entity type data.
        /// </summary>
        /// <param name="data">The entity type data to be compared.</param>
        /// <param name="editorSettings">The entity type editor settings to compare the entity type data against.</param>
        /// <returns>
        /// A <c>ComparerResult</c> indicating whether the current entity type data is equal to, not equal to,
        /// or is unknown <c>editorSettings</c>.
        /// </returns>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if (!(data != null) || !(data is ITrussTypeData))
            {
                return ComparerResult.Unknown;
            }
            var obj = data as ITrussTypeData;
            if (!(obj.ExtraTrussTypeData != null) || !obj.ExtraTrussTypeData.EntitySetNumber.HasValue || !obj.ExtraTrussTypeData.EntitySetType.HasValue)
            {
                return ComparerResult.Unknown;
            }
            // A set number of zero or less means the truss is in no set, so even a hip set type
            // gives NotEqual.
            if (obj.ExtraTrussTypeData.EntitySetNumber.Value > 0 && obj.ExtraTrussTypeData.EntitySetType.Value == EntitySetType.HipSet)
            {
                return ComparerResult.Equal;
            }
            return ComparerResult.NotEqual;
        }
    }
    /// <summary>
    /// Compares the <c>ITrussTypeData</c> entity to see whether the truss is part of a valley set.
    /// </summary>
    internal class PartOfValleySetComparer : IEntityTypePropertyComparer
    {
        /// <summary>
        /// Gets the entity type property supported by the current comparer.
        /// </summary>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.PartOfValleySet; }
        }

        /// <summary>
        /// Gets a hint that indicates where this comparer should be placed in the list of comparers.
        /// </summary>
        public ComparePrecedenceHint ComparePrecedence
        {
            get { return ComparePrecedenceHint.Middle; }
        }

        /// <summary>
        /// Performs the tasks associated with comparing the current entity type data.
        /// </summary>
        /// <param name="data">The entity type data to be compared.</param>
        /// <param name="editorSettings">The entity type editor settings to compare the entity type data against.</param>
        /// <returns>
        /// A <c>ComparerResult</c> indicating whether the current entity type data is equal to, not equal to,
        /// or is unknown <c>editorSettings</c>.
        /// </returns>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if (!(data != null) || !(data is ITrussTypeData))
            {
                return ComparerResult.Unknown;
            }
            var obj = data as ITrussTypeData;
            if (!(obj.ExtraTrussTypeData != null) || !obj.ExtraTrussTypeData.EntitySetNumber.HasValue || !obj.ExtraTrussTypeData.EntitySetType.HasValue)
            {
                return ComparerResult.Unknown;
            }
            // A set number of zero or less gives NotEqual whatever the set type.
            if (obj.ExtraTrussTypeData.EntitySetNumber.Value > 0 && obj.ExtraTrussTypeData.EntitySetType.Value == EntitySetType.ValleySet)
            {
                return ComparerResult.Equal;
            }
            return ComparerResult.NotEqual;
        }
    }
    /// <summary>
    /// Compares the <c>ITrussTypeData</c> entity to see whether the truss is part of a gable set.
    /// </summary>
    internal class PartOfGableSetComparer : IEntityTypePropertyComparer
    {
        /// <summary>
        /// Gets the entity type property supported by the current comparer.
        /// </summary>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.PartOfGableSet; }
        }

        /// <summary>
        /// Gets a hint that indicates where this comparer should be placed in the list of comparers.
        /// </summary>
        public ComparePrecedenceHint ComparePrecedence
        {
            get { return ComparePrecedenceHint.Middle; }
        }

        /// <summary>
        /// Performs the tasks associated with comparing the current entity type data.
        /// </summary>
        /// <param name="data">The entity type data to be compared.</param>
        /// <param name="editorSettings">The entity type editor settings to compare the entity type data against.</param>
        /// <returns>
        /// A <c>ComparerResult</c> indicating whether the current entity type data is equal to, not equal to,
        /// or is unknown <c>editorSettings</c>.
        /// </returns>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if (!(data != null) || !(data is ITrussTypeData))
            {
                return ComparerResult.Unknown;
            }
            var obj = data as ITrussTypeData;
            if (!(obj.ExtraTrussTypeData != null) || !obj.ExtraTrussTypeData.EntitySetNumber.HasValue || !obj.ExtraTrussTypeData.EntitySetType.HasValue)
            {
                return ComparerResult.Unknown;
            }
            // A set number of zero or less gives NotEqual whatever the set type.
            if (obj.ExtraTrussTypeData.EntitySetNumber.Value > 0 && obj.ExtraTrussTypeData.EntitySetType.Value == EntitySetType.GableSet)
            {
                return ComparerResult.Equal;
            }
            return ComparerResult.NotEqual;
        }
    }
    /// <summary>
    /// Compares the <c>ITrussTypeData</c> entity to see whether the truss is part of a piggyback set.
    /// </summary>
    internal class PartOfPiggybackSetComparer : IEntityTypePropertyComparer
    {
        /// <summary>
        /// Gets the entity type property supported by the current comparer.
        /// </summary>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.PartOfPiggybackSet; }
        }

        /// <summary>
        /// Gets a hint that indicates where this comparer should be placed in the list of comparers.
        /// </summary>
        public ComparePrecedenceHint ComparePrecedence
        {
            get { return ComparePrecedenceHint.Middle; }
        }

        /// <summary>
        /// Performs the tasks associated with comparing the current entity type data.
        /// </summary>
        /// <param name="data">The entity type data to be compared.</param>
        /// <param name="editorSettings">The entity type editor settings to compare the entity type data against.</param>
        /// <returns>
        /// A <c>ComparerResult</c> indicating whether the current entity type data is equal to, not equal to,
        /// or is unknown <c>editorSettings</c>.
        /// </returns>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if (!(data != null) || !(data is ITrussTypeData))
            {
                return ComparerResult.Unknown;
            }
            var obj = data as ITrussTypeData;
            // The null checks cover BottomChordData and BottomChordPlaneData, which the second
            // loop walks.
            if (obj.TopChordPlaneData == null || obj.BottomChordData == null || obj.BottomChordPlaneData == null)
            {
                return ComparerResult.Unknown;
            }
            // Any top or bottom chord plane of piggyback type is enough for Equal; empty lists
            // give NotEqual.
            foreach (var topChordPlaneDatum in obj.TopChordPlaneData)
            {
                if (topChordPlaneDatum.Type == PlaneType.PiggybackPlane)
                {
                    return ComparerResult.Equal;
                }
            }
            foreach (var bottomChordDatum in obj.BottomChordPlaneData)
            {
                if (bottomChordDatum.Type == PlaneType.PiggybackPlane)
                {
                    return ComparerResult.Equal;
                }
            }
            return ComparerResult.NotEqual;
        }
    }
    /// <summary>
    /// Compares the <c>ITrussTypeData</c> entity to see whether the truss contains a ledger plate.
    /// </summary>
    internal class ContainsLedgerPlateComparer : IEntityTypePropertyComparer
    {
        /// <summary>
        /// Gets the entity type property supported by the current comparer.
        /// </summary>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.ContainsLedger; }
        }

        /// <summary>
        /// Gets a hint that indicates where this comparer should be placed in the list of comparers.
        /// </summary>
        public ComparePrecedenceHint ComparePrecedence
        {
            get { return ComparePrecedenceHint.Middle; }
        }

        /// <summary>
        /// Performs the tasks associated with comparing the current entity type data.
        /// </summary>
        /// <param name="data">The entity type data to be compared.</param>
        /// <param name="editorSettings">The entity type editor settings to compare the entity type data against.</param>
        /// <returns>
        /// A <c>ComparerResult</c> indicating whether the current entity type data is equal to, not equal to,
        /// or is unknown <c>editorSettings</c>.
        /// </returns>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if (!(data != null) || !(data is ITrussTypeData))
            {
                return ComparerResult.Unknown;
            }
            var obj = data as ITrussTypeData;
            if (obj.MemberTypes == null)
            {
                return ComparerResult.Unknown;
            }
            // The member list is searched for the ledger plate member; an empty list gives
            // NotEqual.
            if (!obj.MemberTypes.Contains(EntityTypeMember.Ledger))
            {
                return ComparerResult.NotEqual;
            }
            return ComparerResult.Equal;
        }
    }
    /// <summary>
    /// Compares the <c>ITrussTypeData</c> entity to see whether the truss contains a POSIstrut.
    /// </summary>
    internal class ContainsPosiStrutComparer : IEntityTypePropertyComparer
    {
        /// <summary>
        /// Gets the entity type property supported by the current comparer.
        /// </summary>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.ContainsPosistrut; }
        }

        /// <summary>
        /// Gets a hint that indicates where this comparer should be placed in the list of comparers.
        /// </summary>
        public ComparePrecedenceHint ComparePrecedence
        {
            get { return ComparePrecedenceHint.Middle; }
        }

        /// <summary>
        /// Performs the tasks associated with comparing the current entity type data.
        /// </summary>
        /// <param name="data">The entity type data to be compared.</param>
        /// <param name="editorSettings">The entity type editor settings to compare the entity type data against.</param>
        /// <returns>
        /// A <c>ComparerResult</c> indicating whether the current entity type data is equal to, not equal to,
        /// or is unknown <c>editorSettings</c>.
        /// </returns>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if (!(data != null) || !(data is ITrussTypeData))
            {
                return ComparerResult.Unknown;
            }
            var obj = data as ITrussTypeData;
            if (obj.MemberTypes == null)
            {
                return ComparerResult.Unknown;
            }
            // An empty member list gives NotEqual.
            if (!obj.MemberTypes.Contains(EntityTypeMember.MetalWeb))
            {
                return ComparerResult.NotEqual;
            }
            return ComparerResult.Equal;
        }
    }
    /// <summary>
    /// Compares the <c>ITrussTypeData</c> entity to see whether the truss's top chord slope is not equal
    /// to the slope of the roof plane making the top chord.
    /// </summary>
    internal class TCSlopeNotEqualToRoofSlopeComparer : IEntityTypePropertyComparer
    {
        /// <summary>
        /// Gets the entity type property supported by the current comparer.
        /// </summary>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.TCSlopeNotEqualToRoofSlope; }
        }

        /// <summary>
        /// Gets a hint that indicates where this comparer should be placed in the list of comparers.
        /// </summary>
        public ComparePrecedenceHint ComparePrecedence
        {
            get { return ComparePrecedenceHint.Middle; }
        }

        /// <summary>
        /// Performs the tasks associated with comparing the current entity type data.
        /// </summary>
        /// <param name="data">The entity type data to be compared.</param>
        /// <param name="editorSettings">The entity type editor settings to compare the entity type data against.</param>
        /// <returns>
        /// A <c>ComparerResult</c> indicating whether the current entity type data is equal to, not equal to,
        /// or is unknown <c>editorSettings</c>.
        /// </returns>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if (!(data != null) || !(data is ITrussTypeData))
            {
                return ComparerResult.Unknown;
            }
            var obj = data as ITrussTypeData;
            if (obj.ExtraTrussTypeData == null || !obj.ExtraTrussTypeData.SlopeNotEqualToRoofSlope.HasValue)
            {
                return ComparerResult.Unknown;
            }
            if (!obj.ExtraTrussTypeData.SlopeNotEqualToRoofSlope.Value)
            {
                return ComparerResult.NotEqual;
            }
            return ComparerResult.Equal;
        }
    }
    /// <summary>
    /// Compares the <c>ITrussTypeData</c> entity to see whether the truss contains a room.
    /// </summary>
    internal class ContainsRoomComparer : IEntityTypePropertyComparer
    {
        /// <summary>
        /// Gets the entity type property supported by the current comparer.
        /// </summary>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.ContainsRoom; }
        }

        /// <summary>
        /// Gets a hint that indicates where this comparer should be placed in the list of comparers.
        /// </summary>
        public ComparePrecedenceHint ComparePrecedence
        {
            get { return ComparePrecedenceHint.Middle; }
        }

        /// <summary>
        /// Performs the tasks associated with comparing the current entity type data.
        /// </summary>
        /// <param name="data">The entity type data to be compared.</param>
        /// <param name="editorSettings">The entity type editor settings to compare the entity type data against.</param>
        /// <returns>
        /// A <c>ComparerResult</c> indicating whether the current entity type data is equal to, not equal to,
        /// or is unknown <c>editorSettings</c>.
        /// </returns>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if (!(data != null) || !(data is ITrussTypeData))
            {
                return ComparerResult.Unknown;
            }
            var obj = data as ITrussTypeData;
            if (obj.ExtraTrussTypeData == null || !obj.ExtraTrussTypeData.ContainsRoom.HasValue)
            {
                return ComparerResult.Unknown;
            }
            if (!obj.ExtraTrussTypeData.ContainsRoom.Value)
            {
                return ComparerResult.NotEqual;
            }
            return ComparerResult.Equal;
        }
    }
    /// <summary>
    /// Compares the ITrussTypeData entity to see whether the truss contains strapped gable studs.
    /// </summary>
    internal class ContainsStrappedGableStudsComparer : IEntityTypePropertyComparer
    {
        public ComparePrecedenceHint ComparePrecedence
        {
            get { return ComparePrecedenceHint.Middle; }
        }

        public EntityTypeProperty PropertyType
        {
            get
            {
                return EntityTypeProperty.ContainsStrappedGableStuds;
            }
        }

        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            var truss = data as ITrussTypeData;
            if (truss == null)
            {
                return ComparerResult.Unknown;
            }

            // The truss class must be present even though only the extra data flag decides the
            // answer.
            if (truss.ExtraTrussTypeData == null || truss.BasicTrussTypeData == null || truss.BasicTrussTypeData.TrussClass == null || !truss.ExtraTrussTypeData.ContainsStrappedGableStuds.HasValue)
            {
                return ComparerResult.Unknown;
            }

            if (!truss.ExtraTrussTypeData.ContainsStrappedGableStuds.Value)
                return ComparerResult.NotEqual;
            return ComparerResult.Equal;
        }
    }
    /// <summary>
    /// Compares the ITrussTypeData entity to see whether the truss contains vertical webs; a valley
    /// truss always counts as Equal.
    /// </summary>
    internal class ContainsVerticalWebsComparer : IEntityTypePropertyComparer
    {
        public EntityTypeProperty PropertyType
        {
            get
            {
                return EntityTypeProperty.ContainsVerticalWebs;
            }
        }

        public ComparePrecedenceHint ComparePrecedence
        {
            get { return ComparePrecedenceHint.Middle; }
        }

        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if (!(data != null) || !(data is ITrussTypeData))
            {
                return ComparerResult.Unknown;
            }
            var obj = data as ITrussTypeData;
            // Both the valley flag and the vertical web flag must be known, even when one alone
            // would settle the answer.
            if (obj.BasicTrussTypeData == null || obj.BasicTrussTypeData.TrussClass == null || !obj.BasicTrussTypeData.TrussClass.IsValley.HasValue || obj.ExtraTrussTypeData == null || !obj.ExtraTrussTypeData.ContainsVerticalWebs.HasValue)
            {
                return ComparerResult.Unknown;
            }
            if ((!obj.BasicTrussTypeData.TrussClass.IsValley.Value && !obj.ExtraTrussTypeData.ContainsVerticalWebs.Value))
            {
                return ComparerResult.NotEqual;
            }
            return ComparerResult.Equal;
        }
    }
    /// <summary>
    /// Compares the <c>IWallTypeData</c> entity to see whether the wall contains gaps between the top plates.
    /// </summary>
    internal class HasGapsBetweenTopPlatesComparer : IEntityTypePropertyComparer
    {
        /// <summary>
        /// Gets the entity type property supported by the current comparer.
        /// </summary>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.HasGapsBetweenTopPlates; }
        }

        /// <summary>
        /// Gets a hint that indicates where this comparer should be placed in the list of comparers.
        /// </summary>
        public ComparePrecedenceHint ComparePrecedence
        {
            get { return ComparePrecedenceHint.Low; }
        }

        /// <summary>
        /// Performs the tasks associated with comparing the current entity type data.
        /// </summary>
        /// <param name="data">The entity type data to be compared.</param>
        /// <param name="editorSettings">The entity type editor settings to compare the entity type data against.</param>
        /// <returns>
        /// A <c>ComparerResult</c> indicating whether the current entity type data is equal to, not equal to,
        /// or is unknown <c>editorSettings</c>.
        /// </returns>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if (!(data != null) || !(data is IWallTypeData))
            {
                return ComparerResult.Unknown;
            }
            var obj = data as IWallTypeData;
            if (obj.TopPlateData == null)
            {
                return ComparerResult.Unknown;
            }
            var result = ComparerResult.NotEqual;
            // With zero or one plate there is nothing to compare, so the answer is NotEqual.
            if (obj.TopPlateData.Count > 1)
            {
                // Plates are compared in list order, so the list is taken to be sorted by X; a
                // next plate starting at least 1 mm past the end of the previous one is a gap. For
                // example, ends at 1000 and next starts at 1001 gives Equal, starts at 1000.5 does
                // not.
                for (var i = 0; i < obj.TopPlateData.Count - 1; i++)
                {
                    if (obj.TopPlateData[i + 1].StartPoint.X >= obj.TopPlateData[i].EndPoint.X + Tolerance.Onemm)
                    {
                        result = ComparerResult.Equal;
                        break;
                    }
                }
            }
            return result;
        }
    }
    /// <summary>
    /// Compares the <c>IWallTypeData</c> entity to see whether the wall contains gaps between the bottom plates.
    /// </summary>
    internal class HasGapsBetweenBottomPlatesComparer : IEntityTypePropertyComparer
    {
        /// <summary>
        /// Gets the entity type property supported by the current comparer.
        /// </summary>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.HasGapsBetweenBottomPlates; }
        }

        /// <summary>
        /// Gets a hint that indicates where this comparer should be placed in the list of comparers.
        /// </summary>
        public ComparePrecedenceHint ComparePrecedence
        {
            get { return ComparePrecedenceHint.Low; }
        }

        /// <summary>
        /// Performs the tasks associated with comparing the current entity type data.
        /// </summary>
        /// <param name="data">The entity type data to be compared.</param>
        /// <param name="editorSettings">The entity type editor settings to compare the entity type data against.</param>
        /// <returns>
        /// A <c>ComparerResult</c> indicating whether the current entity type data is equal to, not equal to,
        /// or is unknown <c>editorSettings</c>.
        /// </returns>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if (!(data != null) || !(data is IWallTypeData))
            {
                return ComparerResult.Unknown;
            }
            var obj = data as IWallTypeData;
            if (obj.BottomPlateData == null)
            {
                return ComparerResult.Unknown;
            }
            var result = ComparerResult.NotEqual;
            if (obj.BottomPlateData.Count > 1)
            {
                // Plates are taken in list order along X; a start at least 1 mm past the previous
                // end is a gap, and one gap is enough.
                for (var i = 0; i < obj.BottomPlateData.Count - 1; i++)
                {
                    if (obj.BottomPlateData[i + 1].StartPoint.X >= obj.BottomPlateData[i].EndPoint.X + Tolerance.Onemm)
                    {
                        result = ComparerResult.Equal;
                        break;
                    }
                }
            }
            return result;
        }
    }
    /// <summary>
    /// Compares the <c>ITrussTypeData</c> entity to see whether the truss span falls in the rafter jack range.
    /// </summary>
    internal class RafterJackSpanComparer : IEntityTypePropertyComparer
    {
        /// <summary>
        /// Gets the entity type property supported by the current comparer.
        /// </summary>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.RafterSpan; }
        }

        /// <summary>
        /// Gets a hint that indicates where this comparer should be placed in the list of comparers.
        /// </summary>
        public ComparePrecedenceHint ComparePrecedence
        {
            get { return ComparePrecedenceHint.Low; }
        }

        /// <summary>
        /// Performs the tasks associated with comparing the current entity type data.
        /// </summary>
        /// <param name="data">The entity type data to be compared.</param>
        /// <param name="editorSettings">The entity type editor settings to compare the entity type data against.</param>
        /// <returns>
        /// A <c>ComparerResult</c> indicating whether the current entity type data is equal to, not equal to,
        /// or is unknown <c>editorSettings</c>.
        /// </returns>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if (!(data != null) || !(data is ITrussTypeData))
            {
                return ComparerResult.Unknown;
            }
            var obj = data as ITrussTypeData;
            if (obj.ExtraTrussTypeData == null || obj.ExtraTrussTypeData.DynamicJackSpanRange == null || !obj.ExtraTrussTypeData.Span.HasValue)
            {
                return ComparerResult.Unknown;
            }
            var result = ComparerResult.NotEqual;
            var span = obj.ExtraTrussTypeData.DynamicJackSpanRange;
            // The range holds four ascending bounds; any other length gives NotEqual. Rafter span
            // is below the first bound less the tolerance.
            if (span.Length == 4)
            {
                if (obj.ExtraTrussTypeData.Span.Value < span[0] - Tolerance.Distance)
                {
                    result = ComparerResult.Equal;
                }
            }
            return result;
        }
    }
    /// <summary>
    /// Compares the <c>ITrussTypeData</c> entity to see whether the truss span falls in the open jack range.
    /// </summary>
    internal class OpenJackSpanComparer : IEntityTypePropertyComparer
    {
        /// <summary>
        /// Gets the entity type property supported by the current comparer.
        /// </summary>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.OpenSpan; }
        }

        /// <summary>
        /// Gets a hint that indicates where this comparer should be placed in the list of comparers.
        /// </summary>
        public ComparePrecedenceHint ComparePrecedence
        {
            get { return ComparePrecedenceHint.Low; }
        }

        /// <summary>
        /// Performs the tasks associated with comparing the current entity type data.
        /// </summary>
        /// <param name="data">The entity type data to be compared.</param>
        /// <param name="editorSettings">The entity type editor settings to compare the entity type data against.</param>
        /// <returns>
        /// A <c>ComparerResult</c> indicating whether the current entity type data is equal to, not equal to,
        /// or is unknown <c>editorSettings</c>.
        /// </returns>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if (!(data != null) || !(data is ITrussTypeData))
            {
                return ComparerResult.Unknown;
            }
            var obj = data as ITrussTypeData;
            if (obj.ExtraTrussTypeData == null || obj.ExtraTrussTypeData.DynamicJackSpanRange == null || !obj.ExtraTrussTypeData.Span.HasValue)
            {
                return ComparerResult.Unknown;
            }
            var result = ComparerResult.NotEqual;
            var span = obj.ExtraTrussTypeData.DynamicJackSpanRange;
            if (span.Length == 4)
            {
                // Open span lies between the first and second bounds, each shifted down by the
                // tolerance. For bounds 1000 and 2000 and a tolerance t, a span of 1500 is Equal.
                if (obj.ExtraTrussTypeData.Span.Value > span[0] - Tolerance.Distance)
                {
                    if (obj.ExtraTrussTypeData.Span.Value < span[1] - Tolerance.Distance)
                    {
                        result = ComparerResult.Equal;
                    }
                }
            }
            return result;
        }
    }
    /// <summary>
    /// Compares the <c>ITrussTypeData</c> entity to see whether the truss span falls in the partial jack range.
    /// </summary>
    internal class PartialJackSpanComparer : IEntityTypePropertyComparer
    {
        /// <summary>
        /// Gets the entity type property supported by the current comparer.
        /// </summary>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.PartialSpan; }
        }

        /// <summary>
        /// Gets a hint that indicates where this comparer should be placed in the list of comparers.
        /// </summary>
        public ComparePrecedenceHint ComparePrecedence
        {
            get { return ComparePrecedenceHint.Low; }
        }

        /// <summary>
        /// Performs the tasks associated with comparing the current entity type data.
        /// </summary>
        /// <param name="data">The entity type data to be compared.</param>
        /// <param name="editorSettings">The entity type editor settings to compare the entity type data against.</param>
        /// <returns>
        /// A <c>ComparerResult</c> indicating whether the current entity type data is equal to, not equal to,
        /// or is unknown <c>editorSettings</c>.
        /// </returns>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if (!(data != null) || !(data is ITrussTypeData))
            {
                return ComparerResult.Unknown;
            }
            var obj = data as ITrussTypeData;
            if (obj.ExtraTrussTypeData == null || obj.ExtraTrussTypeData.DynamicJackSpanRange == null || !obj.ExtraTrussTypeData.Span.HasValue)
            {
                return ComparerResult.Unknown;
            }
            var result = ComparerResult.NotEqual;
            var span = obj.ExtraTrussTypeData.DynamicJackSpanRange;
            if (span.Length == 4)
            {
                // Partial span lies between the second and third bounds, each shifted down by the
                // tolerance, so it shares its lower edge with the open range's upper edge.
                if (obj.ExtraTrussTypeData.Span.Value > span[1] - Tolerance.Distance)
                {
                    if (obj.ExtraTrussTypeData.Span.Value < span[2] - Tolerance.Distance)
                    {
                        result = ComparerResult.Equal;
                    }
                }
            }
            return result;
        }
    }
    /// <summary>
    /// Compares the <c>ITrussTypeData</c> entity to see whether the truss span falls in the closed jack range.
    /// </summary>
    internal class ClosedJackSpanComparer : IEntityTypePropertyComparer
    {
        /// <summary>
        /// Gets the entity type property supported by the current comparer.
        /// </summary>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.ClosedSpan; }
        }

        /// <summary>
        /// Gets a hint that indicates where this comparer should be placed in the list of comparers.
        /// </summary>
        public ComparePrecedenceHint ComparePrecedence
        {
            get { return ComparePrecedenceHint.Low; }
        }

        /// <summary>
        /// Performs the tasks associated with comparing the current entity type data.
        /// </summary>
        /// <param name="data">The entity type data to be compared.</param>
        /// <param name="editorSettings">The entity type editor settings to compare the entity type data against.</param>
        /// <returns>
        /// A <c>ComparerResult</c> indicating whether the current entity type data is equal to, not equal to,
        /// or is unknown <c>editorSettings</c>.
        /// </returns>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if (!(data != null) || !(data is ITrussTypeData))
            {
                return ComparerResult.Unknown;
            }
            var obj = data as ITrussTypeData;
            if (obj.ExtraTrussTypeData == null || obj.ExtraTrussTypeData.DynamicJackSpanRange == null || !obj.ExtraTrussTypeData.Span.HasValue)
            {
                return ComparerResult.Unknown;
            }
            var result = ComparerResult.NotEqual;
            var span = obj.ExtraTrussTypeData.DynamicJackSpanRange;
            if (span.Length == 4)
            {
                // Closed span lies between the third and fourth bounds less the tolerance; a span
                // at or past the fourth bound less the tolerance is NotEqual.
                if (obj.ExtraTrussTypeData.Span.Value > span[2] - Tolerance.Distance)
                {
                    if (obj.ExtraTrussTypeData.Span.Value < span[3] - Tolerance.Distance)
                    {
                        result = ComparerResult.Equal;
                    }
                }
            }
            return result;
        }
    }
    /// <summary>
    /// Compares the <c>ITrussTypeData</c> entity to see whether the truss is part of the roof.
    /// </summary>
    internal class RoofEntityComparer : IEntityTypePropertyComparer
    {
        /// <summary>
        /// Gets the entity type property supported by the current comparer.
        /// </summary>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.Roof; }
        }

        /// <summary>
        /// Gets a hint that indicates where this comparer should be placed in the list of comparers.
        /// </summary>
        public ComparePrecedenceHint ComparePrecedence
        {
            get { return ComparePrecedenceHint.High; }
        }

        /// <summary>
        /// Performs the tasks associated with comparing the current entity type data.
        /// </summary>
        /// <param name="data">The entity type data to be compared.</param>
        /// <param name="editorSettings">The entity type editor settings to compare the entity type data against.</param>
        /// <returns>
        /// A <c>ComparerResult</c> indicating whether the current entity type data is equal to, not equal to,
        /// or is unknown <c>editorSettings</c>.
        /// </returns>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if (!(data != null) || !(data is ITrussTypeData))
            {
                return ComparerResult.Unknown;
            }
            var obj = data as ITrussTypeData;
            if (obj.BasicTrussTypeData == null || !obj.BasicTrussTypeData.IsPartOfRoof.HasValue)
            {
                return ComparerResult.Unknown;
            }
            if (!obj.BasicTrussTypeData.IsPartOfRoof.Value)
            {
                return ComparerResult.NotEqual;
            }
            return ComparerResult.Equal;
        }
    }
    /// <summary>
    /// Compares the <c>ITrussTypeData</c> entity to see whether the truss is part of the floor.
    /// </summary>
    internal class FloorEntityComparer : IEntityTypePropertyComparer
    {
        /// <summary>
        /// Gets the entity type property supported by the current comparer.
        /// </summary>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.Floor; }
        }

        /// <summary>
        /// Gets a hint that indicates where this comparer should be placed in the list of comparers.
        /// </summary>
        public ComparePrecedenceHint ComparePrecedence
        {
            get { return ComparePrecedenceHint.High; }
        }

        /// <summary>
        /// Performs the tasks associated with comparing the current entity type data.
        /// </summary>
        /// <param name="data">The entity type data to be compared.</param>
        /// <param name="editorSettings">The entity type editor settings to compare the entity type data against.</param>
        /// <returns>
        /// A <c>ComparerResult</c> indicating whether the current entity type data is equal to, not equal to,
        /// or is unknown <c>editorSettings</c>.
        /// </returns>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if (!(data != null) || !(data is ITrussTypeData))
            {
                return ComparerResult.Unknown;
            }
            var obj = data as ITrussTypeData;
            if (obj.BasicTrussTypeData == null || !obj.BasicTrussTypeData.IsPartOfFloor.HasValue)
            {
                return ComparerResult.Unknown;
            }
            if (!obj.BasicTrussTypeData.IsPartOfFloor.Value)
            {
                return ComparerResult.NotEqual;
            }
            return ComparerResult.Equal;
        }
    }
    /// <summary>
    /// Compares the <c>IWallTypeData</c> entity to see whether the wall is part of a wall.
    /// </summary>
    internal class WallEntityComparer : IEntityTypePropertyComparer
    {
        /// <summary>
        /// Gets the entity type property supported by the current comparer.
        /// </summary>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.Wall; }
        }

        /// <summary>
        /// Gets a hint that indicates where this comparer should be placed in the list of comparers.
        /// </summary>
        public ComparePrecedenceHint ComparePrecedence
        {
            get { return ComparePrecedenceHint.High; }
        }

        /// <summary>
        /// Performs the tasks associated with comparing the current entity type data.
        /// </summary>
        /// <param name="data">The entity type data to be compared.</param>
        /// <param name="editorSettings">The entity type editor settings to compare the entity type data against.</param>
        /// <returns>
        /// A <c>ComparerResult</c> indicating whether the current entity type data is equal to, not equal to,
        /// or is unknown <c>editorSettings</c>.
        /// </returns>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if (!(data != null) || !(data is IWallTypeData))
            {
                return ComparerResult.Unknown;
            }
            var obj = data as IWallTypeData;
            if (obj.BasicWallTypeData == null || !obj.BasicWallTypeData.IsPartOfWall.HasValue)
            {
                return ComparerResult.Unknown;
            }
            if (!obj.BasicWallTypeData.IsPartOfWall.Value)
            {
                return ComparerResult.NotEqual;
            }
            return ComparerResult.Equal;
        }
    }
    /// <summary>
    /// Compares the <c>IEntityTypeData</c> entity to see whether the entity is contained in the roof region.
    /// </summary>
    internal class RoofRegionComparer : IEntityTypePropertyComparer
    {
        /// <summary>
        /// Gets the entity type property supported by the current comparer.
        /// </summary>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.RoofRegion; }
        }

        /// <summary>
        /// Gets a hint that indicates where this comparer should be placed in the list of comparers.
        /// </summary>
        public ComparePrecedenceHint ComparePrecedence
        {
            get { return ComparePrecedenceHint.High; }
        }

        /// <summary>
        /// Performs the tasks associated with comparing the current entity type data.
        /// </summary>
        /// <param name="data">The entity type data to be compared.</param>
        /// <param name="editorSettings">The entity type editor settings to compare the entity type data against.</param>
        /// <returns>
        /// A <c>ComparerResult</c> indicating whether the current entity type data is equal to, not equal to,
        /// or is unknown <c>editorSettings</c>.
        /// </returns>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            // Region comparers accept any entity data kind, not only trusses or walls.
            if (!(data != null) || data == null)
            {
                return ComparerResult.Unknown;
            }
            // A missing region is Unknown; any region other than roof is NotEqual.
            if (!data.Region.HasValue)
            {
                return ComparerResult.Unknown;
            }
            if (data.Region.Value != EntityLocationRegion.Roof)
            {
                return ComparerResult.NotEqual;
            }
            return ComparerResult.Equal;
        }
    }
    /// <summary>
    /// Compares the <c>IEntityTypeData</c> entity to see whether the entity is contained in the ceiling region.
    /// </summary>
    internal class CeilingRegionComparer : IEntityTypePropertyComparer
    {
        /// <summary>
        /// Gets the entity type property supported by the current comparer.
        /// </summary>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.CeilingRegion; }
        }

        /// <summary>
        /// Gets a hint that indicates where this comparer should be placed in the list of comparers.
        /// </summary>
        public ComparePrecedenceHint ComparePrecedence
        {
            get { return ComparePrecedenceHint.High; }
        }

        /// <summary>
        /// Performs the tasks associated with comparing the current entity type data.
        /// </summary>
        /// <param name="data">The entity type data to be compared.</param>
        /// <param name="editorSettings">The entity type editor settings to compare the entity type data against.</param>
        /// <returns>
        /// A <c>ComparerResult</c> indicating whether the current entity type data is equal to, not equal to,
        /// or is unknown <c>editorSettings</c>.
        /// </returns>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if (!(data != null) || data == null)
            {
                return ComparerResult.Unknown;
            }
            // A missing region is Unknown; any region other than ceiling is NotEqual.
            if (!data.Region.HasValue)
            {
                return ComparerResult.Unknown;
            }
            if (data.Region.Value != EntityLocationRegion.Ceiling)
            {
                return ComparerResult.NotEqual;
            }
            return ComparerResult.Equal;
        }
    }
    /// <summary>
    /// Compares the <c>IEntityTypeData</c> entity to see whether the entity is contained in the floor region.
    /// </summary>
    internal class FloorRegionComparer : IEntityTypePropertyComparer
    {
        /// <summary>
        /// Gets the entity type property supported by the current comparer.
        /// </summary>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.FloorRegion; }
        }

        /// <summary>
        /// Gets a hint that indicates where this comparer should be placed in the list of comparers.
        /// </summary>
        public ComparePrecedenceHint ComparePrecedence
        {
            get { return ComparePrecedenceHint.High; }
        }

        /// <summary>
        /// Performs the tasks associated with comparing the current entity type data.
        /// </summary>
        /// <param name="data">The entity type data to be compared.</param>
        /// <param name="editorSettings">The entity type editor settings to compare the entity type data against.</param>
        /// <returns>
        /// A <c>ComparerResult</c> indicating whether the current entity type data is equal to, not equal to,
        /// or is unknown <c>editorSettings</c>.
        /// </returns>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if (!(data != null) || data == null)
            {
                return ComparerResult.Unknown;
            }
            // A missing region is Unknown; any region other than floor is NotEqual.
            if (!data.Region.HasValue)
            {
                return ComparerResult.Unknown;
            }
            if (data.Region.Value != EntityLocationRegion.Floor)
            {
                return ComparerResult.NotEqual;
            }
            return ComparerResult.Equal;
        }
    }
    /// <summary>
    /// Compares the <c>IEntityTypeData</c> entity to see whether the entity is contained in the wall region.
    /// </summary>
    internal class WallRegionComparer : IEntityTypePropertyComparer
    {
        /// <summary>
        /// Gets the entity type property supported by the current comparer.
        /// </summary>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.WallRegion; }
        }

        /// <summary>
        /// Gets a hint that indicates where this comparer should be placed in the list of comparers.
        /// </summary>
        public ComparePrecedenceHint ComparePrecedence
        {
            get { return ComparePrecedenceHint.High; }
        }

        /// <summary>
        /// Performs the tasks associated with comparing the current entity type data.
        /// </summary>
        /// <param name="data">The entity type data to be compared.</param>
        /// <param name="editorSettings">The entity type editor settings to compare the entity type data against.</param>
        /// <returns>
        /// A <c>ComparerResult</c> indicating whether the current entity type data is equal to, not equal to,
        /// or is unknown <c>editorSettings</c>.
        /// </returns>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if (!(data != null) || data == null)
            {
                return ComparerResult.Unknown;
            }
            // A missing region is Unknown; any region other than wall is NotEqual.
            if (!data.Region.HasValue)
            {
                return ComparerResult.Unknown;
            }
            if (data.Region.Value != EntityLocationRegion.Wall)
            {
                return ComparerResult.NotEqual;
            }
            return ComparerResult.Equal;
        }
    }
    /// <summary>
    /// Compares the <c>ITrussTypeData</c> entity to see whether the entity is classed as a truss.
    /// </summary>
    internal class TrussComparer : IEntityTypePropertyComparer
    {
        /// <summary>
        /// Gets the entity type property supported by the current comparer.
        /// </summary>
        public EntityTypeProperty PropertyType
        {
            get { return EntityTypeProperty.Truss; }
        }

        /// <summary>
        /// Gets a hint that indicates where this comparer should be placed in the list of comparers.
        /// </summary>
        public ComparePrecedenceHint ComparePrecedence
        {
            get { return ComparePrecedenceHint.High; }
        }

        /// <summary>
        /// Performs the tasks associated with comparing the current entity type data.
        /// </summary>
        /// <param name="data">The entity type data to be compared.</param>
        /// <param name="editorSettings">The entity type editor settings to compare the entity type data against.</param>
        /// <returns>
        /// A <c>ComparerResult</c> indicating whether the current entity type data is equal to, not equal to,
        /// or is unknown <c>editorSettings</c>.
        /// </returns>
        public ComparerResult Compare(IEntityTypeData data, EntityTypeEditorSettings editorSettings)
        {
            if (!(data != null) || !(data is ITrussTypeData))
            {
                return ComparerResult.Unknown;
            }
            var obj = data as ITrussTypeData;
            // Missing basic data, class or truss flag leaves the answer Unknown rather than
            // NotEqual.
            if (obj.BasicTrussTypeData == null || obj.BasicTrussTypeData.TrussClass == null || !obj.BasicTrussTypeData.TrussClass.IsTruss.HasValue)
            {
                return ComparerResult.Unknown;
            }
            if (!obj.BasicTrussTypeData.TrussClass.IsTruss.Value)
            {
                return ComparerResult.NotEqual;
            }
            return ComparerResult.Equal;
        }
    }
}

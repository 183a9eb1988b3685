/*
 * Abstract base for wall components whose children are external wall members. The component type
 * is fixed by the constructor, and the copy constructor fills the new component with each source
 * member's CreateCopy result rather than the source members themselves. MaterialRegions puts each
 * external member's region polygon ahead of the base regions. A geometric transform is passed to
 * each member that supports IModify, and each such member raises an UPDATE. Material replacement
 * does nothing, and cutting always reports false. Delete calls Delete on each member that supports
 * ISimpleModify, then detaches the component from its parent.
 */
using Daldaren.DUtil.Constants;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Woodwall.Utilities;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MemberType = Daldaren.Member.MemberType;

namespace Daldaren.Entity
{
    [Serializable]
    internal abstract class ExternalWoodWallComponent : WoodWallComponentEntity, IExternalWoodWallComponent
    {
        /// <summary>
        /// Set only by the internal and copy constructors; the public parameterless constructor
        /// leaves it at the enum's default value.
        /// </summary>
        readonly ExternalWoodWallComponentType _externalWoodWallComponentType;

        public abstract Region2DCollection ExternalMemberRegions { get; }
        public abstract void ShiftExternalMembersHorizontally(float distance);

        protected IEnumerable<IExternalWoodWallMember> ExternalWoodWallMembers => Entities.Filter<IExternalWoodWallMember>();

        /// <summary>
        /// Creates a component with no members and the default component type.
        /// </summary>
        public ExternalWoodWallComponent()
        {
        }

        internal ExternalWoodWallComponent(ExternalWoodWallComponentType type, IEnumerable<IExternalWoodWallMember> entities)
        {
            _externalWoodWallComponentType = type;
            // Each entity is added through AddEntity, so the base class tracks these members as
            // ordinary children.
            foreach (IExternalWoodWallMember externalMember in entities)
            {
                AddEntity(externalMember);
            }
        }

        /// <summary>
        /// Chains to the base copy constructor first, then adds a CreateCopy result for each
        /// external member of the source.
        /// </summary>
        protected ExternalWoodWallComponent(ExternalWoodWallComponent toCopy)
            : base(toCopy)
        {
            _externalWoodWallComponentType = toCopy._externalWoodWallComponentType;
            foreach (IExternalWoodWallMember member in toCopy.Entities.Filter<IExternalWoodWallMember>(false))
            {
                this.AddEntity(member.CreateCopy());
            }
        }

        /// <summary>
        /// Gets the property indicating the internal component regions of this wood wall.
        /// Overridden to also include the external component (holdown/marking plate) regions.
        /// </summary>
        public override Region2DCollection MaterialRegions
        {
            get
            {
                // Builds a new collection on every read. External member polygons come first,
                // followed by the base class regions.
                var allMaterialRegions = new Region2DCollection();

                foreach (IExternalWoodWallMember external in ExternalWoodWallMembers)
                {
                    allMaterialRegions.Add(new Region2DCollection(external.RegionPolygon));
                }
                allMaterialRegions.Add(base.MaterialRegions);
                return allMaterialRegions;
            }
        }

        public override int SortValue => 500;

        public override bool CanBeBroken => false;

        public override bool CanBeAutoBroken => false;

        public override WoodWallComponent ComponentTypeName => WoodWallComponent.ExternalComponent;

        #region IModify opearations

        /// <summary>
        /// Left empty on purpose, so a request to replace material changes nothing here.
        /// </summary>
        public override void ReplaceMaterial(MemberType memberType, MaterialSelectionBase replacementMaterial)
        {
            //Overridden to do nothing. This will now be handled by replacing the entire component.
            //E.g. by switching the material properties of the holdown
        }

        /// <summary>
        /// Geometrically changes the holdown / external member. Currently this is a vertical move only (for holdown replacement)
        /// </summary>
        /// <param name="transform"></param>
        /// <returns></returns>
        public override bool GeometricTransform(ITransform transform)
        {
            // Members that do not implement IModify are skipped. The result of each member's
            // transform is ignored.
            foreach (var member in Entities.Filter<IExternalWoodWallMember>(false))
            {
                if (member is IModify modify)
                {
                    modify.GeometricTransform(transform);
                    EntityChanged(modify, EntityChangeType.UPDATE);
                }
            }
            // Returns true whether or not any member was transformed, including when there are no
            // members.
            return true;
        }

        /// <summary>
        /// An external component never supports cutting, so this always returns false.
        /// </summary>
        public override bool Cut()
        {
            return false;
        }
        #endregion IModify operations

        public ExternalWoodWallComponentType ExternalWoodWallComponentType
        {
            get
            {
                return _externalWoodWallComponentType;
            }
        }

        public IInteractiveWoodWall ContainingWall
        {
            get
            {
                // Null when the parent wall does not implement IInteractiveWoodWall.
                return ParentWall as IInteractiveWoodWall;

            }
        }

        public bool Delete()
        {
            // Members are deleted before the component is detached. Members that lack
            // ISimpleModify are left as they are, and each member's own result is ignored.
            foreach (IExternalWoodWallMember external in Entities.Filter<IExternalWoodWallMember>(false))
            {
                if (external is ISimpleModify simple)
                {
                    simple.Delete();
                }
            }

            // The overall result comes only from removing this component from its parent
            // container.
            return RemoveFromParentContainer();
        }

        #region Serialization

        /// <summary>
        /// Deserialization constructor. It fills fields through SerializeHelper instead of running
        /// either normal constructor.
        /// </summary>
        private ExternalWoodWallComponent(SerializationInfo info, StreamingContext context) => SerializeHelper.DataIn(this, info, context);

       #endregion Serialization
    }
}

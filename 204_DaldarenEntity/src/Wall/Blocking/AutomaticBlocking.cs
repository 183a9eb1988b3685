using System;

using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Member;
using Daldaren.Shared.DisplayProperties.Wall;
using Daldaren.Shared.DisplayProperties.Wall.Blocking;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity.Wall.Blocking
{
    [Serializable]
    partial class AutomaticBlocking : AccessoryBlocking
    {
        private bool blockHeightsAlternate = false;

        /// <summary>
        /// Gets or sets a value indicating whether to alternate the height level in the blocking layout.
        /// </summary>
        /// <value>
        /// <c>true</c> if the blocks are set to alternate in heights; otherwise, <c>false</c>.
        /// </value>
        public override bool BlockHeightsAlternate
        {
            // The stored value is kept while LetIn is set, so clearing LetIn brings back the
            // earlier choice.
            get
            {
                // Force NO alternates if blocking is LetIn regardless of the value set
                return Properties.LetIn ? false : blockHeightsAlternate;
            }
            set
            {
                blockHeightsAlternate = value;
            }
        }

        public AutomaticBlocking()
            : base()
        {
        }

        public AutomaticBlocking(LineSeg seg, IBlockingProperties props)
            : base(seg, props)
        {
        }

        protected AutomaticBlocking(AccessoryBlocking blockingToCopy)
            : base(blockingToCopy)
        {
        }

		#region interface IEntity . . .

		/// <summary>
		/// Gets the user visible name of the this particular entity.
		/// </summary>
		public override string EntityName
		{
			get { return EntityTypeName; }
		}

		/// <summary>
		/// Gets the user visible name of the typeof entity.
		/// </summary>
		public override string EntityTypeName
		{
			get { return LocalizedStrings.Strings.Text(Strings.ID.EntityWoodWall_AutomaticBlocking_EntityName); }
		}		

		/// <summary>
		/// Replicate this entity for export or autosave purposes.
		/// </summary>
		public override IEntity CreateCopy()
		{
			// The copy keeps this type, so it stays system generated.
			return new AutomaticBlocking(this);
		}

		/// <summary>
		/// Gets a value indicating whether the entity is system generated, that the program
		/// created it, not the user.
		/// </summary>
		public override bool SystemGenerated { get { return true; } }		
				
		#endregion

        /// <summary>
        /// Gets a value that determines where entity should be sorted.  Use this value to build in sorting dependencies between various entities.
        /// </summary>
        /// <value>The sort value.</value>
        public override int SortValue
        {
            get
            {
                return 2200; // Blocking must come before any intersecting wall
            }
        }

        /// <summary>
        /// Moves the material of the blocking to its new owner wall.
        /// </summary>
        /// <param name="destination">The wall to which this entity will be moved.</param>
        /// <param name="source">The wall from which this entity came.</param>
        /// <param name="mergeData">Data describing the merge.</param>
        /// <param name="reversed">Whether the source wall is reversed.</param>
        /// <returns>True, by default, if the Entity is not required to be removed from the project.</returns>
        public override bool DistributeOnWoodWallMerge(
            IWoodWall destination, IWoodWall source, WallMergeData mergeData, bool reversed)
        {
            // When the merge is replacing, this returns false without calling the base, so the
            // blocking's material is not moved and the entity is removed from the project.
            return !mergeData.isReplacing && base.DistributeOnWoodWallMerge(destination, source, mergeData, reversed);
        }


        #region  ISerializable Implementation

        /// <summary>
        /// Serialization constructor: all state is restored by SerializeHelper instead of by base
        /// constructor arguments.
        /// </summary>
        private AutomaticBlocking(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        #endregion

        /// <summary>
        /// Updates the segment for wall start change.
        /// </summary>
        /// <param name="extendLength">Length of the extend.</param>
        public override void UpdateForWallStartChange(float extendLength)
        {
            LineSeg tmp = ReferenceSegment;
            // Only the second point's X is extended, and the first point and Y stay fixed. For
            // example, (0,0)-(100,0) extended by 12 becomes (0,0)-(112,0).
            ReferenceSegment = new LineSeg(tmp[0], new FPoint(tmp[1].X + extendLength, tmp[1].Y));
        }

        /// <summary>
        /// Updates the segment for wall end change
        /// </summary>
        /// <param name="extendLength">Length of the extend.</param>
        public override void UpdateForWallEndChange(float extendLength)
        {
            LineSeg tmp = ReferenceSegment;
            // The same rule as for a start change: (0,0)-(100,0) extended by -10 becomes
            // (0,0)-(90,0).
            ReferenceSegment = new LineSeg(tmp[0], new FPoint(tmp[1].X + extendLength, tmp[1].Y));
        }

        #region IMaterial Implementation

        /// <summary>
        /// Replace the selected material of this material. This method is primarily used for replacing a missing material.
        /// </summary>
        /// <param name="memberType">Type of the member.</param>
        /// <param name="replacementMaterial">The replacement material.</param>
        public override void ReplaceMaterial(MemberType memberType, Daldaren.Materials.MaterialSelectionBase replacementMaterial)
        {
            base.ReplaceMaterial(memberType, replacementMaterial);

            // Update the parent wall as well
            if (parentWall != null)
            {
                // Other member types only change this entity's material through the base call.
                if (memberType == MemberType.Blocking ||
                    memberType == MemberType.BlockingExtra ||
                    memberType == MemberType.StickFramingBlocking)
                {
                    // This is built from the wall's own row settings, not from this entity's
                    // properties, with the replacement material applied to them.
                    AccessoryBlockingProperties bp = new AccessoryBlockingProperties(parentWall.Properties.BlockingProps.RowProps,
                        Daldaren.Materials.NonDesignMaterialSelection.NewInstance(parentWall.Properties.BlockingProps.RowProps.BlockingMaterialSelector, replacementMaterial.SelectedInstanceMaterial));

                    // The wall's blocking settings are rebuilt as a new instance rather than
                    // changed in place. Placement, initial offset, spacing and extra-row settings
                    // are carried over, and only the row material changes.
                    parentWall.Properties.BlockingProps = AutomaticBlockingProperties.NewInstance(parentWall.Properties.BlockingProps.AutomaticRowPlacement,
                        parentWall.Properties.BlockingProps.InitialOffset, parentWall.Properties.BlockingProps.RowSpacing,
                        bp, parentWall.Properties.BlockingProps.ExtraRowProps);
                }
            }
        }
        #endregion

        /// <summary>
        /// Gets the line which model the top of this entity
        /// </summary>
        public LineSeg TopOfRow()
        {
            Daldaren.Materials.MaterialSelectionBase mat = Properties.BlockingMaterialSelector;

            float depth = mat.SelectedInstanceMaterial.ActualDepth;
            float width = mat.SelectedInstanceMaterial.ActualWidth;

            // The reference line is the bottom, centre or top of the row. With a width of 1.5 and
            // centre justification, the top lies 0.75 above the reference line.
            switch (Properties.ReferenceSide)
            {
                case BlockingJustification.Bottom:
                    return ReferenceSegment.ParallelDis(width);
                case BlockingJustification.Middle:
                    return ReferenceSegment.ParallelDis(width / 2);
                default:
                    return ReferenceSegment;
            }
        }

        /// <summary>
        /// Gets the line which model the bottom of this entity
        /// </summary>
        public LineSeg BottomOfRow()
        {
            float width = Properties.BlockingMaterialSelector.SelectedInstanceMaterial.ActualWidth;

            // This mirrors TopOfRow: with a width of 1.5 and centre justification, the bottom lies
            // 0.75 below the reference line, and with top justification it lies 1.5 below.
            switch (Properties.ReferenceSide)
            {
                case BlockingJustification.Bottom:
                    return ReferenceSegment;
                case BlockingJustification.Middle:
                    return ReferenceSegment.ParallelDis(-width / 2);
                default:
                    return ReferenceSegment.ParallelDis(-width);
            }
        }
    }
}

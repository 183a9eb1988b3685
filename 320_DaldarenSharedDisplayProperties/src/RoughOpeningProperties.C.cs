namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The opening settings part 204's openings read beside the ones of RoughOpeningProperties.cs:
    /// the true (finished) opening, which is the rough opening until one is set (a custom
    /// component template sets its own, CustomComponentRoughOpeningProperties), a door's swing,
    /// whether the opening differs from its template, its strap blocking and the products it
    /// adds to the job.
    /// </summary>
    public partial class RoughOpeningProperties
    {
        /// <summary>How a door opens: no swing given, swinging on its hinges, or sliding on a barn track.</summary>
        public enum DoorSwingType
        {
            None,
            OnSwing,
            HorizontalBarnSwing
        }

        /// <summary>The side a door opens to, seen from the wall's primary face.</summary>
        public enum DoorSwingDirectionType
        {
            Left,
            Right
        }

        private float? trueOpeningWidth;
        private float? trueOpeningHeight;
        private float? trueOpeningTopHeight;

        /// <summary>The width of the finished opening (the rough opening's until set).</summary>
        public float TrueOpeningWidth
        {
            get { return trueOpeningWidth ?? RoughOpeningWidth; }
            set { trueOpeningWidth = value; }
        }

        /// <summary>The height of the finished opening (the rough opening's until set).</summary>
        public float TrueOpeningHeight
        {
            get { return trueOpeningHeight ?? RoughOpeningHeight; }
            set { trueOpeningHeight = value; }
        }

        /// <summary>The height of the finished opening's top above the wall's bottom (the rough opening's until set).</summary>
        public float TrueOpeningTopHeight
        {
            get { return trueOpeningTopHeight ?? RoughOpeningTopHeight; }
            set { trueOpeningTopHeight = value; }
        }

        /// <summary>
        /// The library template the opening was made from (its label and its library's name; none
        /// for an opening not made from a template). A copy of the settings shares it.
        /// </summary>
        public OpeningTemplateReference Template { get; set; } = new OpeningTemplateReference(string.Empty, string.Empty);

        public DoorSwingType DoorSwing { get; set; }

        public DoorSwingDirectionType DoorSwingDirection { get; set; }

        /// <summary>True once the opening's settings were changed from the library template it was placed from.</summary>
        public bool IsCustomized { get; set; }

        /// <summary>Whether the opening gets strap blocking of its own (the wall's settings may add it: WoodWallOpeningProperties.OpeningStrapBlocking).</summary>
        public bool OpeningStrapBlocking { get; set; }

        /// <summary>The products (windows, doors, trims) the opening adds to the job's lists.</summary>
        public ProductSpecificationCollection AdditionalProducts { get; set; }

        /// <summary>Turns a door to open to the other side (the wall mirrored).</summary>
        public void FlipDoorSwingDirection()
        {
            DoorSwingDirection = DoorSwingDirection == DoorSwingDirectionType.Left ? DoorSwingDirectionType.Right : DoorSwingDirectionType.Left;
        }

        private void CopyOpeningFrom(RoughOpeningProperties source)
        {
            trueOpeningWidth = source.trueOpeningWidth;
            trueOpeningHeight = source.trueOpeningHeight;
            trueOpeningTopHeight = source.trueOpeningTopHeight;
            DoorSwing = source.DoorSwing;
            DoorSwingDirection = source.DoorSwingDirection;
            IsCustomized = source.IsCustomized;
            OpeningStrapBlocking = source.OpeningStrapBlocking;
            AdditionalProducts = source.AdditionalProducts;
            Template = source.Template;
        }
    }
}

/*
 * Holds the web bracing legend rows and serves them to the material-list base as a two-column text
 * table drawn only in plan view. Update stores new properties and a new array holding the given
 * rows. Every read of BracingLegendData copies every row through Copy, and ListCount and each
 * GetEntry cell go through that read. Callers therefore never get the stored entries.
 */
using LormeNix.DisplayProperties;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.DisplayProperties;
using Daldaren.Serialization;
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using Daldaren.Settings;

namespace Daldaren.Entity
{
    [Serializable]
    class TrussWebBracingLegendList : MaterialListBase, ITrussWebBracingLegendList
    {
        private MaterialListProperties _properties;

        public MaterialListProperties Properties
        {
            get => _properties;
            set
            {
                // Builds a new MaterialListProperties from value instead of keeping the caller's
                // instance.
                _properties = new MaterialListProperties(value);
                // IsEmptyList is true only for a stored zero-length array, so a null array, before
                // any Update, still triggers Refresh here.
                if(!IsEmptyList)
                    Refresh();
            }
        }
        private ITrussWebBracingLegendData[] _webBracingLegendData;
        public ITrussWebBracingLegendData[] BracingLegendData
        {
            get
            {
                // Lazily swaps null for an empty array so the loop and ListCount work before
                // Update; a null array then yields zero rows.
                if (_webBracingLegendData == null)
                    _webBracingLegendData = new ITrussWebBracingLegendData[0];

                // With three stored rows, each read allocates a new three-slot array of fresh
                // copies, so filling a 3x2 table copies rows at least six times.
                var retVal = new ITrussWebBracingLegendData[_webBracingLegendData.Length];
                for (int i = 0; i < _webBracingLegendData.Length; i++)
                    retVal[i] = _webBracingLegendData[i].Copy();

                return retVal;
            }
        }
        public TrussWebBracingLegendList()
        {
        }

        /// <summary>
        /// The factory passes its creationID here, and it becomes the list's GroupingID.
        /// </summary>
        public TrussWebBracingLegendList(Guid creationID)
        {
            GroupingID = creationID;
        }

        protected override MaterialListPropertiesBase BaseProperties => _properties;

        /// <summary>
        /// The complement of Plan marks every view except plan as not valid for drawing.
        /// </summary>
        public override ViewType ViewsNotValidForDrawing
            => ~ViewType.Plan;

        protected override Mask MaterialListMask
            => Types.MaskDetail(FamilyType.MaterialList, MaterialListLineID.TrussWebBracingLegend);

        protected override string Title => EntityTypeName;

        /// <summary>
        /// Yields Description then PlanLabel, in declaration order, as the fixed header columns.
        /// </summary>
        protected override Enum[] HeaderTypes => new ArrayList(Enum.GetValues(typeof(LayoutTrussWebBracingLegendListHeaderType))).ToArray(typeof(Enum)) as Enum[];

        protected override bool UseDynamicHeaders => false;

        protected override int MaterialCount => 0;

        protected override string GetEntry(int row, Enum column)
        {
            // A row at or past ListCount, or a column from another enum, yields an empty string
            // instead of a lookup.
            if (row < ListCount && column is LayoutTrussWebBracingLegendListHeaderType)
            {
                return TrussWebBracingLegendListDataExtractor.GetStringData(BracingLegendData[row], (LayoutTrussWebBracingLegendListHeaderType)column);
            }
            return string.Empty;
        }
        protected override int ListCount
        {
            get
            {
                return BracingLegendData.Count();
            }
        }
        protected override OptiFont CellFont => Properties.Font;
        protected override OptiFont LayoutCellFont => Properties.LayoutFont;

        public override bool CleanUpAfterJobLoad(out bool delete)
        {
            return base.CleanUpAfterJobLoad(out delete);
        }
        public override OptiFont LayoutFont
        {
            get => Properties.LayoutFont;
            set => Properties.LayoutFont = value;
        }
        public override string EntityName => EntityTypeName;
        public override string EntityTypeName => Strings.Text(Strings.ID.MaterialList_Legend_WebBracingTitle);
        public override bool RegisterLocalMaskEnums()
        {
            Types.RegisterFamilyEnum(typeof(FamilyType));
            Types.RegisterEntityEnum(FamilyType.MaterialList, typeof(MaterialListLineID));
            // Black is registered as the default colour for the legend's MaterialList line ID.
            Types.RegisterDefaultColorStyle(FamilyType.MaterialList, MaterialListLineID.TrussWebBracingLegend, Color.Black, null);
            return true;
        }

        #region BinarySerializable

        public TrussWebBracingLegendList(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        #endregion

        private bool IsEmptyList => _webBracingLegendData?.Length == 0;
        public void Update(ITrussWebBracingLegendData[] legendData, MaterialListProperties props)
        {
            Properties = new MaterialListProperties(props);
            _webBracingLegendData = new ITrussWebBracingLegendData[legendData.Length];
            // Only the references are copied into a private array, so later changes to the
            // caller's array don't reach this list; a null legendData throws at Length.
            Array.Copy(legendData, _webBracingLegendData, legendData.Length);
        }
    }
}

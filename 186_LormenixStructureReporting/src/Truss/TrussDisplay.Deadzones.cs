/*
 * Declares three private option enums on the TrussDisplay partial class and defines
 * PrimitiveDeadzone, a rectangle boundary paired with the primitive and
 * ShiftablePrimitiveCollection it belongs to. PrimitiveDeadzone derives its orientation, a size
 * flag and a display label from the boundary and the collection. Its static DeadzonesToGP turns a
 * set of deadzones into one GroupPrimitive of red, diagonally hatched outlines, optionally with a
 * text label placed on each.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Xml.XPath;
using LormeNix.Structure.Reporting.Panel.CRIUtil;
using Daldaren.DevTools;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Structure.Reporting.MemberReport;
using LormeNix.Structure.Reporting.UI;
using Daldaren.Entity;
using Daldaren.EntityType.BusinessEntities;
using Daldaren.Geometry;
using Daldaren.Geometry.Objects.Collision;
using Daldaren.Images.ServiceInterfaces;
using Daldaren.Infrastructure.BC.SettingsManager;
using Daldaren.ModeledTruss.Interface;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Utilities;
using Daldaren.Utilities.Extensions.Collections.AdditionOverloads;
using Color = System.Drawing.Color;
using ICriSettingsManager = LormeNix.Reporting.ReportEngine.CustomReportItems.ICriSettingsManager;
using LormeNix.Structure.Reporting.Drawing.TrussFixedImageParameters.ServiceInterface;
using LormeNix.DisplayProperties.Entity;
using LormeNix.Foundation.Units.ServiceInterfaces;
using Daldaren.Geometry.Objects;
using static Daldaren.ServiceInterfaces.Types;
using KeyNotFoundException = System.Collections.Generic.KeyNotFoundException;
using Daldaren.Entity.ServiceInterfaces;
using LormeNix.Structure.Reporting.Interface;
using LormeNix.Common.ServiceInterfaces;
using LormeNix.Reporting.Settings.ServiceInterfaces.Entity;

namespace LormeNix.Structure.Reporting.Truss
{
	public partial class TrussDisplay : BaseCRI, ICriSettingsManager, IUsesUnitsConversion
    {
        #region members       
        private enum ScaleRectangleOption
        {
            Deflate = 0,
            Normal = 1,
            Inflate = 2,
        }

        /// <summary>
        /// The underlying values run from 4 to 8 rather than from 0, so casting a member to int
        /// yields those numbers directly.
        /// </summary>
        private enum FontSize
        {
            VerySmall = 4,
            Small = 5,
            Medium = 6,
            Large = 7,
            VeryLarge = 8,
        }

        private enum DeadzoneRectInflationMode
        {
            None = 0,
            Fixed = 1,
            Percentage = 2
        }

        #endregion
    }
    public class PrimitiveDeadzone
    {
        private string _label;
        public System.Drawing.RectangleF Boundary { get; set; }
        public Primitive Primitive { get; set; }
        public ShiftablePrimitiveCollection ShiftablePrimitiveCollection { get; set; }

        /// <summary>
        /// Only a strictly taller boundary counts as vertical, so a square such as 5x5 is treated
        /// as horizontal.
        /// </summary>
        public bool IsVertical => Boundary.Height > Boundary.Width;

        /// <summary>
        /// Compares the longer side against 3: a 2.9x1 boundary is small, while 3x1 is not.
        /// </summary>
        public bool IsSmall => Math.Max(Boundary.Height, Boundary.Width) < 3;

        /// <summary>
        /// Dereferences ShiftablePrimitiveCollection, so it needs that property set; the
        /// parameterless and boundary-only constructors leave it unassigned.
        /// </summary>
        public Enum MaskEnum => Daldaren.ServiceInterfaces.Types.LineIDOf(ShiftablePrimitiveCollection.ConsideredPrimitives.OverallMask);

        public string Label
        {
            // A non-empty explicit label always wins; otherwise one is built from the collection's
            // primitive type plus the mask name when there is one.
            get
            {
                if (!string.IsNullOrEmpty(_label))
                {
                    return _label;
                }

                var typeName = $"P:{ShiftablePrimitiveCollection.PrimitiveType.ToString()}";
                // Appending null to a string leaves it unchanged, so the mask part is dropped when
                // MaskEnum is null. For example, "P:Ab" plus "M:Cd" gives "P:AbM:Cd", which a
                // small boundary shortens to "PAMC".
                typeName += MaskEnum == null ? null : $"M:{MaskEnum.ToString()}";
                return IsSmall ? RemoveNonCapitalLetters(typeName) : typeName;
            }
            set
            {
                _label = value;
            }
        }

        public PrimitiveDeadzone()
        {
            this.Boundary = new RectangleF();
        }

        public PrimitiveDeadzone(RectangleF boundary)
        {
            this.Boundary = boundary;
        }

        public PrimitiveDeadzone(RectangleF boundary, ShiftablePrimitiveCollection shiftablePrimitiveCollection)
        {
            this.Boundary = boundary;
            this.ShiftablePrimitiveCollection = shiftablePrimitiveCollection;
        }

        public PrimitiveDeadzone(RectangleF boundary, Primitive primitive, ShiftablePrimitiveCollection shiftablePrimitiveCollection)
        {
            this.Boundary = boundary;
            this.Primitive = primitive;
            this.ShiftablePrimitiveCollection = shiftablePrimitiveCollection;
        }
        #region Helpers
        /// <summary>
        /// Keeps only the characters for which char.IsUpper is true, dropping lowercase letters,
        /// digits and punctuation, so "P:AbM:Cd" becomes "PAMC".
        /// </summary>
        public static string RemoveNonCapitalLetters(string inputString)
        {
            return new string(inputString.Where(char.IsUpper).ToArray());
        }

        /// <summary>
        /// Every outline and label shares the single mask built here, and the group is given that
        /// mask with a mask visibility check.
        /// </summary>
        public static GroupPrimitive DeadzonesToGP(IEnumerable<PrimitiveDeadzone> primitiveDeadzones, bool showDeadzoneLabels)
        {
            var imageMask = Daldaren.ServiceInterfaces.Types.MaskDetail(FamilyType.MemberProblems, TrussElevationLineID.ENGINEERING_CALLOUT);
            var gpDeadzones =
                new GroupPrimitive("Deadzones", new Guid("7EC9AD24-8619-4390-A979-9FEF11DB4AB5"),
                    Primitive.VisibilityCheckType.Mask) {Mask = imageMask};

            foreach (var pd in primitiveDeadzones)
            {
                var boundary = (FRect) pd.Boundary;
                // Lists the corners clockwise from top-left so the outlined polyline traces the
                // rectangle's edge.
                var points = new PointF[] {(PointF)boundary.TopLeft, boundary.TopRight, boundary.BottomRight, boundary.BottomLeft};
                const bool outline = true;
                var polyLine = new PolyLine(imageMask, points, outline, PolyLineHatchingStyle.DIAGONAL)
                {
                    ColorLineStyle = new ColorLineStyleInfo(Color.Transparent, Color.Red, 1, 0, null)
                };

                gpDeadzones.Primitives.Add(polyLine);

                if (showDeadzoneLabels)
                {
                    // Vertical labels are rotated 90 degrees and anchored at the bottom-left, or
                    // at the top-left when small. Horizontal labels sit at the top-left, or at the
                    // top-right when small.
                    var angle = pd.IsVertical ? 90f : 0f;
                    var point = pd.IsVertical ?  pd.IsSmall ? boundary.TopLeft : boundary.BottomLeft :
                        pd.IsSmall ? boundary.TopRight : boundary.TopLeft;

                    var textPrimitive = new TextString(imageMask, 1, point, pd.Label, angle);

                    gpDeadzones.Primitives.Add(textPrimitive);
                }
            }

            return gpDeadzones;
        }
        #endregion
        public override string ToString()
        {
            // Goes through the Label getter, so it has the same need for
            // ShiftablePrimitiveCollection when no explicit label is set.
            return string.Format("{0} - {1}", this.Label, this.Boundary);
        }

    }
}

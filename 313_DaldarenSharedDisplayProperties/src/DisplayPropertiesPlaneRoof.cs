/*
 * Presents a plane's properties as the roof variant of a displayable plane and adds a preview
 * sketch, derived copies and an exchange of pitch, heel height and overhang with external job
 * data. GetBaseProperties folds the overhang-end and heel detail display objects back into the
 * wrapped properties before returning them. GetDrawingBuffer builds a profile sketch: a vertical
 * pitch gets a marker and a vertical line; any other pitch gets a sloped line extended by the
 * overhang, a slope symbol from DrawSlopePrimitives, and two dimensions. CreateNewInstance copies
 * the properties, updates both detail sets on the copy and wraps the copy in a new roof object.
 * ExternalSetProperties assigns values in a fixed order because later assignments depend on
 * earlier ones.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using LormeNix.Defaults;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.Utilities;
using LormeNix.Engineering.BuildingCode;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.Foundation.Units;
using LormeNix.Settings;
using Daldaren.Geometry;
using Daldaren.Units.UnitDisplayTypes;
using Daldaren.ServiceInterfaces;
using Daldaren.Serialization;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.Graphics2D;
using Daldaren.Interfaces.Properties;
using Daldaren.Shared.Forms.DisplayPropertiesForms;
using Daldaren.Shared.Properties;
using Daldaren.Shared.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable()]
    public class DisplayPropertiesPlaneRoof : DisplayPropertiesPlane, IDisplayPropertiesPlaneRoofBase, IExternalIntegratedCommonJobProperties
    {
        #region Constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        public DisplayPropertiesPlaneRoof()
        {
            properties.Type = PlaneType.Roof;
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        public DisplayPropertiesPlaneRoof(PropertiesPlane p) : this(p, null) { }

        /// <summary>
        /// The base constructor runs first with the properties and building code, and the type is
        /// forced to Roof afterwards. The one-argument overload passes a null building code.
        /// </summary>
        public DisplayPropertiesPlaneRoof(PropertiesPlane p, IBuildingCode buildingCode)
            : base(p, buildingCode)
        {
            properties.Type = PlaneType.Roof;
        }

        #endregion

        #region DisplayProperties

        /// <summary>
        /// DisplayPropertyName
        /// </summary>
        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get
            {
                return "Roof";
            }
        }

        /// <summary>
        /// DisplayPropertyTypeName
        /// </summary>
        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get
            {
                return "Roof";
            }
        }
        #endregion
        #region GetBaseProperties

        public override PropertiesBase GetBaseProperties()
        {
            // When a detail display object is present, it is converted to its base properties and
            // stored on the wrapped properties, so the returned object carries edits made through
            // that nested display. A null detail leaves the stored value as it is.
            if (DisplayOverhangEndDetailProperties != null)
            {
                properties.OverhangEndDetailProperties = DisplayOverhangEndDetailProperties.GetBaseProperties();
            }

            if (DisplayHeelDetailProperties != null)
            {
                properties.HeelDetailProperties = DisplayHeelDetailProperties.GetBaseProperties();
            }

            // Type is set on every call, so the result is marked Roof even if the type was changed
            // after construction.
            properties.Type = PlaneType.Roof;

            return properties;
        }

        #endregion

        #region SettingDefaultCategory

        public override SettingCategory SettingDefaultCategory
        {
            get { return DefaultSettingCategories.Planes; }
        }

        #endregion

        public override IDrawingPrimitive GetDrawingBuffer()
        {
            DrawingBuffer buffer = new DrawingBuffer();

            // Six feet in internal units sets the horizontal reach of the sloped line in the
            // sketch.
            float overhangOffset = UnitsFactory.DefaultInstance.DistanceToInternal(6.0f, Daldaren.Shared.Units.LengthUnits.Feet);
            Mask drawingMask = Types.MaskDetail(FamilyType.Plane, AutoDimension.DimensionLineID.All);

            float overhangSymbolDim = Units.TolFourInchToInternal;
            // A pitch equal to pi/2 within the angle tolerance is a vertical plane. It is drawn as
            // a small square and a purple vertical line, because the other branch divides by the
            // cosine of the pitch, which is zero here.
            if (Properties.Pitch.IsEqual((float)(Math.PI / 2.0), Units.ToleranceAngle))
            {
                buffer.Add(new RectanglePrimitive(drawingMask, new PointF(0, overhangSymbolDim / 2.0f), new SizeF(overhangSymbolDim / 2.0f, overhangSymbolDim / 2.0f)));
                Line overhangLine = new Line(Mask.MinusOne, new PointF(), new PointF(0, overhangOffset));
                overhangLine.ColorLineStyle = new ColorLineStyleInfo(Color.FromArgb(128, 0, 128), Color.FromArgb(128, 0, 128), 2.0f, 1.0f, null);
                buffer.Add(overhangLine);
            }
            else
            {
                // The sloped line starts at x = 0 and y = heel height, and the heel and overhang
                // dimensions below are measured from that point.
                float heelHeight = Properties.HeelHeight;
                float cosPitch = (float)Math.Cos(properties.Pitch);
                LineEq lineEq = new LineEq(new FPoint(0, heelHeight), properties.Pitch);
                // Dividing by the cosine gives the length along the slope that covers six feet
                // horizontally. Math.Min caps this at twelve feet. For example, at 60 degrees the
                // cosine is 0.5, 6 / 0.5 = 12 feet, which equals the cap; any steeper pitch is
                // capped, so the line stays short as the cosine approaches zero.
                LineSeg lineSeg = lineEq.GetASegment(new FPoint(0.0f, heelHeight), Math.Min(overhangOffset / cosPitch, overhangOffset * 2.0f));

                buffer.Add(DrawSlopePrimitives(drawingMask));

                // The start is pushed back by the overhang measured along the slope, so the
                // horizontal projection of the added part equals the overhang. For example, a
                // 2-foot overhang with a cosine of 0.8 adds 2.5 feet of line.
                lineSeg = lineSeg.ExtendStartByLength(properties.Overhang / cosPitch);
                Line overhangLine = new Line(Mask.Zero, lineSeg.StartPoint, lineSeg.EndPoint);
                overhangLine.ColorLineStyle = new ColorLineStyleInfo(Color.Blue, Color.Blue, 2.0f, 1.0f, null);
                buffer.Add(overhangLine);

                // Dimensions the heel height as a vertical span from 0 to HeelHeight at x = half
                // the four-inch symbol size, with text one third of the default height.
                buffer.Add(DrawingPrimitiveUtility.CreateDimensions(drawingMask, overhangSymbolDim, TextString.DefaultHeight / 3, TextJustificationStyles.Center, TextVerticalJustificationStyles.Center, new PointF[] { new PointF(overhangSymbolDim / 2, 0), new PointF(overhangSymbolDim / 2, heelHeight) }));

                // Dimensions the overhang horizontally from x = -Overhang to 0, raised half the
                // symbol size above the heel point, which matches the side to which the start was
                // extended.
                buffer.Add(DrawingPrimitiveUtility.CreateDimensions(drawingMask, TextJustificationStyles.Center, TextVerticalJustificationStyles.Center, new PointF[] { new PointF(-properties.Overhang, heelHeight + overhangSymbolDim / 2), new PointF(0, heelHeight + overhangSymbolDim / 2) }));
            }

            return buffer;
        }

        /// <summary>
        /// Builds the slope symbol as one group drawn with the given mask. If the displayed pitch
        /// string contains '/', it is drawn as a right-angle pair of legs labelled with the two
        /// numbers. Otherwise it is drawn as an arc spanning the pitch angle, labelled with the
        /// whole string.
        /// </summary>
        private GroupPrimitive DrawSlopePrimitives(Mask mask)
        {
            GroupPrimitive group = new GroupPrimitive(Guid.Empty, Primitive.VisibilityCheckType.OrMask);

            float dimLength = UnitsFactory.DefaultInstance.DistanceToInternal(1.0f, Daldaren.Shared.Units.LengthUnits.Feet);
            float fontHeight = TextString.DefaultHeight / 2;
            PointF p1 = new PointF(0, Properties.HeelHeight);
            string slopeString = UnitsFactory.DefaultInstance.InternalToDisplayString(properties.Pitch, Daldaren.Shared.Units.Type.Slope, true);

            if (slopeString.Contains("/"))
            {
                // The corner of the legs is the end of a two-foot segment along the slope from the
                // heel point, offset by four inches with ParallelDis so that the symbol is set off
                // from the roof line.
                FPoint p2 = new LineEq(p1, properties.Pitch).GetASegment(p1, dimLength * 2).ParallelDis(Units.TolFourInchToInternal).EndPoint;

                // Index 0 becomes the vertical leg and index 1 the horizontal leg, both read as
                // inches. For example, "4/12" gives a 12-inch horizontal leg and a 4-inch vertical
                // leg. float.Parse throws if either part is not a plain number.
                string[] splitSlope = slopeString.Split('/');
                float bottomLength = UnitsFactory.DefaultInstance.DistanceToInternal(float.Parse(splitSlope[1]), Daldaren.Shared.Units.LengthUnits.Inches);
                // The vertical leg is capped at the horizontal leg's length. For example, "16/12"
                // draws a 12-inch vertical leg while its label still reads 16.
                float sideLength = Math.Min(UnitsFactory.DefaultInstance.DistanceToInternal(float.Parse(splitSlope[0]), Daldaren.Shared.Units.LengthUnits.Inches), bottomLength);

                // The horizontal leg runs from the corner back by bottomLength, and the vertical
                // leg then drops sideLength from its far end.
                Line slopeLine = new Line(mask, new PointF(p2.X, p2.Y), new PointF(p2.X - bottomLength, p2.Y));
                group.Primitives.Add(slopeLine);

                slopeLine = new Line(mask, new PointF(p2.X - bottomLength, p2.Y), new PointF(p2.X - bottomLength, p2.Y - sideLength));
                group.Primitives.Add(slopeLine);

                // The rise label is right-justified half an inch beyond the vertical leg and
                // centred on the leg's midpoint.
                TextString text = new TextString(mask, fontHeight, new PointF(p2.X - bottomLength - Units.TolHalfInchToInternal, p2.Y - sideLength / 2), splitSlope[0], 0f, FontStyle.Regular, TextJustificationStyles.Right, true);
                text.VerticalAlignment = TextVerticalJustificationStyles.Center;
                group.Primitives.Add(text);

                // The run label is centred on the horizontal leg's midpoint, and its top is
                // aligned to that point.
                text = new TextString(mask, fontHeight, new PointF(p2.X - bottomLength / 2, p2.Y), splitSlope[1], 0f, FontStyle.Regular, TextJustificationStyles.Center, true);
                text.VerticalAlignment = TextVerticalJustificationStyles.Top;
                group.Primitives.Add(text);
            }
            else
            {
                // The label sits on the line that bisects the pitch angle, four inches beyond the
                // arc radius, so it falls in the middle of the arc's sweep.
                LineEq heelHeightLineEq = new LineEq(p1, properties.Pitch / 2);
                FPoint p2 = heelHeightLineEq.GetASegment(p1, dimLength + Units.TolFourInchToInternal).EndPoint;

                // 57.295776 is 180/pi, which converts the pitch from radians to degrees for a
                // sweep starting at 0.
                Arc arc = new Arc(mask, p1, dimLength, 0, properties.Pitch * 57.295776f);
                group.Primitives.Add(arc);

                TextString slopeText = new TextString(mask, fontHeight, (PointF)p2, slopeString, 0);
                group.Primitives.Add(slopeText);
            }
            return group;
        }
        #region SettingsID

        /// <summary>
        /// ID that uniquely identifies the DisplayableProperties class
        /// </summary>
        [Browsable(false)]
        public Guid SettingsID
        {
            // A new Guid is parsed from the same constant on each read, so every instance reports
            // the same identifier.
            get { return new Guid("1A8B61BE-EED9-45d3-8A32-B4EC6B4E5235"); }
        }
        #endregion

        #region IDisplayPropertiesPlaneRoof Members

        #region CreateNewInstance

        /// <summary>
        /// Works on a copy, so this plane's properties are not changed. Each non-null detail set on
        /// the copy is updated with the overhang type, vertical offset and heel reduction method.
        /// The returned object has no building code and has ViewedAsProperties set to false.
        /// </summary>
        public IDisplayPropertiesPlaneRoofBase CreateNewInstance(OverhangTypes overhangType, float verticalOffset, HeelReductionMethod heelReductionType)
        {
            PropertiesPlane copyProperties = properties.CreateCopy();
            PropertiesBase overhangEndDetailProperties = copyProperties.OverhangEndDetailProperties;
            if (overhangEndDetailProperties != null)
            {
                (overhangEndDetailProperties as IRoofDetailProperties).UpdateRoofDetailProperties(overhangType, verticalOffset, heelReductionType);
            }

            PropertiesBase heelDetailProperties = copyProperties.HeelDetailProperties;
            if (heelDetailProperties != null)
            {
                (heelDetailProperties as IRoofDetailProperties).UpdateRoofDetailProperties(overhangType, verticalOffset, heelReductionType);
            }

            DisplayPropertiesPlaneRoof roofAnalysisPlane = new DisplayPropertiesPlaneRoof(copyProperties);
            roofAnalysisPlane.ViewedAsProperties = false;
            return roofAnalysisPlane;
        }
        #endregion

        #endregion

        #region IExternalIntegratedCommonJobProperties Members

        #region ExternalSetProperties
        /// <summary>
        /// Each group runs in its own try block, so an exception is stored in the results and later
        /// groups still run. Inputs that are null are skipped. Each assignment that succeeds adds
        /// the localized name read from that property's LocDisplayNameAttribute to the results.
        /// </summary>
        public ExternalIntegratedPropertiesAssignmentResultCollection ExternalSetProperties(ExternalIntegratedJobPropertiesData externalJobProperties)
        {
            ExternalIntegratedPropertiesAssignmentResultCollection results = new ExternalIntegratedPropertiesAssignmentResultCollection();
            try
            {
                if (externalJobProperties.RoofPlanePitch != null)
                {
                    DisplayPitch = (Slope)externalJobProperties.RoofPlanePitch;
                    string propName = ((LocDisplayNameAttribute)TypeDescriptor.GetProperties(this)["DisplayPitch"].Attributes[typeof(LocDisplayNameAttribute)]).Name;
                    results.EnqueueResult(propName);
                }
            }
            catch (Exception ex)
            {
                results.EnqueueResult(ex);
            }

            //We must assign proper dependent value here so the dependent check below does not fail
            try
            {
                if (externalJobProperties.RoofHeelHeight != null)
                {
                    // The heel offset method is set to constant height, and the heel depth picker
                    // is set to its last entry, before the heel height is written. Each change is
                    // made on a new helper built from the current value, and the helper is then
                    // assigned back.
                    VerticalOffsetHelper heelOffset = new VerticalOffsetHelper(DisplayHeelOffsetMethod);
                    heelOffset.Value = eHeelOffsetMethod.ConstantHeight;
                    DisplayHeelOffsetMethod = heelOffset;
                    string propName = ((LocDisplayNameAttribute)TypeDescriptor.GetProperties(this)["DisplayHeelOffsetMethod"].Attributes[typeof(LocDisplayNameAttribute)]).Name;
                    results.EnqueueResult(propName);

                    MaterialDepthPicker depth = new MaterialDepthPicker(DisplayHeel);
                    depth.ContainedMaterialDepthSelection.SelectedIndex = DisplayHeel.ContainedMaterialDepthSelection.Count - 1;
                    DisplayHeel = depth;
                    propName = ((LocDisplayNameAttribute)TypeDescriptor.GetProperties(this)["DisplayHeel"].Attributes[typeof(LocDisplayNameAttribute)]).Name;
                    results.EnqueueResult(propName);

                    DisplayHeelHeightDepth = ((Distance)externalJobProperties.RoofHeelHeight);
                    propName = ((LocDisplayNameAttribute)TypeDescriptor.GetProperties(this)["DisplayHeelHeightDepth"].Attributes[typeof(LocDisplayNameAttribute)]).Name;
                    results.EnqueueResult(propName);
                }
            }
            catch (Exception ex)
            {
                results.EnqueueResult(ex);
            }

            //This MUST remain the last attempted property assignment, as it depends on other property values being present
            try
            {
                if (externalJobProperties.RoofOverhang != null)
                {
                    // The defining-edge flag is switched on before the overhang is written. This
                    // is the last group because its assignments rely on the pitch and heel values
                    // set above.
                    DisplayHasDefiningEdgeRoof = new YesNo(true);
                    string propName = ((LocDisplayNameAttribute)TypeDescriptor.GetProperties(this)["DisplayHasDefiningEdgeRoof"].Attributes[typeof(LocDisplayNameAttribute)]).Name;
                    results.EnqueueResult(propName);

                    DisplayOverhang = ((Distance)externalJobProperties.RoofOverhang);
                    propName = ((LocDisplayNameAttribute)TypeDescriptor.GetProperties(this)["DisplayOverhang"].Attributes[typeof(LocDisplayNameAttribute)]).Name;
                    results.EnqueueResult(propName);
                }
            }
            catch (Exception ex)
            {
                results.EnqueueResult(ex);
            }

            return results;
        }
        #endregion


        #region ExternalGetProperties

        /// <summary>
        /// Returns the current pitch, heel height and overhang, cast to the same Slope and Distance
        /// types that ExternalSetProperties casts its inputs to.
        /// </summary>
        public ExternalIntegratedJobPropertiesData ExternalGetProperties()
        {
            return new ExternalIntegratedJobPropertiesData()
            {
                RoofPlanePitch = (Slope)DisplayPitch,
                RoofHeelHeight = (Distance)DisplayHeelHeightDepth,
                RoofOverhang = (Distance)DisplayOverhang
            };
        }
        #endregion
        #endregion
    }
}

/*
 * Holds the projection view's nested helper types. SliderTool is a floating window whose trackbar
 * drives the clip volume's active clipping position through parentView.clipVolume: it reads
 * ActiveClippingMinimum and ActiveClippingMaximum, writes ClipActive and then calls Render.
 * ClipVolume maps the active plane normal to faces of its initial bounds and builds line and
 * triangle batches for the clip box. SetCameraDirection calls TriggerActivePlaneChanged when that
 * normal changes, and the slider listens to ActivePlaneChanged to recompute its position and
 * caption. ProjectionViewInputTransformer converts between 2D surface points in a local frame and
 * world points, recomputing cached rotations only after a SetLocalView call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Daldaren.Drawing;
using Daldaren.Interfaces;
using Daldaren.LicenseSecurity;
using Daldaren.ManagementApp.Interfaces;
using Daldaren.PropertyGridWindow;
using Daldaren.Reporting.Utilities;
using Daldaren.Reporting.Utilities.ReportComponents;
using Daldaren.ReportingService.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.Graphics3D;
using Daldaren.Shared.IO.Guideline;
using Daldaren.Shared.Structure;
using Daldaren.Shared.Structure.Events;
using Daldaren.Shared.Structure.Visitors;
using Daldaren.Structure.Utilities;
using Daldaren.Utilities;
using static Daldaren.Utilities.WindowSaver;

namespace Daldaren.UI
{
    using Math = System.Math; // parts 185/186 hold a namespace Daldaren.Math, which would hide System.Math here
    using Units = Daldaren.Shared.Units; // part 318's namespace Daldaren.Units would hide the class here
    public partial class ProjectionView : DrawingView, IRegisterWindow, IDebugConsoleObject
    {
        /// <summary>
        /// Tool window owned by the view, holding a vertical trackbar fixed to 0..255 that maps
        /// linearly onto the span between ActiveClippingMinimum and ActiveClippingMaximum. It
        /// follows the view's moves and resizes, and it is top-level only while the view is active.
        /// Closing it unsubscribes its handlers and switches VolumeClipEnable off.
        /// </summary>
        internal class SliderTool : Form
        {
            private ProjectionView parentView;

            private TrackBar trackBar;

            /// <summary>
            /// Remembers the exact form whose Move event was hooked, so the unhook in
            /// HookupParentEvents reaches that form even if parentView.ParentForm has since changed
            /// or become null.
            /// </summary>
            private Form subscribedParentForm;

            /// <summary>
            /// True only inside UpdateTrackBarParameters, so the slider's own writes to
            /// trackBar.Value do not flow back into ClipActive and trigger a render.
            /// </summary>
            private bool disableValueChanged;

            /// <summary>
            /// The setter ignores values outside Minimum..Maximum instead of passing them to
            /// TrackBar.Value, which would throw. An accepted value raises ValueChanged, which
            /// updates ClipActive and renders unless the guard is set.
            /// </summary>
            public int TrackBarValue
            {
                get
                {
                    return trackBar.Value;
                }
                set
                {
                    if (value >= trackBar.Minimum && value <= trackBar.Maximum)
                    {
                        trackBar.Value = value;
                    }
                }
            }

            public SliderTool(string captionText, ProjectionView parentView)
            {
                Text = captionText;
                this.parentView = parentView;
                HookupParentEvents(addEvents: true);
                FormBorderStyle = FormBorderStyle.FixedToolWindow;
                StartPosition = FormStartPosition.Manual;
                ShowInTaskbar = false;
                Owner = parentView;
                Width = GridLineCountMax;
                Height = 240;
                trackBar = new TrackBar();
                trackBar.Orientation = Orientation.Vertical;
                trackBar.Dock = DockStyle.Fill;
                trackBar.TickStyle = TickStyle.Both;
                Controls.Add(trackBar);
                // Subscribed before UpdateTrackBarParameters sets the first value; the
                // disableValueChanged guard keeps that initial write from changing ClipActive.
                trackBar.ValueChanged += ValueChanged;
                UpdateTrackBarParameters();
                // Places the tool at the view's top-right corner; the Move and Resize handlers
                // call the same method to keep it there.
                SetWindowLocation();
            }

            /// <summary>
            /// Called with true once in the constructor and with false in OnClosed; the two
            /// branches must stay symmetric so no handler outlives the form. The outer form's Move
            /// is hooked as well because moving that form shifts the view on screen without raising
            /// the view's own Move.
            /// </summary>
            private void HookupParentEvents(bool addEvents)
            {
                if (addEvents)
                {
                    parentView.clipVolume.ActivePlaneChanged += ActivePlaneChanged;
                    parentView.Activated += ParentViewActivated;
                    parentView.Deactivate += ParentViewDeactivated;
                    parentView.Move += ParentViewMove;
                    parentView.Resize += ParentViewResize;
                    if (parentView.ParentForm != null)
                    {
                        parentView.ParentForm.Move += ParentViewMove;
                        subscribedParentForm = parentView.ParentForm;
                    }
                }
                else
                {
                    parentView.clipVolume.ActivePlaneChanged -= ActivePlaneChanged;
                    parentView.Activated -= ParentViewActivated;
                    parentView.Deactivate -= ParentViewDeactivated;
                    parentView.Move -= ParentViewMove;
                    parentView.Resize -= ParentViewResize;
                    if (subscribedParentForm != null)
                    {
                        subscribedParentForm.Move -= ParentViewMove;
                    }
                }
            }

            private void SetWindowLocation()
            {
                // Location is in the parent's client coordinates, so it is converted to screen
                // coordinates through the parent; with no parent, the view itself does the
                // conversion.
                Point point = (parentView.Parent != null ? parentView.Parent : parentView).PointToScreen(parentView.Location);
                int num = 10;
                // The tool sits 10 pixels in from the view's right edge and below one caption
                // height. Example: screen point (100, 50), view width 800, frame border 4, caption
                // 23 gives X = 100 + 800 − Width − 4 − 10 and Y = 50 + 23 + 10 = 83.
                Location = new Point(point.X + parentView.Width - Width - SystemInformation.FrameBorderSize.Width - num, point.Y + SystemInformation.CaptionHeight + num);
            }

            private void UpdateTrackBarParameters()
            {
                // The range is reset on every call, so positions are always in 0..255 whatever the
                // clipping span is.
                trackBar.SetRange(0, 255);
                trackBar.TickFrequency = 5;
                trackBar.SmallChange = 1;
                trackBar.LargeChange = 5;
                float activeClippingMinimum = parentView.clipVolume.ActiveClippingMinimum;
                float num = parentView.clipVolume.ActiveClippingMaximum - activeClippingMinimum;
                float clipActive = parentView.clipVolume.ClipActive;
                // The caption shows the absolute span scaled by 12/255 to one decimal, followed by
                // a double-quote mark. Example: a span of −510 gives 510 / 255 * 12 = 24.0".
                Text = $"{Math.Abs(num / 255f * 12f):F1}\"";
                disableValueChanged = true;
                // A zero span (minimum equal to maximum) places the slider at 0. Example: minimum
                // 0, maximum 100, ClipActive 25 gives 25 / 100 * 255 = 63.
                trackBar.Value = (num != 0f) ? (int)((clipActive - activeClippingMinimum) / num * 255f) : 0;
                disableValueChanged = false;
            }

            /// <summary>
            /// The minimum and maximum depend on the active plane normal, so the slider position
            /// and caption are rebuilt whenever that plane changes.
            /// </summary>
            private void ActivePlaneChanged(object sender, EventArgs e)
            {
                UpdateTrackBarParameters();
            }

            /// <summary>
            /// This is the inverse of the mapping in UpdateTrackBarParameters. Example: minimum 0,
            /// maximum 100 and value 63 give 63 / 255 * 100 ≈ 24.7, so ClipActive 25 does not
            /// survive the round trip exactly because the forward cast truncates.
            /// </summary>
            private void ValueChanged(object sender, EventArgs e)
            {
                if (!disableValueChanged)
                {
                    float activeClippingMinimum = parentView.clipVolume.ActiveClippingMinimum;
                    float num = parentView.clipVolume.ActiveClippingMaximum - activeClippingMinimum;
                    parentView.clipVolume.ClipActive = (float)trackBar.Value / 255f * num + activeClippingMinimum;
                    parentView.Render();
                }
            }

            /// <summary>
            /// While the view is active the tool is a top-level window, so it can stay visible
            /// above the view.
            /// </summary>
            private void ParentViewActivated(object sender, EventArgs e)
            {
                TopLevel = true;
            }

            private void ParentViewDeactivated(object sender, EventArgs e)
            {
                TopLevel = false;
            }

            private void ParentViewMove(object sender, EventArgs e)
            {
                SetWindowLocation();
            }

            private void ParentViewResize(object sender, EventArgs e)
            {
                SetWindowLocation();
            }

            /// <summary>
            /// Unhooks before base.OnClosed so that no view or clip volume event can call into the
            /// closed form; disabling volume clipping ties the clip feature's life to this window.
            /// </summary>
            protected override void OnClosed(EventArgs e)
            {
                HookupParentEvents(addEvents: false);
                parentView.VolumeClipEnable = false;
                base.OnClosed(e);
            }
        }

        public partial class ClipVolume
        {
            private bool clipDraw = true;

            /// <summary>
            /// The box whose faces ActiveClippingMinimum, ActiveClippingMaximum and GetBoundsOffset
            /// read; it starts as CubeF.Empty.
            /// </summary>
            private CubeF initBounds = CubeF.Empty;

            /// <summary>
            /// Its center feeds GetClipBoundsTranslation and GetBoundsOffset.
            /// </summary>
            private CubeF clipBounds = CubeF.Empty;

            /// <summary>
            /// Used only to look up drawing colors in InitColorSettings; excluded from
            /// serialization.
            /// </summary>
            [NonSerialized]
            private Mask DefaultHandleMask = Types.MaskDetail(FamilyType.Invalid, SectionCutLineID.Line);

            [NonSerialized]
            private Mask ActiveHandleMask = Types.MaskDetail(FamilyType.Invalid, SectionCutLineID.LineActive);

            /// <summary>
            /// These defaults are used until InitColorSettings replaces them with the colors looked
            /// up for the two masks.
            /// </summary>
            private Color lineColor = Color.Blue;

            private Color lineColorActive = Color.Orange;

            /// <summary>
            /// Picks a face of initBounds from the first nonzero component of the active plane
            /// normal, checked in X, Y, Z order: a positive value gives Right, Bottom or Back, and
            /// a negative value gives Left, Top or Front. Example: normal (0, −1, 0) gives Top. A
            /// zero normal falls through to the Z test and gives Back.
            /// </summary>
            public float ActiveClippingMinimum
            {
                get
                {
                    Vector3DStruct activePlaneNormal = GetActivePlaneNormal();
                    if (activePlaneNormal.X != 0f)
                    {
                        if (!(activePlaneNormal.X < 0f))
                        {
                            return initBounds.Right;
                        }
                        return initBounds.Left;
                    }
                    if (activePlaneNormal.Y != 0f)
                    {
                        if (!(activePlaneNormal.Y < 0f))
                        {
                            return initBounds.Bottom;
                        }
                        return initBounds.Top;
                    }
                    if (!(activePlaneNormal.Z < 0f))
                    {
                        return initBounds.Back;
                    }
                    return initBounds.Front;
                }
            }

            /// <summary>
            /// Returns the face opposite to ActiveClippingMinimum for the same normal; for normal
            /// (1, 0, 0) that is Left against Right. The span, maximum minus minimum, can therefore
            /// be negative depending on how initBounds orders its faces, and the slider caption
            /// takes its absolute value.
            /// </summary>
            public float ActiveClippingMaximum
            {
                get
                {
                    Vector3DStruct activePlaneNormal = GetActivePlaneNormal();
                    if (activePlaneNormal.X != 0f)
                    {
                        if (!(activePlaneNormal.X < 0f))
                        {
                            return initBounds.Left;
                        }
                        return initBounds.Right;
                    }
                    if (activePlaneNormal.Y != 0f)
                    {
                        if (!(activePlaneNormal.Y < 0f))
                        {
                            return initBounds.Top;
                        }
                        return initBounds.Bottom;
                    }
                    if (!(activePlaneNormal.Z < 0f))
                    {
                        return initBounds.Front;
                    }
                    return initBounds.Back;
                }
            }

            /// <summary>
            /// Stores the direction reversed and normalized before the active plane normal is read.
            /// The change trigger fires only when the normal differs from lastActivePlaneNormal, so
            /// repeated calls with a steady camera raise nothing.
            /// </summary>
            public void SetCameraDirection(Vector3DStruct cameraDirection)
            {
                invCameraDir = Vector3DStruct.Normalize(-cameraDirection);
                Vector3DStruct activePlaneNormal = GetActivePlaneNormal();
                if (!activePlaneNormal.Equals(lastActivePlaneNormal))
                {
                    lastActivePlaneNormal = activePlaneNormal;
                    TriggerActivePlaneChanged();
                }
            }

            /// <summary>
            /// The negated center of clipBounds; adding it moves the clip box center to the origin.
            /// </summary>
            public Vector3DStruct GetClipBoundsTranslation()
            {
                return -clipBounds.Center;
            }

            /// <summary>
            /// Works out to clipCenter − initCenter. Example: initial center (0, 0, 0) and clip
            /// center (5, 0, 0) give (5, 0, 0).
            /// </summary>
            public Vector3DStruct GetBoundsOffset()
            {
                Vector3DStruct vector = -clipBounds.Center;
                return Vector3DStruct.Subtract(-initBounds.Center, vector);
            }

            public void InitColorSettings()
            {
                RuntimeDrawingData runtimeDrawingData = RuntimeDrawingDataManager.GetRuntimeDrawingData(DefaultHandleMask);
                lineColor = runtimeDrawingData.Color;
                runtimeDrawingData = RuntimeDrawingDataManager.GetRuntimeDrawingData(ActiveHandleMask);
                lineColorActive = runtimeDrawingData.Color;
            }

            /// <summary>
            /// Walks the three axes (i) and, for each, the four box edges parallel to it (k),
            /// giving 12 lines. Each edge also gets one triangle at each end, for 24 triangles;
            /// these match the capacities passed to the batches. An edge or triangle takes the
            /// active color when IsActiveEdge holds for its endpoints.
            /// </summary>
            public RendererPrimitiveBatch[] GetVolumePrimitives()
            {
                RendererPrimitiveBatch rendererPrimitiveBatch = new RendererPrimitiveBatch(RendererPrimitiveTypes.Lines, RendererPrimitiveBatchFlags.None, 12);
                RendererPrimitiveBatch rendererPrimitiveBatch2 = new RendererPrimitiveBatch(RendererPrimitiveTypes.TriangleList, RendererPrimitiveBatchFlags.None, 24);
                float num = UnitsFactory.DefaultInstance.DistanceToInternal(3f, Units.LengthUnits.Inches);
                float[] array = new float[3];
                for (int i = 0; i < 3; i++)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        // array becomes the unit vector of axis i, for example (0, 1, 0) when i is
                        // 1.
                        array[j] = ((i == j) ? 1f : 0f);
                    }
                    for (int k = 0; k < 4; k++)
                    {
                        // For k = 0..3 the sign pairs (num2, num3) are (1, 1), (1, −1), (−1, −1),
                        // (−1, 1), which selects each of the four edges parallel to axis i once.
                        float num2 = ((k / 2 == 0) ? 1f : (-1f));
                        float num3 = ((k % 3 == 0) ? 1f : (-1f));
                        Vector3DStruct[] array2;
                        // The nonzero entry of array marks the edge's axis; its two endpoints take
                        // −1 and +1 on that axis, and the two sign values fix the other
                        // coordinates through GetBoundsVertex.
                        if (array[0] != 0f)
                        {
                            array2 = new Vector3DStruct[2]
                            {
                                GetBoundsVertex(0f - array[0], num2, num3),
                                GetBoundsVertex(array[0], num2, num3)
                            };
                        }
                        else if (array[1] != 0f)
                        {
                            array2 = new Vector3DStruct[2]
                            {
                                GetBoundsVertex(num2, 0f - array[1], num3),
                                GetBoundsVertex(num2, array[1], num3)
                            };
                        }
                        else
                        {
                            array2 = new Vector3DStruct[2]
                            {
                                GetBoundsVertex(num2, num3, 0f - array[2]),
                                GetBoundsVertex(num2, num3, array[2])
                            };
                        }
                        bool isActiveEdge = IsActiveEdge(array2[0], array2[1]);
                        rendererPrimitiveBatch.AddLine(array2[0], array2[1], isActiveEdge ? lineColorActive : lineColor);
                        // The signs become offsets of 3 inches converted to internal units, which
                        // sets the size of the end triangles.
                        num2 *= num;
                        num3 *= num;
                        float num4;
                        // w takes num3 for axis 0, −num2 for axis 1 and −num3 for axis 2, while w2
                        // takes num3 for axis 1 and −num2 otherwise. Example: i = 0, k = 0 gives w
                        // = num and w2 = −num.
                        switch (i)
                        {
                            default:
                                num4 = 0f - num3;
                                break;
                            case 0:
                                num4 = num3;
                                break;
                            case 1:
                                num4 = 0f - num2;
                                break;
                        }
                        float w = num4;
                        float z;
                        switch (i)
                        {
                            default:
                                z = 0f - num2;
                                break;
                            case 1:
                                z = num3;
                                break;
                        }
                        float w2 = z;
                        Vector3DStruct vector3DStruct = new Vector3DStruct(array[0], array[1], array[2]);
                        // Cyclically shifting the axis vector gives two offsets at right angles to
                        // the edge. For axis (1, 0, 0), vector3DStruct2 is (0, 0, w) and
                        // vector3DStruct3 is (0, w2, 0).
                        Vector3DStruct vector3DStruct2 = new Vector3DStruct(vector3DStruct.Y * w, vector3DStruct.Z * w, vector3DStruct.X * w);
                        Vector3DStruct vector3DStruct3 = new Vector3DStruct(vector3DStruct.Z * w2, vector3DStruct.X * w2, vector3DStruct.Y * w2);
                        Vector3DStruct vector3DStruct4 = Vector3DStruct.Add(array2[0], vector3DStruct2);
                        Vector3DStruct vector3DStruct5 = Vector3DStruct.Add(array2[0], vector3DStruct3);
                        Color color = (IsActiveEdge(vector3DStruct4, vector3DStruct5) ? lineColorActive : lineColor);
                        // The triangle at the edge's start uses the axis vector as its fourth
                        // argument, and the triangle at the end uses the negated vector. Each
                        // triangle's color is judged from its two offset corners, not from the
                        // edge itself.
                        rendererPrimitiveBatch2.AddTriangle(array2[0], vector3DStruct4, vector3DStruct5, vector3DStruct, color);
                        vector3DStruct4 = Vector3DStruct.Add(array2[1], vector3DStruct2);
                        vector3DStruct5 = Vector3DStruct.Add(array2[1], vector3DStruct3);
                        color = (IsActiveEdge(vector3DStruct4, vector3DStruct5) ? lineColorActive : lineColor);
                        rendererPrimitiveBatch2.AddTriangle(array2[1], vector3DStruct4, vector3DStruct5, -vector3DStruct, color);
                    }
                }
                return new RendererPrimitiveBatch[2] { rendererPrimitiveBatch, rendererPrimitiveBatch2 };
            }

            /// <summary>
            /// Each sign picks a clip face, with zero counting as positive: x picks ClipLeft or
            /// ClipRight, y picks ClipFront or ClipBack, and z picks ClipBottom or ClipTop.
            /// </summary>
            private Vector3DStruct GetBoundsVertex(float x, float y, float z)
            {
                return new Vector3DStruct(x < 0f ? ClipLeft : ClipRight, y < 0f ? ClipFront : ClipBack, z < 0f ? ClipBottom : ClipTop);
            }

            /// <summary>
            /// Finds the dominant component of invCameraDir, with ties going to X, then Y, then Z.
            /// An edge is active only when both points share that coordinate and it equals the
            /// bounds vertex chosen by invCameraDir's signs, with Z's sign reversed. Example: (0.9,
            /// 0.1, 0.4) makes X dominant and picks ClipRight, so only edges lying at X = ClipRight
            /// are active. A zero vector takes the X branch.
            /// </summary>
            private bool IsActiveEdge(Vector3DStruct p1, Vector3DStruct p2)
            {
                bool result = false;
                Vector3DStruct boundsVertex = GetBoundsVertex(invCameraDir.X, invCameraDir.Y, 0f - invCameraDir.Z);
                if (Math.Abs(invCameraDir.X) >= Math.Abs(invCameraDir.Y) && Math.Abs(invCameraDir.X) >= Math.Abs(invCameraDir.Z))
                {
                    if (p1.X == p2.X)
                    {
                        result |= boundsVertex.X == p1.X;
                    }
                }
                else if (Math.Abs(invCameraDir.Y) >= Math.Abs(invCameraDir.X) && Math.Abs(invCameraDir.Y) >= Math.Abs(invCameraDir.Z))
                {
                    if (p1.Y == p2.Y)
                    {
                        result |= boundsVertex.Y == p1.Y;
                    }
                }
                else if (Math.Abs(invCameraDir.Z) >= Math.Abs(invCameraDir.X) && Math.Abs(invCameraDir.Z) >= Math.Abs(invCameraDir.Y) && p1.Z == p2.Z)
                {
                    result |= boundsVertex.Z == p1.Z;
                }
                return result;
            }
        }

        /// <summary>
        /// Orders by sort first, then by text for equal sort values. Comparing with any object that
        /// is not a ContextSelectionItem returns 0.
        /// </summary>
        private struct ContextSelectionItem : IComparable
        {
            public string text;

            public Guid id;

            public int sort;

            public bool selected;

            public string iconName;

            public ContextSelectionItem(string text, Guid id, int sort, bool selected, string iconName)
            {
                this.text = text;
                this.id = id;
                this.sort = sort;
                this.selected = selected;
                this.iconName = iconName;
            }

            public int CompareTo(object obj)
            {
                if (obj is ContextSelectionItem)
                {
                    ContextSelectionItem contextSelectionItem = (ContextSelectionItem)obj;
                    if (sort == contextSelectionItem.sort)
                    {
                        return text.CompareTo(contextSelectionItem.text);
                    }
                    return sort.CompareTo(contextSelectionItem.sort);
                }
                return 0;
            }
        }

        /// <summary>
        /// A surface normal with optional face vertices and a name. The normal-only constructor
        /// leaves the points and name null; the two face constructors set the type to Face and take
        /// the name from parentGroup when it is given.
        /// </summary>
        private class InputSurfaceDef
        {
            private Vector3DStruct normal;

            private Vector3DStruct[] srcFacePoints;

            private string surfaceName;

            private CursorContraintSetType surfaceType;

            public Vector3DStruct Normal
            {
                get
                {
                    return normal;
                }
                set
                {
                    normal = value;
                }
            }

            public Vector3DStruct[] SourceFacePoints
            {
                get
                {
                    return srcFacePoints;
                }
                set
                {
                    srcFacePoints = value;
                }
            }

            public string SurfaceName
            {
                get
                {
                    return surfaceName;
                }
                set
                {
                    surfaceName = value;
                }
            }

            public CursorContraintSetType SurfaceType
            {
                get
                {
                    return surfaceType;
                }
                set
                {
                    surfaceType = value;
                }
            }

            public InputSurfaceDef(Vector3DStruct fixedNormal, CursorContraintSetType surfaceType = CursorContraintSetType.Fixed)
            {
                normal = fixedNormal;
                this.surfaceType = surfaceType;
            }

            public InputSurfaceDef(IPolygonalFace polygonalFace, GroupPrimitive parentGroup)
            {
                surfaceType = CursorContraintSetType.Face;
                normal = polygonalFace.FaceNormal;
                // For an invalid face the normal is still stored, but srcFacePoints stays null.
                if (polygonalFace.IsFaceValid)
                {
                    srcFacePoints = new Vector3DStruct[polygonalFace.FaceIndexCount];
                    for (int i = 0; i < polygonalFace.FaceIndexCount; i++)
                    {
                        srcFacePoints[i] = polygonalFace.GetFaceVertex(i);
                    }
                }
                if (parentGroup != null)
                {
                    surfaceName = parentGroup.Text;
                }
            }

            public InputSurfaceDef(Polygon3D sourcePoly, GroupPrimitive parentGroup)
            {
                surfaceType = CursorContraintSetType.Face;
                normal = sourcePoly.Normal;
                // Unlike the polygonal-face constructor, this one copies every vertex
                // unconditionally, building each point from the polygon's separate X, Y and Z
                // arrays.
                srcFacePoints = new Vector3DStruct[sourcePoly.Count];
                for (int i = 0; i < sourcePoly.Count; i++)
                {
                    srcFacePoints[i] = new Vector3DStruct(sourcePoly.X[i], sourcePoly.Y[i], sourcePoly.Z[i]);
                }
                if (parentGroup != null)
                {
                    surfaceName = parentGroup.Text;
                }
            }

            public override string ToString()
            {
                return string.Format("Normal: {0} - Name: {1}", Normal, (SurfaceName != null) ? SurfaceName : "NULL");
            }
        }

        /// <summary>
        /// Treats surfaces as equal when their normals are parallel or anti-parallel within dotTol.
        /// Example: tolerance 0.01 and a dot product of −0.995 give 0.995 + 0.01 ≥ 1, so they are
        /// equal.
        /// </summary>
        private class ParallelSurfaceComparer : IEqualityComparer<InputSurfaceDef>
        {
            private float dotTol;

            public ParallelSurfaceComparer(float dotProductTolerance)
            {
                dotTol = dotProductTolerance;
            }

            public bool Equals(InputSurfaceDef surf1, InputSurfaceDef surf2)
            {
                if (Math.Abs(surf1.Normal.Dot(surf2.Normal)) + dotTol >= 1f)
                {
                    return true;
                }
                return false;
            }

            public int GetHashCode(InputSurfaceDef surface)
            {
                // The closest axis is flipped toward (1, 1, 1), so opposite normals such as (0, 0,
                // 1) and (0, 0, −1) hash alike, matching Equals, which ignores sign.
                Vector3DStruct closestUnitAxis = GetClosestUnitAxis(surface.Normal);
                if (closestUnitAxis.Dot(new Vector3DStruct(1f, 1f, 1f)) < 0f)
                {
                    closestUnitAxis = -closestUnitAxis;
                }
                return closestUnitAxis.GetHashCode();
            }
        }

        /// <summary>
        /// Maps between 2D surface points in a local frame and world points. The world frame is
        /// fixed at X, Y and origin Empty, and the SetLocalView methods replace the local frame and
        /// set viewChanged. The rotations and translation are rebuilt lazily on the next transform
        /// call.
        /// </summary>
        internal class ProjectionViewInputTransformer : IViewInputTransformer
        {
            /// <summary>
            /// Three normalized axes plus an origin. Each factory takes two axes and derives the
            /// third by a cross product in right-handed order: X × Y = Z, Y × Z = X and Z × X = Y.
            /// </summary>
            private struct CoordSystemParams
            {
                public Vector3DStruct DirX;

                public Vector3DStruct DirY;

                public Vector3DStruct DirZ;

                public Vector3DStruct Origin;

                public static CoordSystemParams CreateXY(Vector3DStruct xAxis, Vector3DStruct yAxis, Vector3DStruct origin)
                {
                    CoordSystemParams result = default(CoordSystemParams);
                    result.DirX = Vector3DStruct.Normalize(xAxis);
                    result.DirY = Vector3DStruct.Normalize(yAxis);
                    result.DirZ = Vector3DStruct.Normalize(result.DirX.Cross(result.DirY));
                    result.Origin = origin;
                    return result;
                }

                public static CoordSystemParams CreateYZ(Vector3DStruct yAxis, Vector3DStruct zAxis, Vector3DStruct origin)
                {
                    CoordSystemParams result = default(CoordSystemParams);
                    result.DirY = Vector3DStruct.Normalize(yAxis);
                    result.DirZ = Vector3DStruct.Normalize(zAxis);
                    result.DirX = Vector3DStruct.Normalize(result.DirY.Cross(result.DirZ));
                    result.Origin = origin;
                    return result;
                }

                public static CoordSystemParams CreateXZ(Vector3DStruct xAxis, Vector3DStruct zAxis, Vector3DStruct origin)
                {
                    CoordSystemParams result = default(CoordSystemParams);
                    result.DirX = Vector3DStruct.Normalize(xAxis);
                    result.DirZ = Vector3DStruct.Normalize(zAxis);
                    result.DirY = Vector3DStruct.Normalize(result.DirZ.Cross(result.DirX));
                    result.Origin = origin;
                    return result;
                }

                /// <summary>
                /// True when any one of the three axes is empty.
                /// </summary>
                public bool IsEmpty()
                {
                    if (!DirX.IsEmpty() && !DirY.IsEmpty())
                    {
                        return DirZ.IsEmpty();
                    }
                    return true;
                }

                public bool IsValid()
                {
                    if (DirX.IsValid() && DirY.IsValid())
                    {
                        return DirZ.IsValid();
                    }
                    return false;
                }

                /// <summary>
                /// Compares all four vectors exactly with ==. Any other type falls back to
                /// ValueType.Equals, which returns false for a different type.
                /// </summary>
                public override bool Equals(object obj)
                {
                    if (obj is CoordSystemParams)
                    {
                        CoordSystemParams coordSystemParams = (CoordSystemParams)obj;
                        if (DirX == coordSystemParams.DirX && DirY == coordSystemParams.DirY && DirZ == coordSystemParams.DirZ)
                        {
                            return Origin == coordSystemParams.Origin;
                        }
                        return false;
                    }
                    return base.Equals(obj);
                }

                public override int GetHashCode()
                {
                    return DirX.GetHashCode() ^ DirY.GetHashCode() ^ DirZ.GetHashCode() ^ Origin.GetHashCode();
                }
            }

            private CoordSystemParams viewWorld;

            private CoordSystemParams viewLocal;

            /// <summary>
            /// Dirty flag: set by the SetLocalView methods and cleared at the start of
            /// UpdateTransformParams.
            /// </summary>
            private bool viewChanged;

            private Vector3DStruct rotateAxis1;

            private Vector3DStruct rotateAxis2;

            private float rotateAngle1;

            private float rotateAngle2;

            private Vector3DStruct translateOffset;

            public ProjectionViewInputTransformer()
            {
                viewWorld = CoordSystemParams.CreateXY(Vector3DStruct.UnitX, Vector3DStruct.UnitY, Vector3DStruct.Empty);
                viewLocal = CoordSystemParams.CreateXY(Vector3DStruct.UnitX, Vector3DStruct.UnitY, Vector3DStruct.Empty);
            }

            public void SetLocalView_XY(Vector3DStruct localXAxis, Vector3DStruct localYAxis, Vector3DStruct localOrigin)
            {
                viewLocal = CoordSystemParams.CreateXY(localXAxis, localYAxis, localOrigin);
                viewChanged = true;
            }

            public void SetLocalView_YZ(Vector3DStruct localYAxis, Vector3DStruct localZAxis, Vector3DStruct localOrigin)
            {
                viewLocal = CoordSystemParams.CreateYZ(localYAxis, localZAxis, localOrigin);
                viewChanged = true;
            }

            public void SetLocalView_XZ(Vector3DStruct localXAxis, Vector3DStruct localZAxis, Vector3DStruct localOrigin)
            {
                viewLocal = CoordSystemParams.CreateXZ(localXAxis, localZAxis, localOrigin);
                viewChanged = true;
            }

            public void SetIdentity()
            {
                viewLocal = default(CoordSystemParams);
            }

            public bool IsContextValid()
            {
                if (viewLocal.IsValid())
                {
                    return viewWorld.IsValid();
                }
                return false;
            }

            /// <summary>
            /// rotateAxis1 and rotateAngle1 come from OrientNormal applied to the world Z and the
            /// local Z axes. The second rotation uses the world Y axis and the local Z flattened to
            /// the XY plane and negated; when that call returns true, its axis is replaced by the
            /// local Z, flipped to match the sign of the returned axis's Z. The translation is the
            /// local origin minus the world origin.
            /// </summary>
            private void UpdateTransformParams()
            {
                viewChanged = false;
                Vector3DStruct dirX = viewWorld.DirX;
                Vector3DStruct dirY = viewWorld.DirY;
                Vector3DStruct dirZ = viewWorld.DirZ;
                Vector3DStruct dirX2 = viewLocal.DirX;
                Vector3DStruct dirY2 = viewLocal.DirY;
                Vector3DStruct dirZ2 = viewLocal.DirZ;
                rotateAxis1 = Vector3DStruct.Empty;
                rotateAngle1 = 0f;
                rotateAxis2 = Vector3DStruct.Empty;
                rotateAngle2 = 0f;
                translateOffset = Vector3DStruct.Empty;
                GraphicsUtility3D.OrientNormal(dirZ, dirZ2, out rotateAxis1, out rotateAngle1);
                if (GraphicsUtility3D.OrientNormal(dirY, new Vector3DStruct(0f - dirZ2.X, 0f - dirZ2.Y, 0f), out rotateAxis2, out rotateAngle2))
                {
                    if (rotateAxis2.Z < 0f)
                    {
                        rotateAxis2 = -dirZ2;
                    }
                    else
                    {
                        rotateAxis2 = dirZ2;
                    }
                }
                // A half turn is added if any component of the local Y axis is negative. Example:
                // (0, −1, 0) adds π, while (1, 0, 0) leaves the angle unchanged.
                if (dirY2.Y < 0f || dirY2.X < 0f || dirY2.Z < 0f)
                {
                    rotateAngle2 += (float)Math.PI;
                }
                Vector3DStruct vector3DStruct = viewLocal.Origin - viewWorld.Origin;
                translateOffset = vector3DStruct;
            }

            /// <summary>
            /// Applies rotation 1, then rotation 2, then the translation; a rotation with an empty
            /// axis or a zero angle is skipped. An invalid context returns Vector3DStruct.Empty.
            /// </summary>
            public Vector3DStruct TransformLocalToWorld(Vector3DStruct localPoint)
            {
                if (!IsContextValid())
                {
                    return Vector3DStruct.Empty;
                }
                if (viewChanged)
                {
                    UpdateTransformParams();
                }
                Vector3DStruct vector3DStruct = localPoint;
                if (!rotateAxis1.IsEmpty() && rotateAngle1 != 0f)
                {
                    vector3DStruct.Rotate(rotateAxis1, rotateAngle1);
                }
                if (!rotateAxis2.IsEmpty() && rotateAngle2 != 0f)
                {
                    vector3DStruct.Rotate(rotateAxis2, rotateAngle2);
                }
                return vector3DStruct + translateOffset;
            }

            /// <summary>
            /// Undoes TransformLocalToWorld in reverse order: it removes the translation, then
            /// applies rotation 2 and rotation 1 with negated angles. Changing the order in either
            /// method breaks the round trip.
            /// </summary>
            public Vector3DStruct TransformWorldToLocal(Vector3DStruct worldPoint)
            {
                if (!IsContextValid())
                {
                    return Vector3DStruct.Empty;
                }
                if (viewChanged)
                {
                    UpdateTransformParams();
                }
                Vector3DStruct vector3DStruct = worldPoint;
                vector3DStruct -= translateOffset;
                if (!rotateAxis2.IsEmpty() && rotateAngle2 != 0f)
                {
                    vector3DStruct.Rotate(rotateAxis2, 0f - rotateAngle2);
                }
                if (!rotateAxis1.IsEmpty() && rotateAngle1 != 0f)
                {
                    vector3DStruct.Rotate(rotateAxis1, 0f - rotateAngle1);
                }
                return vector3DStruct;
            }

            /// <summary>
            /// The surface point is lifted to local z = 0 before the transform. An invalid context
            /// returns the same X and Y with z = 0, without any transform.
            /// </summary>
            public Vector3DStruct GetWorldPoint(Vector2DStruct surfacePoint)
            {
                if (!IsContextValid())
                {
                    return new Vector3DStruct(surfacePoint.X, surfacePoint.Y, 0f);
                }
                if (viewChanged)
                {
                    UpdateTransformParams();
                }
                return TransformLocalToWorld(new Vector3DStruct(surfacePoint.X, surfacePoint.Y, 0f));
            }

            /// <summary>
            /// Transforms the point back into the local frame and drops its local Z. An invalid
            /// context simply keeps the world X and Y.
            /// </summary>
            public Vector2DStruct GetSurfacePoint(Vector3DStruct worldPoint)
            {
                if (!IsContextValid())
                {
                    return new Vector2DStruct(worldPoint.X, worldPoint.Y);
                }
                if (viewChanged)
                {
                    UpdateTransformParams();
                }
                Vector3DStruct vector3DStruct = TransformWorldToLocal(worldPoint);
                return new Vector2DStruct(vector3DStruct.X, vector3DStruct.Y);
            }

            // The interface's forms: the world point as a Point3D, the surface point as a PointF.
            public Vector2DStruct GetSurfacePoint(Daldaren.Geometry.Point3D worldPoint)
            {
                return GetSurfacePoint((Vector3DStruct)worldPoint);
            }

            public Vector3DStruct GetWorldPoint(System.Drawing.PointF surfacePoint)
            {
                return GetWorldPoint((Vector2DStruct)surfacePoint);
            }
        }

        /// <summary>
        /// The layer table is created empty and exposed only through a getter, so callers can
        /// change its entries but cannot replace the dictionary.
        /// </summary>
        private class MeshFileOutputParams
        {
            private Dictionary<string, int> layerTable;

            public Dictionary<string, int> LayerTable => layerTable;

            public MeshFileOutputParams()
            {
                layerTable = new Dictionary<string, int>();
            }
        }

        private enum ProjectionNavigationType
        {
            None,
            RotateWorld,
            RotateLook,
            Pan,
            Zoom,
            RotateAboutTarget,
            BookmarkPrev,
            BookmarkNext
        }

        private enum AnimationType
        {
            Spin,
            FlyToPosition
        }

        private enum LineClipState
        {
            Visilble,
            Hidden,
            Intersect
        }

        private enum PointHighlightType
        {
            Sqaure,
            X,
            Cross,
            Diamond,
            Triangle,
            Circle
        }
    }
}

/*
 * Plan-type drawing view that adjusts its world bounds, adds a north overview overlay and culls
 * off-screen group primitives. When the bounds are exactly the square around the origin point,
 * they are widened to a fixed internal length. Subscribing to a view router registers the
 * overlay's settings, then builds the overlay from them. Drawing-buffer updates run through the
 * base class first; non-empty change sets are then passed to the main frame's truss sync.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Daldaren.Shared;
using Daldaren.Shared.UI;
using Daldaren.Shared.UI.ViewGrips;
using static Daldaren.Shared.Units;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.Collections;

using Daldaren.Interfaces;
using Daldaren.Interfaces.NetCommands;
using Daldaren.UI;
using Daldaren.UI.SettingsModel;

namespace Daldaren.UI
{
    public class Planview : DrawingView
    {
        private const int TabOrder = 1;

        /// <summary>
        /// The constant tab order is handed to the base view together with the plan view type.
        /// </summary>
        public Planview(MainFrame parent, IViewRouter viewRouter) : base(parent, viewRouter, ViewType.PlanView, TabOrder)
        {
            InitializeComponent();
            InitializeScrollBars();
        }

        private void InitializeComponent()
        {
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Name = "Planview";
        }

        protected override string WindowIconName
        {
            get { return "general.planView(NoShadow).ico"; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override bool IncludeVisibleObjectsInWorldBounds
        {
            get { return true; }
        }

        public override RectangleF GetDrawingBufferWorldBounds()
        {
            RectangleF rect = base.GetDrawingBufferWorldBounds();

            if (DrawingBuffer != null)
            {
                float originSize = DefaultConstants.Infrastructure.OriginPointSize;
                // This exact match means the bounds are just the square of side 2 × originSize
                // centred on the origin point.
                if (rect.Left == -originSize &&
                    rect.Top == -originSize &&
                    rect.Right == originSize &&
                    rect.Bottom == originSize)
                {
                    // Make the size of the bounding box comparable by
                    // measuring from the internal length of 10 inches
                    // to a non-scaled equivalent in the modelview unit.
                    float delta = UnitsFactory.DefaultInstance.DistanceToInternal(10f, LengthUnits.Inches);
                    // Adding delta minus Width sets Width to delta. Left and Top stay at
                    // -originSize, so the box grows only rightward and downward: with originSize
                    // 1, Right becomes -1 + delta.
                    rect.Width += delta - rect.Width;
                    rect.Height += delta - rect.Height;
                }
            }

            return rect;
        }

        public override bool SubscribeToViewRouter(IViewRouter vwr)
        {
            bool result = base.SubscribeToViewRouter(vwr);

            // add North overview overlay:
            string overlayName = Daldaren.LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.NW_menu_view_NorthOverview);
            // The overlay settings must be initialised before the next line reads their position
            // and size back by name.
            DrawingView.OverlaySettingCollection.OverlayInit(overlayName, false, OverlaySettings.OverlayPosition.TopRight, OverlaySettings.OverlaySize.Size100);
            ViewOverlays.Add(new PlanNorthOverviewOverlay(overlayName, this, 0.1f, ViewType.PlanView, ViewRouter.ViewedEntity, DrawingView.OverlaySettingCollection.OverlayPosition(overlayName), DrawingView.OverlaySettingCollection.OverlaySize(overlayName)));

            return result;
        }

        public override bool UpdateDrawingBuffer(PrimitiveChangeBuffer changes)
        {
            bool result = base.UpdateDrawingBuffer(changes);

            // The truss sync may be absent, and it is only called when the change set holds at
            // least one change.
            if (MainFrm != null && MainFrm.TrussSync != null)
            {
                if (changes.Count > 0)
                {
                    MainFrm.TrussSync.UpdateBuffer(changes);
                }
            }
            return result;
        }

        public override bool IsVisible(Primitive prim, CheckVisibilityArgs args)
        {
            if (!ViewVisibilityChecker.IsVisible(prim, args.VisibilityModifier))
            {
                return false;
            }

            // Only group primitives with bounds are culled here, and culling is skipped at
            // best-fit scale.
            if (prim is GroupPrimitive && prim.HasBounds && !ScaleIsBestfit)
            {
                RectangleF visibleBounds = args.VisibleBounds;
                RectangleF primBounds = prim.WorldBounds();
                // The strict comparisons keep a primitive whose edge touches the visible area. For
                // example, Left 5 against visible Right 4 is hidden, but Left 4 is not.
                if (primBounds.Left > visibleBounds.Right || primBounds.Right < visibleBounds.Left ||
                    primBounds.Top > visibleBounds.Bottom || primBounds.Bottom < visibleBounds.Top)
                {
                    return false;
                }
            }
            return true;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        protected override bool EnableFastDrawing
        {
            get { return true; }
        }
    }
}

/*
 * Extends a dynamic image so that a subscriber can take over mouse moves and a drawing primitive
 * can be painted over the image. On a mouse move the event's handler runs first, and the base
 * handling is skipped only when the result reports selected objects.
 */
using LormeNix.DisplayProperties;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Daldaren.Shared.DisplayProperties
{
    public class InteractiveImage : DynamicImage
    {
        public delegate PanelInteractionDetails MouseMoveInteraction(MouseEventArgs e);
        /// <summary>
        /// With several subscribers, Invoke returns only the last handler's result.
        /// </summary>
        public event MouseMoveInteraction MouseMoveInteractionHandler;

        private IDrawingPrimitive _overlayPrimitive;

        public InteractiveImage()
        {
        }

        public InteractiveImage(SizeF bestFitSize)
            : base(bestFitSize)
        {
        }

        public InteractiveImage(float bestFitWidth, float bestFitHeight)
            : base(bestFitWidth, bestFitHeight)
        {
        }

        public void SetOverlayDrawing(IDrawingPrimitive overlayPrimitive)
        {
            _overlayPrimitive = overlayPrimitive;
            // Invalidate is called so the image is redrawn with the new overlay.
            Invalidate();
        }


        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (MouseMoveInteractionHandler != null)
            {
                var interactions = MouseMoveInteractionHandler.Invoke(e);
                if (interactions.AnySelectedObjects)
                {
                    return;
                }
            }

            // Reached when no handler is attached or nothing was selected, so the default
            // mouse-move behaviour still runs.
            base.OnMouseMove(e);
        }

        protected override void DrawOverlay(Graphics grfx)
        {
            // A null overlay draws nothing, so passing null to SetOverlayDrawing clears it.
            if (_overlayPrimitive != null)
            {
                try
                {
                    _overlayPrimitive.Draw(grfx);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}

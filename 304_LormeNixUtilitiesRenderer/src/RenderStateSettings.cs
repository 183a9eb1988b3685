namespace LormeNix.Utilities.Renderer
{
    /// <summary>
    /// Defines a set of render state settings and their enabled and supported status.
    /// </summary>
    public sealed class RenderStateSettings
    {
        // Primary object attribute options
        private RenderStateProperties lighting;
        private RenderStateProperties texturing;
        private RenderStateProperties alphaBlending;
        private RenderStateOption<PrimitiveFillMode> fillMode;
        private RenderStateOption<WindingOrder> culling;
        
        // Special primitive rendering options
        private RenderStateProperties pointPrimitives;
        private RenderStateProperties linePrimitives;
        private RenderStateProperties trianglePrimitives;

        /// <summary>
        /// Each state's supported flag and, for lighting, texturing and alpha blending, its enabled
        /// flag are read from the two masks. Fill mode and culling take only a supported flag plus
        /// a starting value, so enabledRenderStates has no effect on them.
        /// </summary>
        internal RenderStateSettings(RenderStateFlags supportedRenderStates,
                                     RenderStateFlags enabledRenderStates)
        {
            // Lighting, texturing and alpha blending start enabled only when their bit is set in
            // enabledRenderStates, whatever the supported mask says.
            this.lighting = new RenderStateProperties(supportedRenderStates.HasFlag(RenderStateFlags.Lighting),
                                                      enabledRenderStates.HasFlag(RenderStateFlags.Lighting) );
            this.texturing = new RenderStateProperties(supportedRenderStates.HasFlag(RenderStateFlags.Texturing),
                                                       enabledRenderStates.HasFlag(RenderStateFlags.Texturing) );
            this.alphaBlending = new RenderStateProperties(supportedRenderStates.HasFlag(RenderStateFlags.AlphaBlending),
                                                           enabledRenderStates.HasFlag(RenderStateFlags.AlphaBlending) );
            // Fill mode starts as Solid and culling as None, so culling reads as disabled in
            // GetEnabledRenderStates until its Value is changed.
            this.fillMode = new RenderStateOption<PrimitiveFillMode>(supportedRenderStates.HasFlag(RenderStateFlags.FillMode),
                                                                     PrimitiveFillMode.Solid);
            this.culling = new RenderStateOption<WindingOrder>(supportedRenderStates.HasFlag(RenderStateFlags.Culling),
                                                               WindingOrder.None);
            
            // all special primitives are always enabled, but is a simplified use case, so not all need to be supported
            this.pointPrimitives = new RenderStateProperties(true, true);
            this.linePrimitives = new RenderStateProperties(true, true);
            this.trianglePrimitives = new RenderStateProperties(true, true);
        }

        /// <summary>
        /// Lighting render state options
        /// </summary>
        public RenderStateProperties Lighting
        {
            get { return lighting; }
        }
        
        /// <summary>
        /// Texturing render state options
        /// </summary>
        public RenderStateProperties Texturing
        {
            get { return texturing; }
        }
        
        /// <summary>
        /// Alpha Blending render state options
        /// </summary>
        public RenderStateProperties AlphaBlending
        {
            get { return alphaBlending; }
        }
        
        /// <summary>
        /// FillMode render state option
        /// </summary>
        public RenderStateOption<PrimitiveFillMode> FillMode
        {
            get { return fillMode; }
        }

        /// <summary>
        /// Culling render state option
        /// </summary>
        public RenderStateOption<WindingOrder> Culling
        {
            get { return culling; }
        }

        /// <summary>
        /// Only the supported flags change here. Enabled flags and option values are left as they
        /// are, so a state can stay enabled after it stops being supported.
        /// </summary>
        internal void SetSupportedRenderStates(RenderStateFlags renderStateFlags)
        {
            this.lighting.Supported = renderStateFlags.HasFlag(RenderStateFlags.Lighting);
            this.texturing.Supported = renderStateFlags.HasFlag(RenderStateFlags.Texturing);
            this.alphaBlending.Supported = renderStateFlags.HasFlag(RenderStateFlags.AlphaBlending);
            this.fillMode.Supported = renderStateFlags.HasFlag(RenderStateFlags.FillMode);
            this.culling.Supported = renderStateFlags.HasFlag(RenderStateFlags.Culling);
        }
        
        /// <summary>
        /// Get all supported render states.
        /// </summary>
        public RenderStateFlags GetSupportedRenderStates()
        {
            // Point, line and triangle primitives have no RenderStateFlags bit, so they never
            // appear in this mask.
            RenderStateFlags renderState = RenderStateFlags.None;

            if (this.lighting.Supported)
                renderState |= RenderStateFlags.Lighting;
            if (this.texturing.Supported)
                renderState |= RenderStateFlags.Texturing;
            if (this.alphaBlending.Supported)
                renderState |= RenderStateFlags.AlphaBlending;
            if (this.fillMode.Supported)
                renderState |= RenderStateFlags.FillMode;
            if (this.culling.Supported)
                renderState |= RenderStateFlags.Culling;

            return renderState;
        }

        /// <summary>
        /// Set all enabled render states to on or off.
        /// </summary>
        public void SetEnabledRenderStates(RenderStateFlags renderStateFlags)
        {
            // Only the three on/off states are set here. Fill mode and culling are controlled
            // through their option Value, so the FillMode and Culling bits in the argument are
            // ignored.
            this.lighting.Enabled = renderStateFlags.HasFlag(RenderStateFlags.Lighting);
            this.texturing.Enabled = renderStateFlags.HasFlag(RenderStateFlags.Texturing);
            this.alphaBlending.Enabled = renderStateFlags.HasFlag(RenderStateFlags.AlphaBlending);
        }
        
        /// <summary>
        /// Get all currently enabled render states.
        /// </summary>
        public RenderStateFlags GetEnabledRenderStates()
        {
            // The result does not take the supported flags into account. A state that is enabled
            // but unsupported is still reported as enabled.
            RenderStateFlags renderState = RenderStateFlags.None;

            if (this.lighting.Enabled)
                renderState |= RenderStateFlags.Lighting;
            if (this.texturing.Enabled)
                renderState |= RenderStateFlags.Texturing;
            if (this.alphaBlending.Enabled)
                renderState |= RenderStateFlags.AlphaBlending;

            // always enabled (method for API consistency)
            renderState |= RenderStateFlags.FillMode;

            // if culling is not None, then its enabled
            if (this.culling.Value != WindingOrder.None)
                renderState |= RenderStateFlags.Culling;

            return renderState;
        }

        /// <summary>
        /// Point primitives render state options
        /// </summary>
        public RenderStateProperties PointPrimitives
        {
            get { return pointPrimitives; }
        }
        
        /// <summary>
        /// Line primitives render state options
        /// </summary>
        public RenderStateProperties LinePrimitives
        {
            get { return linePrimitives; }
        }
        
        /// <summary>
        /// Triangle primitives render state options
        /// </summary>
        public RenderStateProperties TrianglePrimitives
        {
            get { return trianglePrimitives; }
        }
        
        /// <summary>
        /// Reset all enabled values to their logical defaults.
        /// </summary>
        public void SetDefaultRenderState()
        {
            // This overrides whatever enabledRenderStates the constructor was given. After a reset
            // all three on/off states read as enabled even if they started disabled.
            this.lighting.Enabled = true;
            this.texturing.Enabled = true;
            this.alphaBlending.Enabled = true;
            // Solid fill and no culling match the constructor's starting values, so after a reset
            // GetEnabledRenderStates returns FillMode without Culling.
            this.fillMode.Value = PrimitiveFillMode.Solid;
            this.culling.Value = WindingOrder.None;
            
            // always enabled
            this.pointPrimitives.Enabled = true;
            this.linePrimitives.Enabled = true;
            this.trianglePrimitives.Enabled = true;
        }
    }
}

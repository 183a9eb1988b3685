namespace LormeNix.Utilities.Renderer
{
    /// <summary>
    /// A light source. Every change marks the light as modified, so the renderer sends it to the
    /// device again on its next pass; a new light starts out modified.
    /// </summary>
    public class Light
    {
        private LightType lightType = LightType.Directional;
        private Vector3 position;
        private Vector3 direction;
        private float range;
        private float attenuationConstant;
        private float attenuationLinear;
        private float attenuationQuadratic;
        private float spotInnerCone;
        private float spotOuterCone;
        private float spotFalloff;
        private LightColor ambient;
        private LightColor diffuse;
        private LightColor specular;
        private bool enabled;
        private bool castShadows;

        internal bool IsPropertyModified { get; set; } = true;

        private void Set<T>(ref T field, T value)
        {
            field = value;
            IsPropertyModified = true;
        }

        public LightType LightType { get { return lightType; } set { Set(ref lightType, value); } }

        public Vector3 Position { get { return position; } set { Set(ref position, value); } }

        public Vector3 Direction { get { return direction; } set { Set(ref direction, value); } }

        public float Range { get { return range; } set { Set(ref range, value); } }

        public float AttenuationConstant { get { return attenuationConstant; } set { Set(ref attenuationConstant, value); } }

        public float AttenuationLinear { get { return attenuationLinear; } set { Set(ref attenuationLinear, value); } }

        public float AttenuationQuadratic { get { return attenuationQuadratic; } set { Set(ref attenuationQuadratic, value); } }

        public float SpotInnerCone { get { return spotInnerCone; } set { Set(ref spotInnerCone, value); } }

        public float SpotOuterCone { get { return spotOuterCone; } set { Set(ref spotOuterCone, value); } }

        public float SpotFalloff { get { return spotFalloff; } set { Set(ref spotFalloff, value); } }

        public LightColor Ambient { get { return ambient; } set { Set(ref ambient, value); } }

        public LightColor Diffuse { get { return diffuse; } set { Set(ref diffuse, value); } }

        public LightColor Specular { get { return specular; } set { Set(ref specular, value); } }

        public bool IsEnabled { get { return enabled; } set { Set(ref enabled, value); } }

        public bool CastShadows { get { return castShadows; } set { Set(ref castShadows, value); } }
    }
}

using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    /// <summary>
    /// A plate that holds nothing of its own: a derived plate (the management pieces' adapter)
    /// gives the values it has, and the others read as none (no points, no text, zero).
    /// </summary>
    public abstract class BasePlate : IPlate
    {
        public virtual string Description => string.Empty;

        public virtual Vector2Collection HighestCsiLinePoints => new Vector2Collection();

        public virtual bool IsFlatJoint => default(bool);

        public virtual bool IsStructural => default(bool);

        public virtual int JointId => default(int);

        public virtual string Name => string.Empty;

        public virtual Vector2Collection OffsetPoints => new Vector2Collection();

        public virtual int PlateJoint => default(int);

        public virtual Vector2 PlateReference => default(Vector2);

        public virtual Vector2Collection Points => new Vector2Collection();

        public virtual string Type => string.Empty;
    }
}

using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    /// <summary>
    /// A member that holds nothing of its own: a derived member (the management pieces' adapter)
    /// gives the values it has, and the others read as none (no points, no text, zero).
    /// </summary>
    public abstract class BaseMember : IMember
    {
        public virtual int End0Points => default(int);

        public virtual int EndJoint => default(int);

        public virtual string ExternalLabel => string.Empty;

        public virtual bool HasOddDepth => default(bool);

        public virtual bool HasOddWidth => default(bool);

        public virtual string InternalLabel => string.Empty;

        public virtual bool IsStacked => default(bool);

        public virtual int Layer => default(int);

        public virtual LineSegment2 LeftBevel => default(LineSegment2);

        public virtual string Master => string.Empty;

        public virtual IMemberMaterial Material => default(IMemberMaterial);

        public virtual string MaterialGrade => string.Empty;

        public virtual CutMemberType MemberType => default(CutMemberType);

        public virtual OutputMaterialType OutputMaterial => default(OutputMaterialType);

        public virtual int PartId => default(int);

        public virtual string PartLabel => string.Empty;

        public virtual Vector2Collection Points => new Vector2Collection();

        public virtual IEnumerable<IReduction> Reductions => Enumerable.Empty<IReduction>();

        public virtual LineSegment2 RightBevel => default(LineSegment2);

        public virtual string Size => string.Empty;

        public virtual int StartJoint => default(int);
    }
}

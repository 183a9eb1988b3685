using System;
using System.Runtime.Serialization;
using Daldaren.Materials;
using Daldaren.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The plies of the members at the start and at the end of a component (a shear panel's
    /// outer studs). Written from its callers (this part's shear panels; part 204's openings).
    /// </summary>
    [Serializable]
    public partial class StartEndPly : Daldaren.Interfaces.IPersist, ISerializable
    {
        private int startPly;
        private int endPly;

        private StartEndPly(int startPly, int endPly)
        {
            this.startPly = startPly;
            this.endPly = endPly;
        }

        private StartEndPly(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// One ply at each end.
        /// </summary>
        public static StartEndPly New()
        {
            return new StartEndPly(1, 1);
        }

        public static StartEndPly New(int startPly, int endPly)
        {
            return new StartEndPly(startPly, endPly);
        }

        public int StartPly
        {
            get { return startPly; }
        }

        public int EndPly
        {
            get { return endPly; }
        }

        public override bool Equals(object obj)
        {
            StartEndPly other = obj as StartEndPly;
            return other != null && other.startPly == startPly && other.endPly == endPly;
        }

        public override int GetHashCode()
        {
            return startPly * 31 + endPly;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
    }

    /// <summary>
    /// The materials of the members at the start and at the end of a component.
    /// </summary>
    [Serializable]
    public partial class StartEndMaterial : Daldaren.Interfaces.IPersist, ISerializable
    {
        private NonDesignMaterialSelection startmost;
        private NonDesignMaterialSelection endmost;

        private StartEndMaterial(NonDesignMaterialSelection startmost, NonDesignMaterialSelection endmost)
        {
            this.startmost = startmost;
            this.endmost = endmost;
        }

        private StartEndMaterial(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// The same material at both ends.
        /// </summary>
        public static StartEndMaterial New(NonDesignMaterialSelection material)
        {
            return new StartEndMaterial(material, material);
        }

        public static StartEndMaterial New(NonDesignMaterialSelection startmost, NonDesignMaterialSelection endmost)
        {
            return new StartEndMaterial(startmost, endmost);
        }

        public NonDesignMaterialSelection Startmost
        {
            get { return startmost; }
        }

        public NonDesignMaterialSelection Endmost
        {
            get { return endmost; }
        }

        public override bool Equals(object obj)
        {
            StartEndMaterial other = obj as StartEndMaterial;
            return other != null && Same(startmost, other.startmost) && Same(endmost, other.endmost);
        }

        public override int GetHashCode()
        {
            return 0;
        }

        private static bool Same(NonDesignMaterialSelection a, NonDesignMaterialSelection b)
        {
            return a == null ? b == null : b != null && a.SameContents(b);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
    }
}

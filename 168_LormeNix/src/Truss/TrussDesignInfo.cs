using System;
using System.Runtime.Serialization;
using LormeNix.Defaults;

namespace LormeNix.Truss
{
    /// <summary>
    /// The design information of a TMi web-fix unit, which carries its own top and bottom chord live
    /// and dead loads (the truss defaults read them for such a unit instead of the building code's).
    /// </summary>
    [Serializable]
    public class TrussDesignInfo : DesignInfo
    {
        public double TopLive { get; set; }

        public double TopDead { get; set; }

        public double BotLive { get; set; }

        public double BotDead { get; set; }

        public TrussDesignInfo()
        {
        }

        protected TrussDesignInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}

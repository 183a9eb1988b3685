using System.Collections.Generic;
using System.Linq;

namespace NorreDex.Core.Models
{
    /// <summary>
    /// One size combination of a hanger, with its geometry, flags, adjustment factors, stirrup
    /// steel and load rows.
    /// </summary>
    public class HangerModel
    {
        /// <summary>
        /// Minimum height for the current model.
        /// </summary>
        public const byte MODEL_FLAG_MINH = 1;
        /// <summary>
        /// The flag values are distinct powers of two, so several can be ORed into the single Flag
        /// byte and tested with a bitwise AND.
        /// </summary>
        public const byte MODEL_FLAG_SKX = 2;
        public const byte MODEL_FLAG_SLX = 4;
        /// <summary>
        /// Model has a double shear jack.
        /// </summary>
        public const byte MODEL_FLAG_DBLSHR = 8;
        /// <summary>
        /// Hanger consists of two sides with nails outside
        /// for easier installation.
        /// Heels and seats are dropped accordingly for 
        /// Web torque.
        /// </summary>
        public const byte MODEL_FLAG_TAB = 16;
        /// <summary>
        /// Model has enum.
        /// </summary>
        public const byte MODEL_FLAG_ENUM = 32;
        /// <summary>
        /// Minimum width for the model. Prevents hanger from 
        /// crushing when torqued.
        /// </summary>
        public const byte MODEL_FLAG_MINW = 64;

        /// <summary>
        /// This hanger is for concrete applications.
        /// </summary>
        public const byte MODEL_FLAG_CONC = 128;

        public HangerModel() { }

        /// <summary>
        /// Stores every argument as given. Adjust, Stirrup and Loads are held by reference, not
        /// copied.
        /// </summary>
        public HangerModel(
                      ushort Width,
                      ushort height,
                      ushort b,
                      ushort topflange,
                      ushort effectiveHeight,
                      ushort maximumHeight,
                      ushort jPen,
                      byte flag,
                      Adjust adjust,
                      Stirrup stirrup,
                      List<Load> loads)
        {
            this.Width = Width;
            this.Height = height;
            this.b = b;
            this.Topflange = topflange;
            this.EffectiveHeight = effectiveHeight;
            this.MaximumHeight = maximumHeight;
            this.jPen = jPen;
            this.Flag = flag;
            this.Adjust = adjust;
            this.Stirrup = stirrup;
            this.Loads = loads;
        }

        /// <summary>
        /// Hanger Width.
        /// </summary>
        public ushort Width { get; set; }

        /// <summary>
        /// Hanger Height.
        /// </summary>
        public ushort Height { get; set; }
        
        /// <summary>
        /// B castellation.
        /// </summary>
        public ushort b { get; set; }

        /// <summary>
        /// Height of the top flange.
        /// </summary>
        public ushort Topflange { get; set; }

        /// <summary>
        /// Height used for rating, which may differ from the nominal Height.
        /// </summary>
        public ushort EffectiveHeight { get; set; }

        /// <summary>
        /// Maximum allowed height for the hanger.
        /// </summary>
        public ushort MaximumHeight { get; set; }
        /// <summary>
        /// Minimmum jack penetration.
        /// </summary>
        public ushort jPen { get; set; }

        /// <summary>
        /// Hanger flags.
        /// </summary>
        public byte Flag { get; set; }

        /// <summary>
        /// Adjustments available.
        /// </summary>
        public Adjust Adjust { get; set; }

        /// <summary>
        /// Stirrup rules for web reinforcement.
        /// </summary>
        public Stirrup Stirrup { get; set; }

        /// <summary>
        /// Load rating rows for this model. The list passed to the constructor is shared, not
        /// copied.
        /// </summary>
        public List<Load> Loads { get; set; }
    }
}

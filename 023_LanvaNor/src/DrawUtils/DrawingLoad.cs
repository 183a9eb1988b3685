/*
 * Turns an analysis load into drawing data: positions from the member's left end, a sign flag, and
 * start and end amplitudes scaled so the larger magnitude becomes 1. The constructor mirrors
 * right-referenced positions and widens some load types by 1% of the member length on each side.
 * It then calls CalculateAmplitude, which reads load, type and isReferenceRight, so those must be
 * set before it. SetRatios is a separate call that turns positions into fractions of a given
 * length.
 */
using System;
using QualaRio.Utils;
using AlveRen;

namespace LanvaNor.DrawUtils
{
    public class DrawingLoad
    {
        public double startLocation { get; set; }
        public double startLocationRatio { get; set; }
        public double endLocation { get; set; }
        public double endLocationRatio { get; set; }
        public bool positive { get; set; }
        public int tag { get; set; }
        public double startAmplitude { get; set; }
        public double endAmplitude { get; set; }
        public bool isReferenceRight { get; set; }
        public AlveRen.Load load { get; set; }
        public AlveRen.GenericLoadType type { get; set; }

        public DrawingLoad()
        {
        }

        public DrawingLoad(AlveRen.Load load, AlveRen.GenericLoadType type, double memberLength)
        {
            if (load.bReferenceRight)
            {
                // Right-referenced offsets are mirrored. With a member length of 10, start 2 and
                // end 3 become startLocation 7 and endLocation 8.
                endLocation = memberLength - load.start;
                startLocation = memberLength - load.end;
            }
            else
            {
                startLocation = load.start;
                endLocation   = load.end;
            }
            this.type     = type;
            positive      = isLoadPositive(load);
            tag           = load.loadID;
            isReferenceRight = load.bReferenceRight;
            this.load = load;
            // Mudsill, dropped male header, header and porch joist loads are stretched, so on a
            // 500 long member they start 5 earlier and end 5 later.
            if (this.type == GenericLoadType.MUDSILL || this.type == GenericLoadType.DROPPED_MALE_HEADER || this.type == GenericLoadType.HEADER || this.type == GenericLoadType.JOIST_PORCH)
            {
                // Increment of 1% in length to each side of the screen.
                startLocation -= 0.01 * memberLength;
                endLocation += 0.01 * memberLength;
            }
            CalculateAmplitude();
        }

        public void SetRatios(double memberLength)
        {
            // Divides by memberLength with no guard, so a zero length gives infinite or NaN
            // ratios.
            startLocationRatio = startLocation / memberLength;
            endLocationRatio = endLocation / memberLength;
        }

        /// <summary>
        /// Returns false as soon as any component has a negative start or end value. An empty
        /// component collection counts as positive.
        /// </summary>
        public bool isLoadPositive(Load load)
        {
            foreach (LoadComponent loadComponent in load.loadComponentColl)
                if (loadComponent.startValue < 0 || loadComponent.endValue< 0)
                    return false;
            return true;
        }

        /// <summary>
        /// Adds up all component values at each end, then divides both sums by the one with the
        /// larger magnitude, keeping that one's sign.
        /// </summary>
        public void CalculateAmplitude()
        {
            foreach(LoadComponent loadComponent in load.loadComponentColl)
            {
                startAmplitude += loadComponent.startValue;
                endAmplitude += loadComponent.endValue;
            }

            // For sums start 2 and end -4, amplitude is -4, giving start -0.5 and end 1. The
            // larger magnitude always ends up as +1.
            double amplitude = Math.Abs(startAmplitude) > Math.Abs(endAmplitude) ? startAmplitude: endAmplitude;

            if(amplitude != 0)
            {
                startAmplitude /= amplitude;
                endAmplitude /= amplitude;
            }
            else
            {
                // Zero totals draw as a uniform amplitude of 1 instead of dividing by zero.
                startAmplitude = 1;
                endAmplitude = 1;
            }

            // The ends are swapped because the constructor mirrored the positions, so the start
            // value belongs at the other end.
            if (isReferenceRight)
            {
                double temp = startAmplitude;
                startAmplitude = endAmplitude;
                endAmplitude = temp;
            }

            // Anything other than a point load is drawn flat at the start amplitude. A salvage
            // load is then dropped to 0 at its start, so it ramps from 0 up to that value.
            if (type != GenericLoadType.LT_PointLoad)
            {
                endAmplitude = startAmplitude;
                if(type == GenericLoadType.SALVAGE)
                {
                    startAmplitude = 0;
                }
            }
        }

        /// <summary>
        /// The cast copies raw start and end without mirroring, widening or amplitude calculation.
        /// Amplitudes stay 0 and isReferenceRight stays false.
        /// </summary>
        public static explicit operator DrawingLoad(GenericLoad load)
        {
            var drawingLoad = new DrawingLoad
            {
                startLocation = load.load.start,
                endLocation = load.load.end,
                type = load.loadType,
                tag = load.load.loadID,
                load = load.load
            };

            drawingLoad.positive = drawingLoad.isLoadPositive(load.load);

            return drawingLoad;
        }
    }
}

/*
 * Holds a frame's hangers in the order they were added, builds each one through Hanger's
 * initialisation and colour setup, and draws them in that same order. Hangers built from data are
 * scaled with a factor recomputed from the stored output context on each add. The loose-value form
 * passes its location unscaled and always gets empty item colours.
 */
using System;
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
    internal class HangerData : ILoggable
    {
        private readonly List<Hanger> _hangers = new List<Hanger>();
        private readonly FrameOutputContext _outputContext;
        public int Size => _hangers.Count;
        public bool IsEmpty => _hangers.Count < 1;
        public IEnumerable<Hanger> Hangers => _hangers;

        public HangerData(FrameOutputContext outputContext)
        {
            _outputContext = outputContext;
        }

        public void DrawHangers(OutputContext output)
        {
            foreach (Hanger hanger in _hangers)
            {
                hanger.Draw(output);
            }
        }
        
        public void AddHanger(IHanger data, DiagramOptions options)
        {
            Hanger hanger = new Hanger();

            // The scale is recalculated from the output context on every add; data that is not a
            // coloured item yields empty item colours.
            hanger.InitialiseData(data, Units.CalculateScaleToInternalUnits(_outputContext));
            hanger.InitialiseItemColours(data as IColouredItem, options);
            
            _hangers.Add(hanger);
        }

        public void AddHanger(Colour hangerColour, 
            bool isTop,
            string memberId, 
            string fixing,
            Vector2 hangerLocation, 
            int jointId, 
            int quantity,
            DiagramOptions options)
        {
            Hanger hanger = new Hanger();

            hanger.InitialiseData(isTop, memberId, fixing, hangerLocation, jointId, quantity);
            // No coloured item is passed, so this hanger's item colours are always empty.
            hanger.InitialiseItemColours(null, options);

            _hangers.Add(hanger);
        }

        /// <summary>
        /// Returns false with a null hanger for any index outside 0 to Size − 1: with three
        /// hangers, index 3 or -1 finds nothing.
        /// </summary>
        public bool TryFindHanger(int index, out Hanger hanger)
        {
            bool found = false;

            if (index >= 0 && index < Size)
            {
                hanger = _hangers[index];
                found = true;
            }
            else
            {
                hanger = null;
            }

            return found;
        }
        #region ILoggable Implementation

        public string LogId => "Hangers";

        public string ObjectType => "Hanger Collection";

        public void DumpState(Log output)
        {
            output.LogState(_hangers);
        }
        #endregion
    }
}

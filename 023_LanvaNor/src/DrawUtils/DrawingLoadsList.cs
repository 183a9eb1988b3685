/*
 * Stacks loads into rows so that loads whose ranges overlap land in different rows, in input
 * order. Enumeration yields the rows, from row 0 upward.
 */
using QualaRio.Utils;
using AlveRen;
using System.Collections;
using System.Collections.Generic;

namespace LanvaNor.DrawUtils
{
    public class DrawingLoadsList : IEnumerable<IEnumerable<DrawingLoad>>
    {
        private List<List<DrawingLoad>> _DrawingLoads = new List<List<DrawingLoad>>();

        public DrawingLoadsList(IEnumerable<DrawingLoad> drawingLoads)
        {
            ArrangeForCollision(drawingLoads);
        }

        /// <summary>
        /// Each load goes into the first row where no blocking load overlaps its range, using a
        /// tolerance of 0.0001. If every existing row collides, the load starts a new row.
        /// </summary>
        private void ArrangeForCollision(IEnumerable<DrawingLoad> drawingLoads)
        {
            foreach (var drawingLoad in drawingLoads)
            {
                int insertRow = 0;
                for(int i=0;i<_DrawingLoads.Count;i++)
                {
                    foreach(var dwLoad in _DrawingLoads[i])
                    {
                        // Concrete, concrete-down, group and group-end loads already placed in a
                        // row never block a later load. A new load of those types is still checked
                        // against the others.
                        if (dwLoad.type != AlveRen.GenericLoadType.CONCRETE && dwLoad.type != AlveRen.GenericLoadType.CONCRETE_DOWN &&
                            dwLoad.type != AlveRen.GenericLoadType.GROUP_LOAD && dwLoad.type != AlveRen.GenericLoadType.GROUP_END_LOAD)
                        {
                            if (RangeUtils.RangeOverlap(dwLoad.startLocation, dwLoad.endLocation, drawingLoad.startLocation, drawingLoad.endLocation, 0.0001))
                            {
                                insertRow = i + 1;
                                break;
                            }
                        }
                    }

                    // insertRow is still i only when row i had no collision. If row 0 collides,
                    // insertRow becomes 1, and row 1 is then accepted unless it also collides.
                    if (insertRow == i)
                        break;
                }

                // Loads that would need row 55 or higher are dropped and do not appear in any row.
                if (insertRow >= 55)
                    continue; //skip this load there's not enought space

                if(insertRow >= _DrawingLoads.Count)
                {
                    List<DrawingLoad> drawingLoadList = new List<DrawingLoad>{drawingLoad};
                    _DrawingLoads.Add(drawingLoadList);
                }
                else
                {
                    _DrawingLoads[insertRow].Add(drawingLoad);
                }
            }
        }

        #region IEnumerable implementation
        public IEnumerator<IEnumerable<DrawingLoad>> GetEnumerator()
        {
            return _DrawingLoads.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion
    }
}

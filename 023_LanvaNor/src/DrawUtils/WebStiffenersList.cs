/*
 * Sorts a member's web stiffeners into rows for drawing, one list per row. The constructor first
 * makes one empty row per load-list entry. When accessories are given, it sorts the stiffeners by
 * type and places each one in turn. Its row comes from DrawingUtils.DrawingRowsUnderStiffener,
 * queried over a window 10 units either side of its scaled position, with this list passed in as
 * it stands so far. Enumeration yields every row in order, including empty ones.
 */
using LanvaNor.ReportCreators.BCWeb;
using RenteVio;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AlveRen;
using QualaRio;

namespace LanvaNor.DrawUtils
{
    public class WebStiffenersList : IEnumerable<IEnumerable<WebStiffener>>
    {
        /// <summary>
        /// Placement order: horizontal (1), then full-height full vertical (2), then full-height
        /// half vertical (3), then half-height full vertical (4). A type missing from this map
        /// makes the OrderBy throw KeyNotFoundException, which happens at ToList.
        /// </summary>
        static readonly Dictionary<WebStiffener.WebStiffenerTypeEnum, int> wsTypeOrder = 
            new Dictionary<WebStiffener.WebStiffenerTypeEnum, int>()
            {{WebStiffener.WebStiffenerTypeEnum.FullVerticalWSHalfHeight, 4},
            {WebStiffener.WebStiffenerTypeEnum.HalfVerticalWSFullHeight, 3},
            {WebStiffener.WebStiffenerTypeEnum.FullVerticalWSFullHeight, 2},
            {WebStiffener.WebStiffenerTypeEnum.HorizontalWS, 1}, };

        private List<List<WebStiffener>> _WebStiffeners = new List<List<WebStiffener>>();

        public WebStiffenersList(
            double stageLength, 
            AccessoryDetails accessories, 
            HorizontalMemberPayloadDTO payload, 
            DrawingLoadsList loadList)
        {
            Init(loadList);
            if (accessories != null)
            {
                ArrangeForCollision(stageLength, accessories, payload, loadList);
            }
        }

        private void Init(DrawingLoadsList loadList)
        {
            // Guarantees at least one row per load-list entry, even if no stiffener lands in some
            // of them.
            while (_WebStiffeners.Count() < loadList.Count())
            {
                _WebStiffeners.Add(new List<WebStiffener>());
            }
        }

        private void ArrangeForCollision(double stageLength, AccessoryDetails accessories, HorizontalMemberPayloadDTO payload, DrawingLoadsList loadList)
        {
            foreach (WebStiffener ws in accessories.webStiffenerColl.OrderBy(x => wsTypeOrder[x.wsType]).ToList())
            {
                // For example, if GetRelativeLocation returns 0.25 and stageLength is 400,
                // location is 100 and the row query spans 90 to 110.
                double location = DrawingUtils.GetRelativeLocation(payload, ws.location) * stageLength;
                int row = DrawingUtils.DrawingRowsUnderStiffener(location - 10d, location + 10d, stageLength, payload, loadList, this);
                // Grows the list when the returned row is past the end, leaving any skipped rows
                // empty.
                while (_WebStiffeners.Count <= row)
                {
                    _WebStiffeners.Add(new List<WebStiffener>());
                }
                _WebStiffeners[row].Add(ws);
            }
        }

        public IEnumerator<IEnumerable<WebStiffener>> GetEnumerator()
        {
            return _WebStiffeners.GetEnumerator();
        }


        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

}

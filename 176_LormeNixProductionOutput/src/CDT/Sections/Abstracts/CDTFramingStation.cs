/*
 * Abstract base for framing-station records that have an X/Y/Z start point and a member id, with
 * Write supplied by subclasses. ShiftY rebuilds the Y start through CDTHelper.CreateValue under a
 * given scheme. SortFramingStation removes duplicate stations and orders them before output. It
 * takes one of two paths, chosen by the writer's version.
 */
using LormeNix.Production.Output.CDT.Enums;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Utilities;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Production.Output.CDT.Sections.Abstracts
{
    public abstract class CDTFramingStation
    {
        protected CDTValue _xBeginValue;
        protected CDTValue _yBeginValue;
        protected CDTValue _zBeginValue;
        protected long _memberId;

        public CDTFramingStation()
        {
        }

        public CDTFramingStation(CDTValue xBegin, CDTValue yBegin, CDTValue zBegin, long memberId)
        {
            _xBeginValue = xBegin;
            _yBeginValue = yBegin;
            _zBeginValue = zBegin;
            _memberId = memberId;
        }

        public CDTValue XBegin
        {
            get { return _xBeginValue; }
            set { _xBeginValue = value; }
        }

        public CDTValue YBegin
        {
            get { return _yBeginValue; }
            set { _yBeginValue = value; }
        }

        public CDTValue ZBegin
        {
            get { return _zBeginValue; }
            set { _zBeginValue = value; }
        }

        public long MemberId
        {
            get { return _memberId; }
            set { _memberId = value; }
        }

        public abstract void Write(CDTWriter writer);

        public virtual void ShiftY(double shiftValue, CDTScheme scheme)
        {
            // A new value is built from the raw Value plus the shift, so the scheme decides how
            // the shifted value is represented.
            _yBeginValue = CDTHelper.CreateValue(_yBeginValue.Value + shiftValue, scheme);
        }

        public static IEnumerable<CDTFramingStation> SortFramingStation(IEnumerable<CDTFramingStation> framingStations, CDTWriter writer)
        {
            // For versions other than V3, stations whose converted X, Y and Z all match collapse
            // to the first one. The survivors are ordered by raw Y descending, then X ascending,
            // then Z ascending.
            if (writer.Version != CDTVersion.V3)
            {
                return framingStations.GroupBy(f => new { X = f.XBegin.ConvertedValue, Y = f.YBegin.ConvertedValue, Z = f.ZBegin.ConvertedValue })
                    .Select(r => r.First())
                    .OrderByDescending(f => f.YBegin.Value)
                    .ThenBy(f => f.XBegin.Value)
                    .ThenBy(f => f.ZBegin.Value)
                    .ToList();
            }
            else
            {
                // V3 groups on converted X and Y only, so stations that differ only in Z merge
                // into one.
                var groups = framingStations.GroupBy(f => new { X = f.XBegin.ConvertedValue, Y = f.YBegin.ConvertedValue });

                List<CDTFramingStation> fixedGroups = new List<CDTFramingStation>();
                foreach (var group in groups)
                {
                    // Every station in a V3 group must be a CDTFramingStationV3, or this cast
                    // throws.
                    System.Collections.Generic.IEnumerable<char> distinctChars = group.SelectMany(fs => ((CDTFramingStationV3)fs).Indexes.ToCharArray()).Distinct();
                    string orderedChars = string.Empty;
                    // The group's characters are sorted and joined; for example, Indexes "CA" and
                    // "BA" give "ABC".
                    foreach (char c in distinctChars.OrderBy(i => i))
                    {
                        orderedChars += c;
                    }

                    // The group's first station is changed in place and reused, so the caller's
                    // object ends up carrying the merged Indexes.
                    CDTFramingStationV3 newFramingStation = group.First() as CDTFramingStationV3;
                    newFramingStation.Indexes = orderedChars;
                    fixedGroups.Add(newFramingStation);
                }

                // Z plays no part in V3 ordering, because it was dropped from the grouping.
                return fixedGroups.OrderByDescending(f => f.YBegin.Value)
                  .ThenBy(f => f.XBegin.Value)
                  .ToList();
            }
        }

    }
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using Daldaren.Shared;
using LormeNix.Utilities;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// Mask helpers and the registry of the entities' line enumerations and their default colours
    /// (callers name it Daldaren.ServiceInterfaces.Types).
    /// </summary>
    public static partial class Types
    {
        private static readonly Dictionary<Enum, List<Type>> entityEnums = new Dictionary<Enum, List<Type>>();
        private static readonly Dictionary<Enum, Tuple<Color, Color, object>> defaultColorStyles = new Dictionary<Enum, Tuple<Color, Color, object>>();
        private static readonly Dictionary<Enum, ViewType> validViewTypes = new Dictionary<Enum, ViewType>();

        /// <summary>
        /// The part of a mask that names the entity's own lines; a Mask holds only those switch bits,
        /// so it is the whole mask.
        /// </summary>
        public static Mask LocalMask(Mask mask)
        {
            return mask;
        }

        /// <summary>
        /// The switch bit of one line of an entity family: bit n for the line whose value is n
        /// (0 to 62); a line of a [Flags] enumeration is its own bit.
        /// </summary>
        public static Mask MaskDetail(this Enum family, Enum lineID)
        {
            if (lineID.GetType().IsDefined(typeof(FlagsAttribute), false))
                return new Mask(Convert.ToInt64(lineID));
            int bit = Convert.ToInt32(lineID);
            if (bit < 0 || bit > 62)
                throw new ArgumentOutOfRangeException("lineID", lineID, "A line id must lie in 0 to 62.");
            return new Mask(1L << bit);
        }

        /// <summary>
        /// The switch bit of the line whose value (0 to 62) is given as a number (part 215's dado cut).
        /// </summary>
        public static Mask MaskDetail(this Enum family, int lineID)
        {
            if (lineID < 0 || lineID > 62)
                throw new ArgumentOutOfRangeException("lineID", lineID, "A line id must lie in 0 to 62.");
            return new Mask(1L << lineID);
        }

        /// <summary>
        /// The whole mask of an entity family: every line of it. A Mask holds only the lines'
        /// switch bits, so it is every switch.
        /// </summary>
        /// <summary>
        /// The mask of a line id on its own (part 204's custom component pieces ask so): the same
        /// mask as under any family, since a line's mask is its id's bit.
        /// </summary>
        public static Mask MaskDetail(this Enum lineID)
        {
            return MaskDetail(null, lineID);
        }

        public static Mask Mask(Enum family)
        {
            return global::Daldaren.Shared.Mask.MinusOne;
        }

        /// <summary>
        /// Records the line enumeration of an entity family (once).
        /// </summary>
        public static void RegisterEntityEnum(Enum family, Type lineEnum)
        {
            lock (entityEnums)
            {
                List<Type> types;
                if (!entityEnums.TryGetValue(family, out types))
                    entityEnums.Add(family, types = new List<Type>());
                if (!types.Contains(lineEnum))
                    types.Add(lineEnum);
            }
        }

        /// <summary>
        /// Records the default line and fill colour of one line; a later call for the same line
        /// replaces it.
        /// </summary>
        public static void RegisterDefaultColorStyle(Enum family, Enum lineID, Color lineColor, Color fillColor, object lineStyle = null)
        {
            lock (defaultColorStyles)
            {
                defaultColorStyles[lineID] = Tuple.Create(lineColor, fillColor, lineStyle);
            }
        }

        /// <summary>
        /// The drawing data of every line given a default colour so far (its mask, the line's
        /// name, its line and fill colour), for a run that reads no colour settings.
        /// </summary>
        public static RuntimeDrawingData[] DefaultColorRuntimeDrawingData()
        {
            lock (defaultColorStyles)
            {
                var data = new List<RuntimeDrawingData>();
                foreach (KeyValuePair<Enum, Tuple<Color, Color, object>> style in defaultColorStyles)
                    data.Add(new RuntimeDrawingData { Mask = MaskDetail(style.Key), InvariantName = style.Key.ToString(), Color = style.Value.Item1, FillColor = style.Value.Item2 });
                return data.ToArray();
            }
        }

        /// <summary>
        /// The visibility switches of a kind of view: each registered line shown in it (its
        /// ValidViewType, or the views SetValidViewType gave it) and not NoSwitch is a switch of its
        /// name (LocDisplayName), category (SwitchCategory; else Lines), slave lines and default
        /// colour, off where SwitchOffByDefault, under one switch for each category (partly on
        /// where its lines differ).
        /// </summary>
        public static RuntimeDrawingData[] SwitchRuntimeDrawingData(ViewType viewType)
        {
            var lines = new List<RuntimeDrawingData>();
            lock (entityEnums)
            {
                foreach (FieldInfo field in entityEnums.Values.SelectMany(types => types).Distinct().SelectMany(type => type.GetFields(BindingFlags.Public | BindingFlags.Static)))
                {
                    var lineID = (Enum)field.GetValue(null);
                    if (!validViewTypes.TryGetValue(lineID, out ViewType shownIn))
                        shownIn = field.GetCustomAttribute<ValidViewTypeAttribute>()?.ViewType ?? ViewType.None;
                    if ((shownIn & viewType) == ViewType.None || field.IsDefined(typeof(NoSwitchAttribute)))
                        continue;
                    SwitchCategoryAttribute category = field.GetCustomAttribute<SwitchCategoryAttribute>();
                    defaultColorStyles.TryGetValue(lineID, out Tuple<Color, Color, object> colors);
                    lines.Add(new RuntimeDrawingData
                    {
                        InvariantName = field.DeclaringType.Name + "." + field.Name,
                        Name = lineID.ExtractDisplayName(),
                        Category = category?.Category ?? SwitchCategory.Lines,
                        SubCategory = category?.SubCategory ?? SwitchSubCategory.SubcategoryNone,
                        Mask = MaskDetail(lineID),
                        SlaveMask = field.GetCustomAttributes<SlaveLineIDs>().SelectMany(slaves => slaves.LineIDs.Select(id => MaskDetail((Enum)Enum.Parse(slaves.LineIDType, id)))).Aggregate(global::Daldaren.Shared.Mask.Zero, (mask, slave) => mask | slave),
                        Color = colors?.Item1 ?? Color.Black,
                        FillColor = colors?.Item2 ?? Color.Transparent,
                        CheckedStatus = field.IsDefined(typeof(SwitchOffByDefaultAttribute)) ? SwitchInfo.OFF : SwitchInfo.ON
                    });
                }
            }
            return lines.GroupBy(line => line.Category).Select(category => new RuntimeDrawingData
            {
                InvariantName = category.Key.ToString(),
                Name = category.Key.ExtractDisplayName(),
                Category = category.Key,
                Mask = category.Aggregate(global::Daldaren.Shared.Mask.Zero, (mask, line) => mask | line.Mask),
                SlaveMask = category.Aggregate(global::Daldaren.Shared.Mask.Zero, (mask, line) => mask | line.SlaveMask),
                CheckedStatus = category.Select(line => line.CheckedStatus).Distinct().Count() == 1 ? category.First().CheckedStatus : SwitchInfo.INDET,
                SubTypes = category.ToArray()
            }).ToArray();
        }

        /// <summary>
        /// Records the views a line of the family is shown in (as a ValidViewType attribute on the
        /// line would; a later call for the same line replaces it).
        /// </summary>
        public static void SetValidViewType(Enum family, Enum lineID, ViewType viewType)
        {
            lock (validViewTypes)
            {
                validViewTypes[lineID] = viewType;
            }
        }
    }
}

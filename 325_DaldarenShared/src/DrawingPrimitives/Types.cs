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

        private static readonly Dictionary<object, Mask> lineMasks = new Dictionary<object, Mask>();
        private static readonly Dictionary<Enum, Mask> familyMasks = new Dictionary<Enum, Mask>();

        /// <summary>
        /// The part of a mask that names the entity's own lines; each line has a switch of its own,
        /// so it is the whole mask.
        /// </summary>
        public static Mask LocalMask(Mask mask)
        {
            return mask;
        }

        /// <summary>
        /// The switch of one line of an entity family: each line (of each enumeration) has its own,
        /// given as the family registers its lines or as the line is first asked for; a value of a
        /// [Flags] enumeration has the switches of its flags.
        /// </summary>
        public static Mask MaskDetail(this Enum family, Enum lineID)
        {
            Type lineType = lineID.GetType();
            if (!lineType.IsDefined(typeof(FlagsAttribute), false))
                return LineMask(family, lineID);
            long value = Convert.ToInt64(lineID);
            Mask mask = global::Daldaren.Shared.Mask.Zero;
            for (int bit = 0; bit < System.Runtime.InteropServices.Marshal.SizeOf(Enum.GetUnderlyingType(lineType)) * 8; bit++)
            {
                if ((value & (1L << bit)) != 0)
                    mask = mask | LineMask(family, (Enum)Enum.ToObject(lineType, 1L << bit));
            }
            return mask;
        }

        /// <summary>
        /// The switch of the family's line whose value is given as a number (part 215's dado cut).
        /// </summary>
        public static Mask MaskDetail(this Enum family, int lineID)
        {
            return LineMask(family, Tuple.Create(family, lineID));
        }

        /// <summary>
        /// The mask of a line id on its own (part 204's custom component pieces ask so): the same
        /// mask as under any family, since a line's switch is its own.
        /// </summary>
        public static Mask MaskDetail(this Enum lineID)
        {
            return MaskDetail(null, lineID);
        }

        /// <summary>
        /// The whole mask of an entity family: every line it registered or was asked for under it.
        /// </summary>
        public static Mask Mask(Enum family)
        {
            lock (lineMasks)
            {
                return familyMasks.TryGetValue(family, out Mask mask) ? mask : global::Daldaren.Shared.Mask.Zero;
            }
        }

        // The line's switch (the next one free for a line not seen before), kept among the family's.
        private static Mask LineMask(Enum family, object line)
        {
            lock (lineMasks)
            {
                if (!lineMasks.TryGetValue(line, out Mask mask))
                    lineMasks.Add(line, mask = global::Daldaren.Shared.Mask.Switch(lineMasks.Count));
                if (family != null && !(familyMasks.TryGetValue(family, out Mask lines) && mask.IsWithin(lines)))
                    familyMasks[family] = lines | mask;
                return mask;
            }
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
            foreach (Enum lineID in Enum.GetValues(lineEnum))
                MaskDetail(family, lineID);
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

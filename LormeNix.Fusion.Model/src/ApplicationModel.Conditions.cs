using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.TrussHelper;

namespace LormeNix.Fusion.Model
{
    /// <summary>
    /// What the labour costing's conditions offer: the attributes of each condition of the component
    /// details, the truss end details, and the structure program's aliases of the wall member types.
    /// </summary>
    public sealed partial class ApplicationModel
    {
        private static readonly Dictionary<ComponentPieceWallMemberType, string> _wallMemberTypeAliases = new Dictionary<ComponentPieceWallMemberType, string>();

        /// <summary>
        /// The condition attributes of the component details by the name of their condition (a
        /// detail without a condition of its own that names one), read from
        /// <see cref="ComponentDetails"/>.
        /// </summary>
        public static Dictionary<string, IList<ComponentDetailMapping>> ConditionAttributeMapping
        {
            get
            {
                return ComponentDetails.Where(mapping => !mapping.HasCondition && !string.IsNullOrEmpty(mapping.ConditionName))
                    .GroupBy(mapping => mapping.ConditionName)
                    .ToDictionary(group => group.Key, group => (IList<ComponentDetailMapping>)group.ToList());
            }
        }

        /// <summary>
        /// The truss end details a truss condition can name (the regional truss helper's), which the
        /// program loads after log-on.
        /// </summary>
        public static IList<IEndDetailAttribute> EndDetailAttributes { get; set; } = new List<IEndDetailAttribute>();

        /// <summary>
        /// Reads the structure program's screen alias set (term to alias): each wall member type
        /// whose term (its name in words, "KingStud" as "King Stud") has an alias there takes it.
        /// </summary>
        public static void LoadStructureAliasSchemes()
        {
            Hashtable aliases = Strings.ScreenAliasSet;
            _wallMemberTypeAliases.Clear();
            foreach (ComponentPieceWallMemberType memberType in Enum.GetValues(typeof(ComponentPieceWallMemberType)))
            {
                if (aliases?[Term(memberType)] is string alias && !string.IsNullOrWhiteSpace(alias))
                {
                    _wallMemberTypeAliases[memberType] = alias;
                }
            }
        }

        /// <summary>
        /// The loaded alias of the wall member type; empty where none was loaded.
        /// </summary>
        public static string GetWallMemberTypeAlias(ComponentPieceWallMemberType memberType)
        {
            return _wallMemberTypeAliases.TryGetValue(memberType, out string alias) ? alias : string.Empty;
        }

        private static string Term(ComponentPieceWallMemberType memberType)
        {
            return Regex.Replace(memberType.ToString(), "(?<=[a-z])(?=[A-Z])", " ");
        }
    }
}

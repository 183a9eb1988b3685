using System;
using System.Collections.Generic;
using Daldaren.ServiceInterfaces;
using LormeNix.LoadingDefinitions;

namespace Daldaren.Engineering
{
    /// <summary>
    /// A load of one load case acting down or up (a bearing's loads; parts 054 and 204 assemble them
    /// into a loading standard's load cases).
    /// </summary>
    public interface ILoadCaseComponent
    {
        LoadCaseComponent TypeOfLoad { get; }

        BearingLoadDirection Direction { get; }

        float PointLoadValue { get; }
    }

    /// <summary>
    /// One assembled load case: its kind, the sum of its downward loads (negative) and of its
    /// upward loads (positive).
    /// </summary>
    public class AssembledLoadCase
    {
        public AssembledLoadCase(LoadCaseType loadCaseType)
        {
            LoadCaseType = loadCaseType;
        }

        public LoadCaseType LoadCaseType { get; }

        public float DownwardValue { get; internal set; }

        public float UpwardValue { get; internal set; }
    }

    public class LoadCaseCollection : List<AssembledLoadCase>
    {
    }

    public static class LoadCaseAssemblerExtensions
    {
        /// <summary>
        /// Sorts the loads into the load case kinds they belong to (dead; live, occupancy and the
        /// decking's live loads; storage; snow and wind cases into snow and wind) and sums each kind's
        /// downward and upward loads. Kinds the standard does not offer are left out unless
        /// <paramref name="includeUnsupportedCases"/>; kinds with no load only with
        /// <paramref name="includeUnloadedCases"/>. Loads of no kind are left out.
        /// </summary>
        public static LoadCaseCollection AssembleLoadCases(this LoadCaseAssembler assembler, IEnumerable<ILoadCaseComponent> components,
            bool includeUnloadedCases, bool includeUnsupportedCases)
        {
            var cases = new Dictionary<LoadCaseType, AssembledLoadCase>();
            foreach (var component in components)
            {
                LoadCaseType type;
                if (!TryGetLoadCaseType(component.TypeOfLoad, out type))
                    continue;
                AssembledLoadCase loadCase;
                if (!cases.TryGetValue(type, out loadCase))
                    cases.Add(type, loadCase = new AssembledLoadCase(type));
                if (component.Direction == BearingLoadDirection.Up)
                    loadCase.UpwardValue += Math.Abs(component.PointLoadValue);
                else
                    loadCase.DownwardValue -= Math.Abs(component.PointLoadValue);
            }

            var result = new LoadCaseCollection();
            foreach (LoadCaseType type in Enum.GetValues(typeof(LoadCaseType)))
            {
                AssembledLoadCase loadCase;
                if (!cases.TryGetValue(type, out loadCase) && !includeUnloadedCases)
                    continue;
                if (!includeUnsupportedCases && !assembler.LoadCaseFilter.IsLoadCaseTypeSupported(type))
                    continue;
                result.Add(loadCase ?? new AssembledLoadCase(type));
            }
            return result;
        }

        private static bool TryGetLoadCaseType(LoadCaseComponent component, out LoadCaseType type)
        {
            switch (component)
            {
                case LoadCaseComponent.Dead:
                    type = LoadCaseType.Dead;
                    return true;
                case LoadCaseComponent.Live:
                case LoadCaseComponent.Occupancy:
                case LoadCaseComponent.AbstractDeckingLive:
                case LoadCaseComponent.AbstractDeckingOccupancy:
                    type = LoadCaseType.Live;
                    return true;
                case LoadCaseComponent.Storage:
                    type = LoadCaseType.Storage;
                    return true;
            }
            string name = component.ToString();
            type = name.IndexOf("Snow", StringComparison.Ordinal) >= 0 ? LoadCaseType.Snow_S : LoadCaseType.Wind_W;
            return name.IndexOf("Snow", StringComparison.Ordinal) >= 0 || name.IndexOf("Wind", StringComparison.Ordinal) >= 0;
        }
    }
}

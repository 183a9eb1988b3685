using System.Collections.Generic;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The manager controller of a structure's options (the projects shell registers it and its
    /// model sync looks options up through it).
    /// </summary>
    public interface IOptionManagerBC
    {
        /// <summary>The options and all their sub-options, each option before its sub-options.</summary>
        IEnumerable<Option> GetOptions(IEnumerable<Option> options);
    }

    /// <summary>
    /// The manager controller of options, over part 180's option controller.
    /// </summary>
    public class OptionManagerBC : RootEntityManagerBC<Option, OptionManagerBC>, IOptionManagerBC
    {
        protected override bool Realize(Option entity)
        {
            return true;
        }

        public IEnumerable<Option> GetOptions(IEnumerable<Option> options)
        {
            List<Option> allOptions = new List<Option>();
            if (options == null)
            {
                return allOptions;
            }

            foreach (Option option in options)
            {
                allOptions.Add(option);
                allOptions.AddRange(GetOptions(option.SubOptions));
            }

            return allOptions;
        }
    }
}

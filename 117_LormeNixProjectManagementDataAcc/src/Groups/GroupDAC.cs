using System;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.DataAccess.Groups
{
    /// <summary>
    /// The DAC that the project management DAC factory maps the group kinds to (structure,
    /// project, invoice, seal and supplier groups, banding and production packs). No file gives its
    /// statements; it holds the data context it is given, as the other DACs do.
    /// </summary>
    public sealed class GroupDAC : IDataAccessController
    {
        private IDataContext _context = DataContextBuilder.DefaultContext;

        public IDataContext DataContext
        {
            get { return _context; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("DataContext");
                }

                _context = value;
            }
        }
    }
}

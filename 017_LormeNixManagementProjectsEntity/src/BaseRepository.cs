/*
 * Keeps the context given at construction so repository subclasses can query through it. It does
 * not check for null.
 */
using System.Data.Entity;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess
{
    public class BaseRepository<T> where T : DbContext
    {
        public BaseRepository (T context) 
        {
            this.DataContext = context;
        }

        protected T DataContext { get; }
    }
}

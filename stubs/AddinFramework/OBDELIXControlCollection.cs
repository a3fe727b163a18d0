// Stands in for the add-in framework (ObroVik.MSO): the Controls collection of ribbon tabs and
// groups, command bars and popups.
using System.Collections.ObjectModel;

namespace ObroVik.MSO
{
    /// <summary>
    /// Controls in the order they were added, indexed from 0. A control already in the collection
    /// is not added a second time.
    /// </summary>
    public class OBDELIXControlCollection<T> : Collection<T> where T : class
    {
        protected override void InsertItem(int index, T item)
        {
            if (!this.Contains(item))
                base.InsertItem(index, item);
        }
    }
}

using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DTO;

namespace UI
{
  /// <summary>
  /// FormSelectJobs was made from the Newsfeed Server import dialog; this gives it back the list of
  /// Newsfeed Server jobs: the same form, with their names to check.
  /// </summary>
  public partial class FormSelectJobs
  {
    protected FormSelectJobs(IList items, string displayMember)
      : this()
    {
      checkedListBoxJobs.DataSource = items;
      checkedListBoxJobs.DisplayMember = displayMember;
    }

    /// <summary>
    /// Returns null, not an empty list, when nothing is checked.
    /// </summary>
    protected List<T> GetSelectedItems<T>()
    {
      if (checkedListBoxJobs.CheckedItems.Count > 0)
      {
        return checkedListBoxJobs.CheckedItems.Cast<T>().ToList();
      }
      return null;
    }
  }

  public class FormNewsfeedServerImport : FormSelectJobs
  {
    public FormNewsfeedServerImport(List<NewsfeedServerJob> nfsJobList)
      : base(nfsJobList, "Name")
    {
      Text = "Import Newsfeed Server jobs";
    }

    public new List<NewsfeedServerJob> GetSelectedJobs()
    {
      return GetSelectedItems<NewsfeedServerJob>();
    }
  }
}

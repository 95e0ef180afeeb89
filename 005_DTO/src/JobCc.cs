/*
 * Groups jobs under a name with change tracking; the Jobs setter flags a change only when a
 * different list object is assigned, so edits inside the current list go unnoticed.
 */
using System.Collections.Generic;
using Cylerio.CommonLibrary.Extensions;

namespace DTO
{
    public class JobCc : DtoBase
    {
        private string _name;
        private List<Job> _jobs = new List<Job>();

        public JobCc(){}

        public JobCc(ChangeDetector changeLog) : base(changeLog)
        {}

        public List<Job> Jobs
        {
            get => _jobs;
            set
            {
                if (ReferenceEquals(value, _jobs)) return;
                _jobs = value;
                SetChanged();
            }
        }

        [MaxLength(80)]
        public string Name
        {
            get => _name;
            set
            {
                // Here the flag is raised after the store, the reverse of the order used in
                // Filter.
                if (value == _name) return;
                // Renaming flags a change.
                _name = value.CutOff(80);
                SetChanged();
            }
        }

        public bool Expanded { get; set; }

    }
}

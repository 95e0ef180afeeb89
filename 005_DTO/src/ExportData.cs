/*
 * Bundles a version string with a list of jobs, which starts empty but can be replaced, null
 * included.
 */
using System.Collections.Generic;

namespace DTO
{
    public class ExportData
    {
        private List<Job> _jobs = new List<Job>();
        private string _version;

        public List<Job> Jobs
        {
            get => _jobs;
            set => _jobs = value;
        }

        public string Version
        {
            get => _version;
            set => _version = value;
        }
    }
}

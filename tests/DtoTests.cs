/*
 * Checks the change tracking a Job shares through its DataChangedDetector: assigning an equal
 * value changes nothing, the first real change raises OnHasChangesChanged once with the job as
 * sender, and AcceptChanges clears the flag and raises it again.
 */
using System.Collections.Generic;
using DTO;
using Xunit;

namespace Tests
{
    public class DtoTests
    {
        [Fact]
        public void SharedDetectorFlagsTheTreeOnceAndAcceptResets()
        {
            var job = new Job { JobName = "a" };
            job.AcceptChanges();
            var flips = new List<object>();
            job.DataChangedDetector.OnHasChangesChanged += (s, e) => flips.Add(s);

            job.JobName = "a";
            Assert.False(job.HasChanges());

            job.JobName = "b";
            job.JobName = "c";
            Assert.True(job.HasChanges());
            Assert.Single(flips);
            Assert.Same(job, flips[0]);

            job.AcceptChanges();
            Assert.False(job.HasChanges());
            Assert.Equal(2, flips.Count);
        }
    }
}

/*
 * Adds job and transformation names to a result log, each turned from null into empty text before
 * WithMaxLength.
 */
using System;
using Cylerio.CommonLibrary.Extensions;

namespace DTO
{
    public class ResultLogWithParents : ResultLog, IComparable
    {
        private string _jobName;

        [MaxLength(80)]
        public string JobName
        {
            get => _jobName;
            set => _jobName = (value ?? "").WithMaxLength(80);
        }

        private string _transformationName;

        [MaxLength(50)]
        public string TransformationName
        {
            get => _transformationName;
            set => _transformationName = (value ?? "").WithMaxLength(50);
        }

        public int CompareTo(object obj)
        {
            // Sorts by Id ascending, e.g. Id 3 against Id 7 gives a negative result; null or any
            // other type compares as equal (0).
            if (obj is ResultLogWithParents temp)
            {
                return Id.CompareTo(temp.Id);
            }

            return 0;
        }
    }
}

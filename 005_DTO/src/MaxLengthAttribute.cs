/*
 * Marks a property with a length limit that GetMaxLength reads back by reflection, e.g.
 * typeof(JobCc) with "Name" yields 80.
 */
using System;

namespace DTO
{

    [AttributeUsage(AttributeTargets.Property)]
    public class MaxLengthAttribute : Attribute
    {
        readonly int _length;

        public MaxLengthAttribute(int length)
        {
            _length = length;
        }

        public int Length => _length;

        public static int GetMaxLength(Type info, string property)
        {
            // Throws if the public property is missing or carries no MaxLengthAttribute.
            return (info.GetProperty(property).GetCustomAttributes(typeof(MaxLengthAttribute), false)[0] as MaxLengthAttribute).Length;
        }
    }
}

/*
 * Holds one result message for a transformation with its id, time and severity.
 */
using System;

namespace DTO
{
    public class ResultLog
    {
        public int Id { get; set; }
        public int TransformationId { get; set; }
        public DateTime DateTime { get; set; }
        public string Info { get; set; }
        public int Severity { get; set; }
    }
}

/*
 * Holds one logged event with time, severity, data and an Info text passed through CutOff using
 * the 255 limit declared on it.
 */
using System;
using Cylerio.CommonLibrary.Extensions;

namespace DTO
{
    public class EventLog
    {
        public int Id { get; set; }

        public DateTime DateTime { get; set; }

        private string _info;
        [MaxLength(255)]
        public string Info { get=> _info;
            set => _info = value.CutOff(255);
        }

        public string Data { get; set; }

        public int Severity { get; set; }
    }
}

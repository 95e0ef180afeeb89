/*
 * Holds one embedded item record: job, source, item text and last fetch time. Each setter returns
 * early when the new value equals the stored one and otherwise stores it; Item is also normalised
 * first.
 */
using Cylerio.CommonLibrary.Extensions;
using System;
using System.ComponentModel.DataAnnotations;

namespace DTO
{
    public class EmbeddedItem
    {
        private int _id;
        private int _jobId;
        private int _sourceId;
        private string _item;
        private DateTime? _lastFetched;
        public int Id
        {
            get { return _id; }
            set
            {
                if (value == _id) return;
                _id = value;
            }
        }

        public int JobId
        {
            get { return _jobId; }
            set
            {
                if (value == _jobId) return;
                _jobId = value;
            }
        }

        public int SourceId
        {
            get { return _sourceId; }
            set
            {
                if (value == _sourceId) return;
                _sourceId = value;
            }
        }

        [MaxLength(65535)]
        public string Item
        {
            get { return _item; }
            set
            {
                if (value == _item) return;
                // Null becomes an empty string before WithMaxLength(65535) is applied. While _item
                // is still null, assigning null hits the early return, so Item stays null.
                _item = (value ?? "").WithMaxLength(65535);
            }
        }

        public DateTime? LastFetched
        {
            get { return _lastFetched; }
            set
            {
                if (value == _lastFetched) return;
                _lastFetched = value;
            }
        }
    }
}

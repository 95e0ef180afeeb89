/*
 * Records one execution of a unique id under a transformation, with an optional timestamp; unlike
 * the DtoBase types its setters track no changes and only skip equal assignments.
 */
using System;
using Cylerio.CommonLibrary.Extensions;

namespace DTO
{
    public class ExecutedItem
    {
        private int _id;
        private int _transformationId;
        private string _uniqueId;
        private DateTime? _executionDateTime;

        public int Id
        {
            get { return _id; }
            set
            {
                if (value == _id) return;
                _id = value;
            }
        }

        public int TransformationId
        {
            get { return _transformationId; }
            set
            {
                if (value == _transformationId) return;
                _transformationId = value;
            }
        }

        [MaxLength(65535)]
        public string UniqueId
        {
            get { return _uniqueId; }
            set
            {
                if (value == _uniqueId) return;
                // The equality check runs on the raw value, so assigning null while "" is stored
                // still gets here and stores "" again; null becomes empty text before the 65535
                // limit applies.
                _uniqueId = (value ?? "").WithMaxLength(65535);
            }
        }

        public DateTime? ExecutionDateTime
        {
            get { return _executionDateTime; }
            set
            {
                if (value == _executionDateTime) return;
                _executionDateTime = value;
            }
        }

    }
}

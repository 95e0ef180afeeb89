/*
 * Tracks one changed flag on behalf of one or more DtoBase objects and raises OnHasChangesChanged
 * only when the flag actually flips, passing the owning DtoBase as sender.
 */
using System;

namespace DTO
{
    public class ChangeDetector
    {
        readonly DtoBase _dtoBase;

        public ChangeDetector(DtoBase dtoBase)
        {
            _dtoBase = dtoBase;
        }

        public delegate void HasChangesChanged(object sender, EventArgs e);

        public event HasChangesChanged OnHasChangesChanged;

        public bool HasChanges { get; private set; }

        /// <summary>
        /// Repeated calls while already changed raise nothing, so handlers fire once per
        /// false-to-true transition.
        /// </summary>
        internal void SetChanged()
        {
            if (!HasChanges)
            {
                HasChanges = true;
                if (OnHasChangesChanged != null) OnHasChangesChanged(_dtoBase, new EventArgs());
            }
        }

        internal void AcceptChanges()
        {
            if (HasChanges)
            {
                HasChanges = false;
                if (OnHasChangesChanged != null) OnHasChangesChanged(_dtoBase, new EventArgs());
            }
        }
    }
}

/*
 * Carries the item a Select or Preselect notification refers to, typed as object so one argument
 * class serves every item type.
 */
using System;

namespace Ixronex.Common
{
    internal class SelectEventArgs: EventArgs
    {
        private object _item;

        internal SelectEventArgs(object item)
        {
            _item = item;
        }

        #region public members
        internal object Item
        {
            get
            {
                return _item;
            }
            set
            {
                _item = value;
            }
        }
        #endregion
    }
}

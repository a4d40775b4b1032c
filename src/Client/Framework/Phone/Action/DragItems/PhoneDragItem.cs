/*
 * Carries calls cut or copied from a list as a drag item; the base type keeps the source, the
 * entity the calls came from and the copy type.
 */
using System;
using PELDEBEX.Client.Framework.Phone.Action.EventArgs;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.Client.Framework.Phone.Action.DragItems
{
    /// <summary>
    /// Calls copied or cut from a list.
    /// </summary>
    [Serializable]
    public class PhoneDragItem : BaseDragItem
    {
        public PhoneDragItem(string source, NewPhoneEventArgs[] phones, EntityBase fromEntity, CopyType copyType)
            : base(source, fromEntity, copyType)
        {
            Phones = phones;
        }

        public NewPhoneEventArgs[] Phones { get; private set; }

        /// <summary>
        /// Returns the same array as Phones, so anything that reads the drag item generically sees
        /// exactly the calls.
        /// </summary>
        public override Array Items
        {
            get { return Phones; }
        }
    }
}

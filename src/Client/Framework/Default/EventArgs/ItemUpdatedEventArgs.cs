using System.Collections.Generic;
using PELDEBEX.Client.Framework.Default.Types;

namespace PELDEBEX.Client.Framework.Default.EventArgs
{
    /// <summary>
    /// Items of which one value changed; Type says which.
    /// </summary>
    public class ItemUpdatedEventArgs<T> : System.EventArgs
    {
        public ItemUpdatedEventArgs(ItemUpdatedType type, IList<T> args)
        {
            Type = type;
            Args = args;
        }

        public ItemUpdatedType Type { get; private set; }
        public IList<T> Args { get; private set; }
    }
}

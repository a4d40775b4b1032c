using System;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.Client.Framework
{
    /// <summary>
    /// How items came to the clipboard: copied, cut (a paste moves them) or put there otherwise.
    /// </summary>
    public enum CopyType
    {
        Copy,
        Cut,
        Paste
    }

    /// <summary>
    /// What a drop handler is given beside the dropped data.
    /// </summary>
    public interface IBaseParam
    {
    }

    /// <summary>
    /// Where items are to go: an entity and its parent.
    /// </summary>
    public class CopyItemParam : IBaseParam
    {
        public CopyItemParam(IEntityItem destEntity, IEntityItem parentEntity)
        {
            DestEntity = destEntity;
            ParentEntity = parentEntity;
        }

        public IEntityItem DestEntity { get; private set; }
        public IEntityItem ParentEntity { get; private set; }
    }

    /// <summary>
    /// Items being copied or cut: the module they come from, the entity they were taken from and
    /// the copy type.
    /// </summary>
    [Serializable]
    public abstract class BaseDragItem
    {
        protected BaseDragItem(string source, EntityBase fromEntity, CopyType copyType)
        {
            Source = source;
            FromEntity = fromEntity;
            CopyType = copyType;
        }

        public string Source { get; private set; }
        public EntityBase FromEntity { get; private set; }
        public CopyType CopyType { get; private set; }

        /// <summary>
        /// The items themselves.
        /// </summary>
        public abstract Array Items { get; }
    }

    /// <summary>
    /// A request to move dragged items to an entity and its parent.
    /// </summary>
    public class MoveEventArgs : System.EventArgs
    {
        public MoveEventArgs(object data, IEntityItem entity, IEntityItem parent)
        {
            Data = data;
            Entity = entity;
            Parent = parent;
        }

        public object Data { get; private set; }
        public IEntityItem Entity { get; private set; }
        public IEntityItem Parent { get; private set; }
    }

    /// <summary>
    /// A move as a worker carries it out: the module asking, the drag item, its items and where
    /// they go.
    /// </summary>
    public class MoveEventArgs<TDrag, TArgs> : System.EventArgs where TDrag : BaseDragItem
    {
        public MoveEventArgs(string source, TDrag drag, TArgs[] items, IEntityItem moveToEntity, IEntityItem parent)
        {
            Source = source;
            Drag = drag;
            Items = items;
            MoveToEntity = moveToEntity;
            Parent = parent;
        }

        public string Source { get; private set; }
        public TDrag Drag { get; private set; }
        public TArgs[] Items { get; private set; }
        public IEntityItem MoveToEntity { get; private set; }
        public IEntityItem Parent { get; private set; }
    }
}

using System;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.Client.Framework.Business
{
    /// <summary>
    /// An entity as the client shows it.
    /// </summary>
    public interface IEntityItem
    {
        Guid Id { get; }
        EntityType EntityType { get; }
        EntityBase Entity { get; }
        string Name { get; }

        /// <summary>
        /// A system entity stands for the one whose id is SystemId.
        /// </summary>
        bool IfSystem { get; }

        Guid SystemId { get; }
    }

    public class EntityItem : IEntityItem
    {
        public EntityItem(EntityRecord record)
        {
            Id = record.Id;
            EntityType = record.EntityType;
            Name = record.Name;
            IfSystem = record.IfSystem;
            SystemId = record.SystemId;
        }

        public Guid Id { get; private set; }
        public EntityType EntityType { get; private set; }
        public string Name { get; private set; }
        public bool IfSystem { get; private set; }
        public Guid SystemId { get; private set; }

        public EntityBase Entity
        {
            get { return new EntityBase(EntityType, Id); }
        }
    }

    public class ContactItem : EntityItem
    {
        public ContactItem(EntityRecord record)
            : base(record)
        {
        }
    }

    public class ProjectItem : EntityItem
    {
        public ProjectItem(EntityRecord record)
            : base(record)
        {
            ShareItems = record.ShareItems;
        }

        /// <summary>
        /// Whether the entities the project shares show all their items under it.
        /// </summary>
        public bool ShareItems { get; private set; }
    }
}

// Stand-in for the server's shared data types (PELDEBEX.ServerCluster, which can't be had):
// what the client and the server exchange, and the server's interfaces that the client calls.
using System;
using System.Collections.Generic;

namespace PELDEBEX.ServerCluster.Common
{
    public enum EntityType
    {
        Company,
        Contact,
        Project
    }

    public enum ItemType
    {
        Phone
    }

    public enum ItemDirection
    {
        Incoming,
        Outgoing
    }

    /// <summary>
    /// How an entity stands under another: a company contains its contacts, a project shares
    /// entities; None for an entity shown on its own.
    /// </summary>
    public enum EntityRelationType
    {
        None,
        Contained,
        Sharing
    }

    public enum Permission
    {
        AllowDeleteItems
    }

    /// <summary>
    /// Names one entity by its type and id.
    /// </summary>
    [Serializable]
    public class EntityBase
    {
        public EntityBase(EntityType entityType, Guid id)
        {
            EntityType = entityType;
            Id = id;
        }

        public EntityType EntityType { get; private set; }
        public Guid Id { get; private set; }
    }

    /// <summary>
    /// An entity as the server stores it.
    /// </summary>
    public class EntityRecord
    {
        public EntityType EntityType { get; set; }
        public Guid Id { get; set; }
        public string Name { get; set; }
        public bool IfSystem { get; set; }
        public Guid SystemId { get; set; }
        public bool ShareItems { get; set; }
    }

    /// <summary>
    /// A link between two entities (Left holds or shares Right).
    /// </summary>
    public class EntityRelation
    {
        public EntityType LeftType { get; set; }
        public Guid LeftId { get; set; }
        public EntityType RightType { get; set; }
        public Guid RightId { get; set; }
        public EntityRelationType RelationType { get; set; }
    }

    /// <summary>
    /// A link between an entity (Left) and an item (Right), with the item's direction for it.
    /// </summary>
    [Serializable]
    public class ItemRelation
    {
        public ItemRelation(EntityType leftType, Guid leftId, ItemType rightType, Guid rightId, ItemDirection direction)
        {
            LeftType = leftType;
            LeftId = leftId;
            RightType = rightType;
            RightId = rightId;
            Direction = direction;
        }

        public EntityType LeftType { get; private set; }
        public Guid LeftId { get; private set; }
        public ItemType RightType { get; private set; }
        public Guid RightId { get; private set; }
        public ItemDirection Direction { get; private set; }
    }

    /// <summary>
    /// A comment to attach to an item.
    /// </summary>
    [Serializable]
    public class ItemNew
    {
        public ItemNew(string content)
        {
            Id = Guid.NewGuid();
            Content = content;
        }

        public Guid Id { get; private set; }
        public string Content { get; private set; }
    }

    public interface IPhoneDB
    {
        /// <summary>
        /// The calls linked to the entity with that direction whose start lies in [start, end];
        /// with a parent, only those also linked to the parent.
        /// </summary>
        Phone.Phone[] ReadAll(EntityBase entity, EntityBase parent, ItemDirection direction, DateTime start, DateTime end);

        /// <summary>
        /// Stores the comment, links it to the call and returns the call as now stored.
        /// </summary>
        Phone.Phone Update(Phone.Phone phone, ItemNew itemNew);
    }

    public interface IItemRelationDB
    {
        IList<ItemRelation> ListAll(ItemType itemType, Guid itemId);
        void Add(ItemRelation relation);
        void Delete(EntityType entityType, Guid entityId, ItemType itemType, Guid itemId);
    }

    public interface IEntityDB
    {
        EntityRecord Read(EntityType entityType, Guid id);
        IList<EntityRecord> ReadAll();
    }

    public interface IEntityRelationDB
    {
        Guid[] ListAllIds(EntityType leftType, Guid leftId, EntityType rightType, EntityRelationType relationType);
        IList<EntityRelation> ReadAll();
    }

    /// <summary>
    /// The server as the client sees it.
    /// </summary>
    public interface IClientImpl
    {
        IPhoneDB PhoneDB { get; }
        IItemRelationDB ItemRelationDB { get; }
        IEntityDB EntityDB { get; }
        IEntityRelationDB EntityRelationDB { get; }

        /// <summary>
        /// Whether the signed-in user holds the permission.
        /// </summary>
        bool IsAllowed(Permission permission);
    }
}

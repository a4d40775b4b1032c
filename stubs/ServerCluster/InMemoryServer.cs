// Stand-in for the server (PELDEBEX.ServerCluster, which can't be had): an in-memory store
// loaded from an XML data file, doing the server's work on it. Changes live as long as the
// process; the file is not written back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Phone;

namespace PELDEBEX.ServerCluster.Server
{
    using Phone = PELDEBEX.ServerCluster.Phone.Phone;

    public class InMemoryServer : IClientImpl, IPhoneDB, IItemRelationDB, IEntityDB, IEntityRelationDB
    {
        private readonly object m_lock = new object();
        private readonly List<EntityRecord> m_entities = new List<EntityRecord>();
        private readonly List<EntityRelation> m_entityRelations = new List<EntityRelation>();
        private readonly Dictionary<Guid, Phone> m_calls = new Dictionary<Guid, Phone>();
        private readonly List<ItemRelation> m_itemRelations = new List<ItemRelation>();
        private readonly Dictionary<Guid, string> m_comments = new Dictionary<Guid, string>();
        private readonly HashSet<Permission> m_permissions = new HashSet<Permission>();

        /// <summary>
        /// Loads entities, their relations, calls, comments, call relations and the user's
        /// permissions; a call's recording is a path relative to the data file.
        /// </summary>
        public InMemoryServer(string dataFile)
        {
            XElement root = XDocument.Load(dataFile).Root;
            string folder = Path.GetDirectoryName(Path.GetFullPath(dataFile));

            foreach (XElement user in root.Elements("User"))
                if ((bool?)user.Attribute("allowDeleteItems") == true)
                    m_permissions.Add(Permission.AllowDeleteItems);

            foreach (XElement e in root.Elements("Entity"))
                m_entities.Add(new EntityRecord
                {
                    EntityType = Parse<EntityType>(e, "type"),
                    Id = (Guid)e.Attribute("id"),
                    Name = (string)e.Attribute("name"),
                    IfSystem = (bool?)e.Attribute("system") ?? false,
                    SystemId = (Guid?)e.Attribute("systemId") ?? Guid.Empty,
                    ShareItems = (bool?)e.Attribute("shareItems") ?? false
                });

            foreach (XElement e in root.Elements("EntityRelation"))
                m_entityRelations.Add(new EntityRelation
                {
                    LeftType = Parse<EntityType>(e, "leftType"),
                    LeftId = (Guid)e.Attribute("leftId"),
                    RightType = Parse<EntityType>(e, "rightType"),
                    RightId = (Guid)e.Attribute("rightId"),
                    RelationType = Parse<EntityRelationType>(e, "type")
                });

            foreach (XElement e in root.Elements("Comment"))
                m_comments[(Guid)e.Attribute("id")] = (string)e.Attribute("text");

            foreach (XElement e in root.Elements("Call"))
            {
                string recording = (string)e.Attribute("recording");
                Phone call = new Phone
                {
                    Id = (Guid)e.Attribute("id"),
                    CallerNumber = (string)e.Attribute("caller"),
                    DialNumber = (string)e.Attribute("dial"),
                    StartTime = ParseUtc(e, "start"),
                    EndTime = ParseUtc(e, "end"),
                    CallState = Parse<CallState>(e, "state"),
                    Direction = Parse<ItemDirection>(e, "direction"),
                    RecordingFile = recording == null ? null : Path.Combine(folder, recording),
                    CommentId = (Guid?)e.Attribute("commentId") ?? Guid.Empty
                };
                call.Duration = (call.EndTime - call.StartTime).TotalSeconds;
                m_calls.Add(call.Id, call);
            }

            foreach (XElement e in root.Elements("CallRelation"))
            {
                Guid callId = (Guid)e.Attribute("callId");
                m_itemRelations.Add(new ItemRelation(Parse<EntityType>(e, "entityType"), (Guid)e.Attribute("entityId"),
                    ItemType.Phone, callId, e.Attribute("direction") == null ? m_calls[callId].Direction : Parse<ItemDirection>(e, "direction")));
            }
        }

        #region IClientImpl

        public IPhoneDB PhoneDB { get { return this; } }
        public IItemRelationDB ItemRelationDB { get { return this; } }
        public IEntityDB EntityDB { get { return this; } }
        public IEntityRelationDB EntityRelationDB { get { return this; } }

        public bool IsAllowed(Permission permission)
        {
            return m_permissions.Contains(permission);
        }

        #endregion

        #region IPhoneDB

        public Phone[] ReadAll(EntityBase entity, EntityBase parent, ItemDirection direction, DateTime start, DateTime end)
        {
            lock (m_lock)
            {
                return m_itemRelations
                    .Where(r => IsOf(r, entity) && r.Direction == direction)
                    .Select(r => m_calls[r.RightId])
                    .Where(c => c.StartTime >= start && c.StartTime <= end)
                    .Where(c => parent == null || m_itemRelations.Any(r => IsOf(r, parent) && r.RightId == c.Id))
                    .Distinct()
                    .Select(Export)
                    .ToArray();
            }
        }

        public Phone Update(Phone phone, ItemNew itemNew)
        {
            lock (m_lock)
            {
                m_comments[itemNew.Id] = itemNew.Content;
                m_calls[phone.Id].CommentId = itemNew.Id;
                return Export(m_calls[phone.Id]);
            }
        }

        #endregion

        #region IItemRelationDB

        public IList<ItemRelation> ListAll(ItemType itemType, Guid itemId)
        {
            lock (m_lock)
                return m_itemRelations.Where(r => r.RightType == itemType && r.RightId == itemId).ToList();
        }

        public void Add(ItemRelation relation)
        {
            lock (m_lock)
            {
                if (!m_itemRelations.Any(r => r.LeftType == relation.LeftType && r.LeftId == relation.LeftId &&
                                              r.RightType == relation.RightType && r.RightId == relation.RightId))
                    m_itemRelations.Add(relation);
            }
        }

        public void Delete(EntityType entityType, Guid entityId, ItemType itemType, Guid itemId)
        {
            lock (m_lock)
                m_itemRelations.RemoveAll(r => r.LeftType == entityType && r.LeftId == entityId &&
                                               r.RightType == itemType && r.RightId == itemId);
        }

        #endregion

        #region IEntityDB, IEntityRelationDB

        public EntityRecord Read(EntityType entityType, Guid id)
        {
            return m_entities.FirstOrDefault(e => e.EntityType == entityType && e.Id == id);
        }

        IList<EntityRecord> IEntityDB.ReadAll()
        {
            return m_entities.ToList();
        }

        public Guid[] ListAllIds(EntityType leftType, Guid leftId, EntityType rightType, EntityRelationType relationType)
        {
            return m_entityRelations
                .Where(r => r.LeftType == leftType && r.LeftId == leftId && r.RightType == rightType && r.RelationType == relationType)
                .Select(r => r.RightId)
                .ToArray();
        }

        IList<EntityRelation> IEntityRelationDB.ReadAll()
        {
            return m_entityRelations.ToList();
        }

        #endregion

        private static bool IsOf(ItemRelation relation, EntityBase entity)
        {
            return relation.LeftType == entity.EntityType && relation.LeftId == entity.Id;
        }

        private Phone Export(Phone call)
        {
            Phone copy = call.Clone();
            string comment;
            copy.Comment = m_comments.TryGetValue(call.CommentId, out comment) ? comment : null;
            return copy;
        }

        private static T Parse<T>(XElement element, string name)
        {
            return (T)Enum.Parse(typeof(T), (string)element.Attribute(name));
        }

        private static DateTime ParseUtc(XElement element, string name)
        {
            return DateTime.Parse((string)element.Attribute(name), CultureInfo.InvariantCulture,
                DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
        }
    }
}

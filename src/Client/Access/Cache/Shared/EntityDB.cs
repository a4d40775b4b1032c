using System;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.Client.Access.Cache.Shared
{
    /// <summary>
    /// Entities as the server has them now.
    /// </summary>
    public static class CommonDB
    {
        /// <summary>
        /// The entity's item (a ContactItem or ProjectItem where it is one), or null where the
        /// server does not know it.
        /// </summary>
        public static IEntityItem GetEntityItem(EntityBase entity)
        {
            EntityRecord record = ServerProvider.Server.EntityDB.Read(entity.EntityType, entity.Id);
            if (record == null)
                return null;
            switch (record.EntityType)
            {
                case EntityType.Contact:
                    return new ContactItem(record);
                case EntityType.Project:
                    return new ProjectItem(record);
                default:
                    return new EntityItem(record);
            }
        }
    }

    public static class EntityRelationDB
    {
        /// <summary>
        /// The ids of the entities of rightType that the entity holds in the given way.
        /// </summary>
        public static Guid[] ListAllIds(EntityType leftType, Guid leftId, EntityType rightType, EntityRelationType relationType)
        {
            return ServerProvider.Server.EntityRelationDB.ListAllIds(leftType, leftId, rightType, relationType);
        }
    }

    public static class ProjectDB
    {
        public static ProjectItem ProjectFromProjectId(Guid projectId)
        {
            return CommonDB.GetEntityItem(new EntityBase(EntityType.Project, projectId)) as ProjectItem;
        }
    }
}

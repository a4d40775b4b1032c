using System.Linq;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs
{
    /// <summary>
    /// A request to show entities of one type, as they stand under a parent. Two requests are
    /// equal when they name the same entities under the same parent in the same way.
    /// </summary>
    public class MultiEntityArgs : System.EventArgs
    {
        public MultiEntityArgs(EntityType type, IEntityItem[] entities, IEntityItem parentEntity, EntityRelationType parentRelation)
        {
            Type = type;
            Entities = entities;
            ParentEntity = parentEntity;
            ParentRelation = parentRelation;
        }

        public EntityType Type { get; private set; }
        public IEntityItem[] Entities { get; private set; }
        public IEntityItem ParentEntity { get; private set; }
        public EntityRelationType ParentRelation { get; private set; }

        public override bool Equals(object obj)
        {
            MultiEntityArgs other = obj as MultiEntityArgs;
            return other != null && other.Type == Type && other.ParentRelation == ParentRelation &&
                   SameEntity(other.ParentEntity, ParentEntity) &&
                   other.Entities.Length == Entities.Length &&
                   Entities.Zip(other.Entities, SameEntity).All(same => same);
        }

        public override int GetHashCode()
        {
            return Entities.Aggregate((int)Type, (hash, entity) => hash * 31 + entity.Id.GetHashCode());
        }

        private static bool SameEntity(IEntityItem first, IEntityItem second)
        {
            if (first == null || second == null)
                return first == second;
            return first.EntityType == second.EntityType && first.Id == second.Id;
        }
    }
}

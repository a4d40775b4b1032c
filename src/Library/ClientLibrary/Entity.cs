using PELDEBEX.Client.Language;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.Library.ClientLibrary
{
    public static class Entity
    {
        /// <summary>
        /// The name of an entity type as the user reads it: one or many, capitalised or not.
        /// </summary>
        public static string GetCurrentEntityName(EntityType entityType, bool ifSingular, bool ifLowerCase)
        {
            string name = LanguageService.GetString("Common.Entity." + entityType + (ifSingular ? string.Empty : "s"));
            return ifLowerCase ? name.ToLowerInvariant() : name;
        }
    }

    /// <summary>
    /// Named by an alias in CopyWorker; it holds nothing yet.
    /// </summary>
    public static class Common
    {
    }
}

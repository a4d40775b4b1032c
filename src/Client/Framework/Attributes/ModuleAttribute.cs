using System;

namespace PELDEBEX.Client.Framework.Attributes
{
    /// <summary>
    /// Registers a module class under its key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class ModuleAttribute : Attribute
    {
        public ModuleAttribute(string key)
        {
            Key = key;
        }

        public string Key { get; private set; }
    }
}

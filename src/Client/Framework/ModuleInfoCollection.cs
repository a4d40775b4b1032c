using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Framework.Base;

namespace PELDEBEX.Client.Framework
{
    /// <summary>
    /// The modules of the program by key: each class marked with a ModuleAttribute. The default
    /// module is the program-wide event bus.
    /// </summary>
    public class ModuleInfoCollection
    {
        private static readonly object m_lock = new object();
        private static readonly IModule m_defaultModule = new BaseModule();
        private static ModuleInfoCollection m_instance;

        private readonly Dictionary<string, ModuleInfo> m_modules = new Dictionary<string, ModuleInfo>();

        private ModuleInfoCollection()
        {
            foreach (Type type in typeof(ModuleInfoCollection).Assembly.GetTypes())
                foreach (ModuleAttribute attribute in type.GetCustomAttributes(typeof(ModuleAttribute), false))
                    m_modules.Add(attribute.Key, new ModuleInfo(type));
        }

        public static ModuleInfoCollection InstanceOf()
        {
            lock (m_lock)
            {
                if (m_instance == null)
                    m_instance = new ModuleInfoCollection();
                return m_instance;
            }
        }

        public static IModule DefaultModule
        {
            get { return m_defaultModule; }
        }

        public ModuleInfo this[string key]
        {
            get
            {
                ModuleInfo info;
                if (!m_modules.TryGetValue(key, out info))
                    throw new KeyNotFoundException("No module is registered as " + key);
                return info;
            }
        }
    }

    /// <summary>
    /// One module class: new instances of it, or the one instance that actions are sent to.
    /// </summary>
    public class ModuleInfo
    {
        private readonly Type m_type;
        private IModule m_instance;

        internal ModuleInfo(Type type)
        {
            m_type = type;
        }

        public IModule CreateModule()
        {
            return (IModule)Activator.CreateInstance(m_type);
        }

        /// <summary>
        /// A new instance that is disposed with its owner.
        /// </summary>
        public IModule CreateModule(Control owner)
        {
            IModule module = CreateModule();
            IDisposable disposable = module as IDisposable;
            if (disposable != null)
                owner.Disposed += delegate { disposable.Dispose(); };
            return module;
        }

        internal IModule Instance
        {
            get
            {
                lock (this)
                {
                    if (m_instance == null)
                        m_instance = CreateModule();
                    return m_instance;
                }
            }
        }
    }

    public static class Actions
    {
        /// <summary>
        /// Asks the module registered under moduleKey to perform an action.
        /// </summary>
        public static System.EventArgs PerformAction(string moduleKey, string actionKey, object sender, System.EventArgs args)
        {
            return ModuleInfoCollection.InstanceOf()[moduleKey].Instance.PerformAction(actionKey, sender, args);
        }
    }
}

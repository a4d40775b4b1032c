using System;
using System.IO;
using System.Xml.Serialization;
using PELDEBEX.Client.Language;

namespace PELDEBEX.Client.Config
{
    /// <summary>
    /// Which calls a list shows.
    /// </summary>
    public enum ItemListView
    {
        Incoming,
        Outgoing,
        All
    }

    /// <summary>
    /// A range of start times in UTC; the default range holds every date.
    /// </summary>
    public class DateRange
    {
        public DateRange()
            : this(DateTime.MinValue, DateTime.MaxValue)
        {
        }

        public DateRange(DateTime from, DateTime to)
        {
            From = from;
            To = to;
        }

        public DateTime From { get; set; }
        public DateTime To { get; set; }

        /// <summary>
        /// The local dates of the range, or the text for all dates.
        /// </summary>
        public override string ToString()
        {
            if (From == DateTime.MinValue && To == DateTime.MaxValue)
                return LanguageService.GetString("Common.Date.All");
            return string.Format("{0:MMM-dd-yy} - {1:MMM-dd-yy}", From.ToLocalTime(), To.ToLocalTime());
        }
    }

    public class PhoneSettings
    {
        public PhoneSettings()
        {
            CompanyView = ItemListView.Incoming;
            ContactView = ItemListView.Incoming;
            DateValue = new DateRange();
        }

        /// <summary>
        /// The view a company's list starts with.
        /// </summary>
        public ItemListView CompanyView { get; set; }

        /// <summary>
        /// The view the lists of other entities start with.
        /// </summary>
        public ItemListView ContactView { get; set; }

        public DateRange DateValue { get; set; }
    }

    public class PromptSettings
    {
        public PromptSettings()
        {
            ListItemsConfirmDelete = 1;
        }

        /// <summary>
        /// From how many selected items on a delete asks first.
        /// </summary>
        public int ListItemsConfirmDelete { get; set; }
    }

    public class ItemListSettings
    {
        public ItemListSettings()
        {
            Phone = new PhoneSettings();
            Prompt = new PromptSettings();
        }

        public PhoneSettings Phone { get; set; }
        public PromptSettings Prompt { get; set; }
    }

    /// <summary>
    /// The settings of the lists, read from the settings file and written back by SaveConfig.
    /// </summary>
    public class ItemList
    {
        private static string m_configFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PELDEBEX", "ItemList.xml");
        private static ItemList m_instance;

        private readonly ItemListSettings m_settings;

        private ItemList(ItemListSettings settings)
        {
            m_settings = settings;
        }

        /// <summary>
        /// The settings file; naming one reads it anew.
        /// </summary>
        public static string ConfigFile
        {
            get { return m_configFile; }
            set
            {
                m_configFile = value;
                m_instance = null;
            }
        }

        public static PhoneSettings Phone
        {
            get { return instanceOf().m_settings.Phone; }
        }

        internal ItemListSettings Settings
        {
            get { return m_settings; }
        }

        /// <summary>
        /// The settings as the file holds them, or the defaults where there is no readable file.
        /// </summary>
        public static ItemList instanceOf()
        {
            if (m_instance == null)
            {
                ItemListSettings settings = new ItemListSettings();
                try
                {
                    using (FileStream stream = File.OpenRead(m_configFile))
                        settings = (ItemListSettings)new XmlSerializer(typeof(ItemListSettings)).Deserialize(stream);
                }
                catch (Exception ex) when (ex is IOException || ex is InvalidOperationException || ex is UnauthorizedAccessException)
                {
                }
                m_instance = new ItemList(settings);
            }
            return m_instance;
        }

        public void SaveConfig()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(m_configFile)));
            using (FileStream stream = File.Create(m_configFile))
                new XmlSerializer(typeof(ItemListSettings)).Serialize(stream, m_settings);
        }
    }

    public static class ClientPrompt
    {
        public static PromptSettings Prompt
        {
            get { return ItemList.instanceOf().Settings.Prompt; }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.DragDrop;
using PELDEBEX.Client.Language;

namespace PELDEBEX.Client.DragDrop
{
    public delegate DragDropEffects DropEffectDlg(object obj, IBaseParam param);

    public delegate void DropActionDlg(object obj, IBaseParam param);

    /// <summary>
    /// The drops each control takes: a type of data, a drop type (Copy or Move) and handlers.
    /// Data comes from a drag or from the clipboard. A copy drop is handed the items as an
    /// array, also when they come in a drag item; a move drop is handed the drag item. Of
    /// several drops that fit, the one with the highest priority is taken.
    /// </summary>
    public static class Facade
    {
        private class DropInfo
        {
            public Control Control;
            public Type Type;
            public DropType DropType;
            public int Priority;
            public string Singular;
            public string Plural;
            public DropEffectDlg Effect;
            public DropActionDlg Action;
        }

        private static readonly List<DropInfo> m_drops = new List<DropInfo>();

        public static void addSupportedDrop(Control control, Type type, int priority, string singular, string plural,
            DropEffectDlg effect, DropActionDlg action)
        {
            addSupportedDrop(control, type, DropType.Copy, priority, singular, plural, effect, action);
        }

        public static void addSupportedDrop(Control control, Type type, DropType dropType, int priority, string singular,
            string plural, DropEffectDlg effect, DropActionDlg action)
        {
            lock (m_drops)
                m_drops.Add(new DropInfo
                {
                    Control = control, Type = type, DropType = dropType, Priority = priority,
                    Singular = singular, Plural = plural, Effect = effect, Action = action
                });
        }

        public static void removeSupportedDrop(Control control)
        {
            lock (m_drops)
                m_drops.RemoveAll(d => d.Control == control);
        }

        /// <summary>
        /// How the clipboard's items that the control takes came there; Paste where they came in
        /// no drag item or there are none.
        /// </summary>
        public static CopyType getCopyType(Control control)
        {
            return CopyTypeOf(control, System.Windows.Forms.Clipboard.GetDataObject());
        }

        /// <summary>
        /// The caption of a paste of the clipboard into the control (how many items), or null
        /// where it holds nothing the control takes.
        /// </summary>
        public static string getPasteText(Control control)
        {
            IDataObject data = System.Windows.Forms.Clipboard.GetDataObject();
            object value;
            DropInfo drop = Find(control, data, DropTypeOf(CopyTypeOf(control, data)), out value);
            if (drop == null)
                return null;
            int count = ((Array)Payload(DropType.Copy, drop.Type, value)).Length;
            return string.Format(LanguageService.GetString("Common.Menu.PasteItems"), count, count == 1 ? drop.Singular : drop.Plural);
        }

        public static DragDropEffects getDropEffect(Control control, DragEventArgs e)
        {
            object value;
            DropInfo drop = Find(control, e.Data, DropTypeOf(CopyTypeOf(control, e.Data)), out value);
            return (drop == null) ? DragDropEffects.None : drop.Effect(Payload(drop.DropType, drop.Type, value), null);
        }

        /// <summary>
        /// Pastes the clipboard into the control as a copy.
        /// </summary>
        public static void doDropAction(Control control)
        {
            doDropAction(control, DropType.Copy);
        }

        /// <summary>
        /// Pastes the clipboard into the control; after a move the clipboard is emptied, so cut
        /// items are pasted once.
        /// </summary>
        public static void doDropAction(Control control, DropType dropType)
        {
            if (Drop(control, System.Windows.Forms.Clipboard.GetDataObject(), dropType) && dropType == DropType.Move)
                System.Windows.Forms.Clipboard.Clear();
        }

        /// <summary>
        /// Drops dragged data on the control: cut items are moved, others copied.
        /// </summary>
        public static void doDropAction(Control control, DragEventArgs e)
        {
            Drop(control, e.Data, DropTypeOf(CopyTypeOf(control, e.Data)));
        }

        private static bool Drop(Control control, IDataObject data, DropType dropType)
        {
            object value;
            DropInfo drop = Find(control, data, dropType, out value);
            if (drop == null)
                return false;
            drop.Action(Payload(dropType, drop.Type, value), null);
            return true;
        }

        private static DropInfo Find(Control control, IDataObject data, DropType dropType, out object value)
        {
            value = null;
            if (data == null)
                return null;
            List<DropInfo> drops;
            lock (m_drops)
                drops = m_drops.Where(d => d.Control == control && d.DropType == dropType).OrderByDescending(d => d.Priority).ToList();
            foreach (DropInfo drop in drops)
            {
                if (!data.GetDataPresent(drop.Type.FullName))
                    continue;
                value = data.GetData(drop.Type.FullName);
                if (value != null)
                    return drop;
            }
            return null;
        }

        private static CopyType CopyTypeOf(Control control, IDataObject data)
        {
            foreach (DropType dropType in new[] { DropType.Copy, DropType.Move })
            {
                object value;
                if (Find(control, data, dropType, out value) != null)
                    return (value is BaseDragItem) ? ((BaseDragItem)value).CopyType : CopyType.Paste;
            }
            return CopyType.Paste;
        }

        private static DropType DropTypeOf(CopyType copyType)
        {
            return (copyType == CopyType.Cut) ? DropType.Move : DropType.Copy;
        }

        /// <summary>
        /// What a drop's handler is given: for a copy the items as an array, for a move the data
        /// as it came.
        /// </summary>
        private static object Payload(DropType dropType, Type type, object value)
        {
            if (dropType == DropType.Move)
                return value;
            if (value is BaseDragItem)
                return ((BaseDragItem)value).Items;
            if (value is Array)
                return value;
            Array items = Array.CreateInstance(type, 1);
            items.SetValue(value, 0);
            return items;
        }
    }
}

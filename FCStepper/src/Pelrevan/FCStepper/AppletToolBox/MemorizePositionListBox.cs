using System;
using System.Windows.Forms;

namespace Pelrevan.FCStepper.AppletToolBox
{
    /// <summary>
    /// Drop-down list of a MemorizedPositionManager's positions, kept in step with the manager's
    /// events. Choosing an entry goes to it (Goto).
    /// </summary>
    public class MemorizePositionListBox : ComboBox
    {
        /// <summary>
        /// One listed position; its text follows the position's current name.
        /// </summary>
        private class Entry
        {
            public readonly MemorizedPositionManager.MemorizePosition Position;
            public Entry(MemorizedPositionManager.MemorizePosition position) { Position = position; }
            public override string ToString()
            {
                return string.Format("{0} ({1})", Position.Name, Position.PointStr);
            }
        }

        private MemorizedPositionManager m_manager;

        public MemorizePositionListBox()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        /// <summary>
        /// Binds the list to a manager: it shows the manager's positions and follows its events.
        /// </summary>
        public MemorizedPositionManager MemorizedPositionManager
        {
            set
            {
                if (m_manager != null)
                {
                    m_manager.Inserted -= manager_Inserted;
                    m_manager.Renamed -= manager_Renamed;
                    m_manager.Deleted -= manager_Deleted;
                    m_manager.Reseted -= Reseted;
                }
                m_manager = value;
                Items.Clear();
                if (m_manager != null)
                {
                    m_manager.Inserted += manager_Inserted;
                    m_manager.Renamed += manager_Renamed;
                    m_manager.Deleted += manager_Deleted;
                    m_manager.Reseted += Reseted;
                    // The manager's counter runs ahead of its list once entries were removed or
                    // the buffer was full, so reading stops at the first index it does not hold.
                    try
                    {
                        for (int i = 0; i < m_manager.CurrentMemorizePositionsIndex; i++)
                            Insert(i, m_manager.GetMemorizePosition(i));
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Empties the list.
        /// </summary>
        public void Reseted()
        {
            Items.Clear();
        }

        /// <summary>
        /// Shows a position at index.
        /// </summary>
        public void Insert(int index, MemorizedPositionManager.MemorizePosition position)
        {
            Items.Insert(index, new Entry(position));
        }

        private void manager_Inserted(int index, MemorizedPositionManager.MemorizePosition newMemorizePosition)
        {
            Insert(index, newMemorizePosition);
        }

        private void manager_Renamed(int index, string name)
        {
            // Re-setting the item refreshes its text.
            Items[index] = Items[index];
        }

        private void manager_Deleted(int index)
        {
            Items.RemoveAt(index);
        }

        protected override void OnSelectionChangeCommitted(EventArgs e)
        {
            base.OnSelectionChangeCommitted(e);
            if (m_manager != null && SelectedIndex >= 0)
                m_manager.Goto(SelectedIndex);
        }
    }
}

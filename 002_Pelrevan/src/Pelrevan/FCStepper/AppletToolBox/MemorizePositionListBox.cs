using System;
using System.Drawing;
using System.Windows.Forms;

namespace Pelrevan.FCStepper.AppletToolBox
{
    /// <summary>
    /// Drop-down list of a MemorizedPositionManager's positions, kept in step with the manager's
    /// events. Choosing an entry goes to it (Goto); the context menu also renames, moves and
    /// removes the selected entry through the manager.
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
            ContextMenuStrip = new ContextMenuStrip();
            ContextMenuStrip.Items.Add("Go to", null, delegate { m_manager.Goto(SelectedIndex); });
            ContextMenuStrip.Items.Add("Rename...", null, delegate { RenameSelected(); });
            ContextMenuStrip.Items.Add("Move up", null, delegate { MoveSelected(-1); });
            ContextMenuStrip.Items.Add("Move down", null, delegate { MoveSelected(1); });
            ContextMenuStrip.Items.Add("Remove", null, delegate { m_manager.Remove(SelectedIndex); });
            // The menu acts on the selected entry, so it opens only when there is one.
            ContextMenuStrip.Opening += delegate(object sender, System.ComponentModel.CancelEventArgs e)
            {
                e.Cancel = (m_manager == null || SelectedIndex < 0);
            };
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

        private void MoveSelected(int offset)
        {
            int newIndex = SelectedIndex + offset;
            if (newIndex >= 0 && newIndex < Items.Count)
            {
                m_manager.Move(SelectedIndex, newIndex);
                SelectedIndex = newIndex;
            }
        }

        private void RenameSelected()
        {
            int index = SelectedIndex;
            using (Form dialog = new Form())
            {
                TextBox textBoxName = new TextBox();
                Button buttonOk = new Button();
                textBoxName.Text = m_manager.GetMemorizePosition(index).Name;
                textBoxName.Dock = DockStyle.Top;
                buttonOk.Text = "OK";
                buttonOk.DialogResult = DialogResult.OK;
                buttonOk.Dock = DockStyle.Bottom;
                dialog.Text = "Rename";
                dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
                dialog.StartPosition = FormStartPosition.CenterParent;
                dialog.MinimizeBox = false;
                dialog.MaximizeBox = false;
                dialog.ClientSize = new Size(240, 56);
                dialog.Controls.Add(textBoxName);
                dialog.Controls.Add(buttonOk);
                dialog.AcceptButton = buttonOk;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // ';' separates the fields of the stored configuration string, so a name
                    // cannot hold it.
                    string name = textBoxName.Text.Replace(";", string.Empty).Trim();
                    if (name != string.Empty)
                        m_manager.Rename(index, name);
                }
            }
        }
    }
}

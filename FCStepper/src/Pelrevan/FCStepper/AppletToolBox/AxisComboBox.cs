/*
 * Keeps a drop-down list of axes, each item text being the axis address, a colon and a
 * description, filled from an IAxisDeviceInterface that reports the model and serial number for an
 * address. Items come in through initializeInterface, FillItem, AddItem or the SelectedAxesString
 * setter, and SearchAddress finds them again by their address prefix. m_currentIndex is a
 * separately tracked position that the address and description getters read; adding, replacing,
 * deleting and selecting items update it, but it need not equal SelectedIndex. initializeInterface
 * sets m_bInitialization so that its own selection raises no change events.
 */
using System;
using System.Windows.Forms;
using Pelrevan.FCStepper.AppletFormInterface;

namespace Pelrevan.FCStepper.AppletToolBox
{
	public class AxisComboBox : ComboBox
	{
		private IAxisDeviceInterface m_device = null;

		/// <summary>
		/// Backing delegate for SelectedAxisChanged, raised from OnSelectedIndexChanged.
		/// </summary>
		private event EventHandler m_selectedAxisChanged;
		/// <summary>
		/// Bounds valid addresses to 1..31, and also caps the number of parts accepted by the
		/// SelectedAxesString setter and the index accepted by the SelectedAxisAddress setter.
		/// </summary>
		private const int NB_MAX_AXES = 31;
		#region Properties
		public IAxisDeviceInterface Device
		{
			get
			{
				return m_device;
			}
			set
			{
				m_device = value;
			}
		}
		/// <summary>
		/// Delegates are combined and removed under a lock on this control, so concurrent
		/// subscriptions do not overwrite each other.
		/// </summary>
		public event EventHandler SelectedAxisChanged
		{
			add
			{
				lock(this)
				{
					m_selectedAxisChanged=(EventHandler)Delegate.Combine(m_selectedAxisChanged, value);
				}
			}
			remove
			{
				lock(this)
				{
					m_selectedAxisChanged=(EventHandler)Delegate.Remove(m_selectedAxisChanged, value);
				}
			}
		}


		public int SelectedAxisAddress
		{
			get
			{
				// Returns 0 when no item is tracked; otherwise the number before the colon, e.g.
				// "8: SMC100CC" gives 8.
				int iAddress = 0;
				if(m_currentIndex >= 0 && m_currentIndex < this.Items.Count)
				{//Address + Description
					string strItem = this.GetItemText(this.Items[m_currentIndex]);
					iAddress = GetAddress(strItem);
				}
				return (iAddress);
			}
			set
			{
				// Only the tracked index moves, not the visible selection; the bound is
				// NB_MAX_AXES rather than the item count, and an unlisted address (-1) changes
				// nothing.
				int iIndex = this.SearchAddress(value);
				if(iIndex >=0 && iIndex < NB_MAX_AXES)
					m_currentIndex = iIndex;
			}
		}
		public string SelectedAxisDescription
		{
			get
			{
				string strItem = string.Empty;
				// Range-checked as in SelectedAxisAddress, so an index left stale after items
				// were removed yields an empty string.
				if(m_currentIndex >= 0 && m_currentIndex < this.Items.Count)
				{//Address + Description
					strItem = this.GetItemText(this.Items[m_currentIndex]);
				}
				return (strItem);
			}
		}
		public string SelectedAxesString
		{
			get
			{
				string strItems = string.Empty;
				int iSize = this.Items.Count;
				if(iSize > 0)
				{
					// One slot more than the items; it stays null and Join writes it as empty, so
					// items "1: A" and "2: B" give "1: A;2: B;".
					string[] arrStr = new string[iSize +1];
					string strTmp = string.Empty;
					for(int i=0; i< iSize; i++)
					{
						strTmp = Items[i].ToString();
						if(!string.IsNullOrEmpty(strTmp))
							arrStr[i] = strTmp;
						else
							arrStr[i] = string.Empty;
					}
					strItems = string.Join(";", arrStr);
				}
				return(strItems);
			}
			set
			{
				this.Reseted();
				// Items are cleared before parsing, so a string with more parts than NB_MAX_AXES
				// items and the trailing one leaves the list empty. Empty parts, such as the
				// trailing one written by the getter, are skipped and the others appended.
				string[] strArray = value.Split(new char[] {';'} );
				if(strArray.Length > 0 && strArray.Length <= NB_MAX_AXES + 1)
				{
					for(int i=0; i< strArray.Length; i++)
					{
						if(!string.IsNullOrEmpty(strArray[i]))
							this.Insert(this.Items.Count, strArray[i]);
					}
				}
				// With nothing loaded, m_currentIndex keeps its previous value.
				if(this.Items.Count > 0)
					m_currentIndex = 0;

			}
		}
		#endregion
		#region Construction/Destruction
		public AxisComboBox()
		{
		}
		#endregion
		#region Public Methods
		public void initializeInterface(IAxisDeviceInterface dev)
		{
			if(null!= dev)
			{
				// While set, the SelectedIndex change below neither calls the base handler nor
				// raises SelectedAxisChanged; m_currentIndex comes from AddItem instead.
				m_bInitialization = true;
				this.Reseted();
				m_device = dev;
				int iAdress = m_device.GetControllerAddress();
				// An address outside 1..31, e.g. 0 or 40, falls back to axis 1.
				if(iAdress <1 || iAdress > NB_MAX_AXES)
					iAdress = 1;
				this.FillItem(iAdress);
				if(this.Items.Count > 0)
					this.SelectedIndex = 0;
				m_bInitialization = false;
			}
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			// The base handler runs first, then the tracked index is updated before subscribers
			// are told, so handlers reading SelectedAxisAddress see the new axis.
			if(m_bInitialization == false)
			{
				base.OnSelectedIndexChanged(e);
				m_currentIndex = this.SelectedIndex;
				// Copying the delegate to a local means an unsubscribe between the null check and
				// the call cannot leave a null to invoke.
				EventHandler eventHandler = m_selectedAxisChanged;
				if(null != eventHandler)
					eventHandler(this, e);
			}
		}


		/// <summary>
		/// return Axis address from Axe description
		/// </summary>
		/// <param name="strDescription">(8:SMC100CC - RS232-1346199)</param>
		public int GetAddress(string strDescription)
		{
			int iAddress = 0;
			if(strDescription.Length > 0)
			{
				// Needs a colon after at least one character; "8:SMC100CC" yields "8", while ":x"
				// or text without a colon returns 0. Convert.ToInt32 throws on a non-numeric
				// prefix.
				int iPos = strDescription.IndexOf(':');
				if(iPos > 0)
				{
					string strAddress = strDescription.Substring(0,iPos);
					if(strAddress.Length > 0)
						iAddress = Convert.ToInt32(strAddress);
				}
			}
			return(iAddress);
		}

		/// <summary>
		/// return axis description of the pair address:description
		/// </summary>
		/// <param name="strDescription">"2:SMC100 10.0mm-1346199</param>
		/// <returns>SMC100 10.0mm-1346199</returns>
		public string GetAxisDescription(string strDescription)
		{	
			string strAxe = string.Empty;
			if(strDescription.Length > 0)
			{
				int iPos = strDescription.IndexOf(':');
				if(iPos > 0)
				{
					// Everything after the first colon is kept, including a leading space: "2:
					// SMC100" gives " SMC100", and "2:" gives an empty string.
					iPos++;
					if (strDescription.Length > iPos)
					{
						int iSize = strDescription.Length - iPos;
						strAxe = strDescription.Substring(iPos, iSize);
					}
				}
			}
			return(strAxe);
		}

		public void Reset()
		{
			this.Reseted();
		}
		/// <summary>
		///	Fill ComboBox
		/// </summary>
		public void FillItem(int address)
		{
			try
			{
				if(m_device != null)
				{
					string strDescription = string.Empty;
					string strModel = string.Empty;
					string strSN = string.Empty;
					string strError = string.Empty;
					//------Get Axis from controller------
					int iResult = m_device.GetAxisInformations(address, out strModel, out strSN, out strError);
					// A result of 0 counts as success; any other value adds nothing.
					if(iResult == 0)
					{
						// Description is "model serial"; AddItem prefixes "address: " unless this
						// text already holds a colon.
						strDescription = string.Format("{0} {1}",strModel,strSN);
						this.AddItem(address, strDescription);
					}
				}
			}
			catch(Exception exception)
			{
				MessageBox.Show("FillItem: " + exception.Message);
			}
		}
		/// <summary>
		/// Replace item with the updated info
		/// </summary>
		/// <param name="address"></param>
		public void ReplaceItem(int address)
		{
			if(m_device != null)
			{
				string strDescription = string.Empty;
				string strModel = string.Empty;
				string strSN = string.Empty;
				string strError = string.Empty;
				//------Get Axis from controller------
				int iResult = m_device.GetAxisInformations(address, out strModel, out strSN, out strError);
				if(iResult == 0)
				{
					// If the address is not listed this is -1, Replace reports the failed removal
					// in a message box, and both indices become -1.
					int iIndex = SearchAddress(address);
					strDescription = string.Format("{0}: {1} {2}",address, strModel, strSN);
					this.Replace(iIndex, strDescription);
					m_currentIndex = iIndex;
					// Setting SelectedIndex goes through OnSelectedIndexChanged, so
					// SelectedAxisChanged fires unless an initialization is running.
					this.SelectedIndex = iIndex;
				}
			}
		}
		/// <summary>
		/// Add address to the machine axes list
		/// </summary>
		/// <param name="address"></param>
		public void AddItem(int address, string strDescription)
		{
			try
			{
				// An address already listed is ignored, so each address appears at most once.
				int iIndex = this.SearchAddress(address);
				if(iIndex == -1)
				{//not exit - we must add it
					int iIndexInsert = Items.Count;

					int iPos = strDescription.IndexOf(':'); // 3: SMC100CC - RS232-1346199
					// A description that already carries a colon is taken as a full "address:
					// text" item and inserted unchanged.
					if(iPos == -1) //we not int strDescription the string "3:"
						this.Insert(iIndexInsert, string.Format("{0}: {1}",address, strDescription));
					else//the string "3:" exist  int strDescription
						this.Insert(iIndexInsert, string.Format("{0}",strDescription));

					// Only the tracked index points at the new last item; SelectedIndex is left as
					// it was.
					m_currentIndex = iIndexInsert;
				}
			}
			catch(Exception exception)
			{
				MessageBox.Show("AddItem: " + exception.Message);
			}
		}

		public void DeleteItem(int index)
		{
			int iSize = Items.Count;
			if(iSize > 0)
			{
				if(index >= 0 && index < iSize)
				{
					this.ResetText();
					this.Delete(index);
					// Reset to 0 even when the list is now empty; the getters' range checks then
					// give 0 and an empty string.
					m_currentIndex = 0;
				}
			}
		}
		public void DeleteAxisNumber(int address)
		{
			int iSize = Items.Count;
			if(iSize > 0)
			{
				// Any address 1..NB_MAX_AXES that is listed is deleted, whatever the item count.
				if(address >= 1 && address <= NB_MAX_AXES)
				{
					int iIndex = SearchAddress(address);
					if (iIndex != -1)
					{
						this.ResetText();
						this.Delete(iIndex);
						m_currentIndex = 0;
					}
				}
			}
		}
		public void Copy(AxisComboBox axisComboBoxToCopy)
		{
			// Item objects are added as they are, and the device reference is shared with the
			// source control.
			Reseted();
			Device = axisComboBoxToCopy.Device;
			int iCount = axisComboBoxToCopy.Items.Count;
			for(int i=0; i<iCount; i++)
				Items.Add(axisComboBoxToCopy.Items[i]);
			m_currentIndex = axisComboBoxToCopy.m_currentIndex;
		}
		public int SearchAddress(int address)
		{//return index
			int itemIndex = -1;
			try
			{
				if(Items.Count > 0)
				{
					// FindString matches case-insensitively from the start of each item, so "3:"
					// finds "3: ..." but not "13: ..."; -1 means no match.
					string strSearch = string.Format("{0}:", address); //search string "1:"
					itemIndex = FindString(strSearch);
				}
			}
			catch(Exception exception)
			{
				MessageBox.Show("SearchAddress: " + exception.Message);
			}
			return(itemIndex);
		}
		#endregion

		#region Private Methods
		private void Insert(int index, string desc)
		{
			try
			{
				Items.Insert(index, desc);
			}
			catch(Exception exception)
			{
				MessageBox.Show("Insert: " + exception.Message);
			}
		}
		private void Replace(int index, string desc)
		{
			try
			{
				int iSize = Items.Count;
				if (iSize > 0)
				{
					// Remove then insert at the same index keeps the item's position in the list.
					Items.RemoveAt(index);
					Items.Insert(index, desc);
				}
			}
			catch(Exception exception)
			{
				MessageBox.Show("Replace: " + exception.Message);
			}
		}
		private void Delete(int index)
		{
			try
			{
				int iSize = Items.Count;
				if (iSize > 0)
					Items.RemoveAt(index);
			}
			catch(Exception exception)
			{
				MessageBox.Show("Delete: " + exception.Message);
			}
		}
		private void Reseted()
		{
			// m_currentIndex is not touched here, so callers set it after refilling.
			Items.Clear();
		}
		#endregion
		#region Private Membres
		/// <summary>
		/// -1 means no axis tracked; every getter range-checks it against the current item count.
		/// </summary>
		private int m_currentIndex = -1;
		private bool m_bInitialization = false;
		#endregion
	}
}

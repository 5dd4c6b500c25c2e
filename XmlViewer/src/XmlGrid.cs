using System;
using System.Windows.Forms;

namespace XmlViewer
{
	/// <summary>
	/// Shows an XML file, validated against the schema it names, in a PropertyGrid: each attribute
	/// and leaf element is a row, edited and checked through the descriptors of XmlGridNode.
	/// </summary>
	public class XmlGrid : UserControl
	{
		XmlGridDocument _xmlGridDocument;
		PropertyGrid _propertyGrid;

		public XmlGrid(string xmlFileName)
		{
			// A file that breaks its schema makes XmlGridDocument throw; the caller reports it.
			_xmlGridDocument=new XmlGridDocument(xmlFileName);
			_propertyGrid=new PropertyGrid();
			_propertyGrid.Dock=DockStyle.Fill;
			_propertyGrid.ToolbarVisible=false;
			_propertyGrid.SelectedObject=_xmlGridDocument.RootNode;
			Controls.Add(_propertyGrid);
		}

		public XmlGridDocument XmlGridDocument
		{
			get { return _xmlGridDocument; }
		}

		/// <summary>
		/// Writes the document to the file it was opened from. The grid is refreshed, so values the
		/// caller wrote straight into the XmlNodes appear too.
		/// </summary>
		public void BtnSave_Click()
		{
			_xmlGridDocument.Save();
			_propertyGrid.Refresh();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// The settings are attributes of the root's child elements, so every node is opened.
			_propertyGrid.ExpandAllGridItems();
		}
	}
}

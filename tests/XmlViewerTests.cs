/*
 * Tests that opening an XML file validates it against the schema its xsi attributes name, and that
 * the grid control shows attribute values, saves edits the schema allows and refuses the rest.
 * Each call to Write makes its own temp folder, so files from different calls never collide. The
 * grid test shows real forms, so any message box raised by an edit is closed by a timer started
 * just before the call that raises it.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Schema;
using XmlViewer;
using Xunit;

public class XmlViewerTests
{
	/// <summary>
	/// Delay is an int limited to 0..1000 inclusive, so Write("100") gives a valid file and
	/// Write("5000") an invalid one.
	/// </summary>
	const string Xsd = @"<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'>
<xs:element name='Configuration'><xs:complexType><xs:sequence>
<xs:element name='SelectedAddress'><xs:complexType><xs:attribute name='ControllerAddress' type='xs:string'/></xs:complexType></xs:element>
<xs:element name='Diagnostics'><xs:complexType><xs:attribute name='Delay'><xs:simpleType><xs:restriction base='xs:int'>
<xs:minInclusive value='0'/><xs:maxInclusive value='1000'/></xs:restriction></xs:simpleType></xs:attribute></xs:complexType></xs:element>
</xs:sequence></xs:complexType></xs:element></xs:schema>";

	// A configuration file naming its schema, which lies beside it in a fresh temp folder.
	static string Write(string delay)
	{
		// The "N" format gives 32 hex digits with no hyphens, a new folder on every call.
		string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "cfg.xsd"), Xsd);
		string xml = Path.Combine(dir, "cfg.xml");
		// The schema is referenced by the relative name cfg.xsd, which is why it is written into
		// the same folder as the XML file.
		File.WriteAllText(xml, "<Configuration xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xsi:noNamespaceSchemaLocation='cfg.xsd'>"
			+ "<SelectedAddress ControllerAddress='1'/><Diagnostics Delay='" + delay + "'/></Configuration>");
		return xml;
	}

	[Fact]
	public void DocumentIsValidatedAgainstTheSchemaItNames()
	{
		var doc = new XmlGridDocument(Write("100"));
		// A schema attribute named Delay on the loaded node shows the DOM carries the schema
		// information from validation.
		Assert.Equal("Delay", doc.RootNode.XmlNode["Diagnostics"].Attributes["Delay"].SchemaInfo.SchemaAttribute.Name);
		string bad = Write("5000");
		// 5000 is above maxInclusive 1000, so the constructor throws, and its message must include
		// the file path.
		var e = Assert.Throws<XmlSchemaValidationException>(() => new XmlGridDocument(bad));
		Assert.Contains(bad, e.Message);
		// A file naming no schema opens unvalidated; a schemaLocation pair may be split by a line break.
		string dir = Path.GetDirectoryName(bad);
		File.WriteAllText(Path.Combine(dir, "plain.xml"), "<Configuration/>");
		// With no xsi attribute there is no schema, so the root has no schema element.
		Assert.Null(new XmlGridDocument(Path.Combine(dir, "plain.xml")).RootNode.SchemaElement);
		File.WriteAllText(Path.Combine(dir, "t.xsd"), "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema' targetNamespace='urn:t'><xs:element name='r'/></xs:schema>");
		// The namespace and file name of the schemaLocation pair are separated by a newline and a
		// tab rather than a space.
		File.WriteAllText(Path.Combine(dir, "t.xml"), "<r xmlns='urn:t' xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xsi:schemaLocation='urn:t\n\tt.xsd'/>");
		Assert.Equal("r", new XmlGridDocument(Path.Combine(dir, "t.xml")).RootNode.SchemaElement.Name);
	}

	[Fact]
	public void GridShowsFileAndSavesOnlyEditsTheSchemaAllows()
	{
		string file = Write("100");
		var grid = new XmlGrid(file);
		var form = new Form();
		form.Controls.Add(grid);
		form.Show();
		var rows = Ui.Rows(grid);
		Assert.Equal("1", rows["ControllerAddress"].Value);
		GridItem delay = rows["Delay"];
		Assert.Equal("100", delay.Value);

		// 500 lies within 0..1000, so it is accepted and the save writes it out.
		delay.PropertyDescriptor.SetValue(delay.Parent.Value, 500);
		grid.BtnSave_Click();
		Assert.Contains("Delay=\"500\"", File.ReadAllText(file));

		// The refused value brings up the existing code's message box, closed here by a timer.
		string caption = null;
		var timer = new Timer { Interval = 300 };
		// The ToArray snapshot is needed because closing a form changes Application.OpenForms
		// while it is being looped over.
		timer.Tick += (s, a) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != form).ToArray()) { caption = f.Text; f.Close(); } };
		timer.Start();
		// 5000 is above the maximum, so this call shows the message box and returns only after the
		// timer closes it.
		delay.PropertyDescriptor.SetValue(delay.Parent.Value, 5000);
		timer.Stop();
		form.Close();
		Assert.Equal("Value not validated!", caption);
		// The refused value leaves the document's attribute at the last accepted value.
		Assert.Equal("500", grid.XmlGridDocument.RootNode.XmlNode["Diagnostics"].Attributes["Delay"].Value);

		// An element's notes show beside an appinfo, a date's exclusive bound as it stands; under a
		// comma culture a decimal kept in the drop-down, one typed in and an element's keep their point;
		// after the first two edits the document counts as modified.
		string dir = Path.GetDirectoryName(file);
		File.WriteAllText(Path.Combine(dir, "n.xsd"), "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'><xs:element name='r'><xs:complexType><xs:sequence><xs:element name='c'>"
			+ "<xs:annotation><xs:appinfo>x</xs:appinfo><xs:documentation>Note</xs:documentation></xs:annotation>"
			+ "<xs:complexType><xs:attribute name='x' type='xs:decimal'/><xs:attribute name='d'><xs:simpleType><xs:restriction base='xs:date'>"
			+ "<xs:maxExclusive value='2030-01-01'/></xs:restriction></xs:simpleType></xs:attribute></xs:complexType></xs:element><xs:element name='e' type='xs:decimal'/></xs:sequence></xs:complexType></xs:element></xs:schema>");
		File.WriteAllText(Path.Combine(dir, "n.xml"), "<r xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xsi:noNamespaceSchemaLocation='n.xsd'><c x='1.5' d='2020-01-01'/><e>1.5</e></r>");
		form = new Form();
		form.Controls.Add(new XmlGrid(Path.Combine(dir, "n.xml")));
		form.Show();
		rows = Ui.Rows((XmlGrid)form.Controls[0]);
		Assert.Contains("Note", rows["c"].PropertyDescriptor.Description);
		Assert.Contains("Maximum Value: 2030-01-01", rows["d"].PropertyDescriptor.Description);
		// Set to true here so the assertion after the typed-in edit shows that the edit cleared
		// it.
		XmlGridNode.updateSave = true;
		var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
		// de-DE uses a comma as its decimal separator, so the "2.5" checks below prove the values
		// keep a point.
		System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		var view = Ui.Get<System.Windows.Forms.Design.IWindowsFormsEditorService>(form.Controls[0].Controls[0], "property_grid_view");
		var closer = new Timer { Interval = 300 };
		// The timer stops itself first so it closes the drop-down only once.
		closer.Tick += (s, a) => { closer.Stop(); view.CloseDropDown(); };
		try
		{
			closer.Start();
			Ui.Answering(() => Ui.Call(rows["x"], "EditValue", view));
			// Opening and closing the drop-down without a choice leaves "1.5", still written with
			// a point.
			Assert.Equal("1.5", rows["x"].PropertyDescriptor.GetValue(null));
			Ui.Answering(() => rows["x"].PropertyDescriptor.SetValue(rows["x"].Parent.Value, 2.5m));
			Assert.False(XmlGridNode.updateSave);
			Ui.Answering(() => rows["e"].PropertyDescriptor.SetValue(rows["e"].Parent.Value, 2.5m));
		}
		finally { closer.Stop(); System.Threading.Thread.CurrentThread.CurrentCulture = culture; form.Close(); }
		Assert.Equal("2.5", rows["x"].PropertyDescriptor.GetValue(null));
		Assert.Equal("2.5", rows["e"].PropertyDescriptor.GetValue(null));
	}
}

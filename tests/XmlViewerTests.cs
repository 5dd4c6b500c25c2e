using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Schema;
using XmlViewer;
using Xunit;

public class XmlViewerTests
{
	const string Xsd = @"<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'>
<xs:element name='Configuration'><xs:complexType><xs:sequence>
<xs:element name='SelectedAddress'><xs:complexType><xs:attribute name='ControllerAddress' type='xs:string'/></xs:complexType></xs:element>
<xs:element name='Diagnostics'><xs:complexType><xs:attribute name='Delay'><xs:simpleType><xs:restriction base='xs:int'>
<xs:minInclusive value='0'/><xs:maxInclusive value='1000'/></xs:restriction></xs:simpleType></xs:attribute></xs:complexType></xs:element>
</xs:sequence></xs:complexType></xs:element></xs:schema>";

	// A configuration file naming its schema, which lies beside it in a fresh temp folder.
	static string Write(string delay)
	{
		string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "cfg.xsd"), Xsd);
		string xml = Path.Combine(dir, "cfg.xml");
		File.WriteAllText(xml, "<Configuration xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xsi:noNamespaceSchemaLocation='cfg.xsd'>"
			+ "<SelectedAddress ControllerAddress='1'/><Diagnostics Delay='" + delay + "'/></Configuration>");
		return xml;
	}

	[Fact]
	public void DocumentIsValidatedAgainstTheSchemaItNames()
	{
		var doc = new XmlGridDocument(Write("100"));
		Assert.Equal("Delay", doc.RootNode.XmlNode["Diagnostics"].Attributes["Delay"].SchemaInfo.SchemaAttribute.Name);
		string bad = Write("5000");
		var e = Assert.Throws<XmlSchemaValidationException>(() => new XmlGridDocument(bad));
		Assert.Contains(bad, e.Message);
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

		delay.PropertyDescriptor.SetValue(delay.Parent.Value, 500);
		grid.BtnSave_Click();
		Assert.Contains("Delay=\"500\"", File.ReadAllText(file));

		// The refused value brings up the existing code's message box, closed here by a timer.
		string caption = null;
		var timer = new Timer { Interval = 300 };
		timer.Tick += (s, a) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != form).ToArray()) { caption = f.Text; f.Close(); } };
		timer.Start();
		delay.PropertyDescriptor.SetValue(delay.Parent.Value, 5000);
		timer.Stop();
		form.Close();
		Assert.Equal("Value not validated!", caption);
		Assert.Equal("500", grid.XmlGridDocument.RootNode.XmlNode["Diagnostics"].Attributes["Delay"].Value);
	}
}

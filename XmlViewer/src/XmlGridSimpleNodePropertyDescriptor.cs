/*
 * Exposes one XML element's inner text as an editable grid property, drawing read-only state,
 * default, fixed value, annotation and restriction facets from the schema element that validation
 * attached to the node. SetValue writes the new text, revalidates the node against the document's
 * schemas, restores the old text on a validation error, and then raises ModiffiedEv. SetFixedValue
 * switches a flag that refuses every later edit with a message.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Windows.Forms;

namespace XmlViewer
{
	class XmlGridSimpleNodePropertyDescriptor : XmlGridSimpleNodeGenericPropertyDescriptor
	{
		XmlSchemaElement _schemaElement;

		public delegate void ModiffiedEventHandler(object sender,ModiffiedEvent ev);
		public event ModiffiedEventHandler ModiffiedEv;

		public XmlGridSimpleNodePropertyDescriptor(XmlNode node):base(node)
		{
			// Stays null when the node carries no schema information, so the schema-backed
			// properties below fall back.
			_schemaElement=XmlNode.SchemaInfo.SchemaElement;
		}

		bool restrictedValue=false;
		
		public override object GetValue(object component)
		{
			return XmlNode.InnerText;
		}
		public override void SetValue(object component,object Value)
		{
			if (restrictedValue)
			{
				MessageBox.Show("You have no rights to modiffy this configuration parameter");
				return;
			}
			string oldValue=XmlNode.InnerText;
			string newValue=Convert.ToString(Value,CultureInfo.InvariantCulture);

			// Lowercased because xs:boolean rejects the "True" and "False" that Convert produces.
			if (PropertyType==typeof(Boolean)) newValue=newValue.ToLower();
			XmlNode.InnerText=newValue;

			try
			{
				// An InvalidOperationException keeps the new text unchecked.
				XmlNode.OwnerDocument.Validate(null,XmlNode);
			}
			catch(InvalidOperationException) { }
			catch(XmlSchemaValidationException e)
			{ 
				MessageBox.Show(e.Message,"Value not validated!",MessageBoxButtons.OK,MessageBoxIcon.Error);
				// The event below still fires after this rollback.
				XmlNode.InnerText=oldValue;
			}
			ModiffiedEv(this,new ModiffiedEvent());
		}

		protected override XmlSchemaObjectCollection Restrictions
		{
			get
			{
				try
				{
					// A complex or non-restriction type makes a cast yield null, which is caught
					// and gives null.
					return ((SchemaElement.ElementSchemaType as XmlSchemaSimpleType).Content
					        as XmlSchemaSimpleTypeRestriction).Facets;
				}
				catch (NullReferenceException)
				{
					return null;
				}
			}
		}

		XmlSchemaElement SchemaElement
		{
			get { return _schemaElement; }
		}

		public override bool IsReadOnly
		{
			get
			{
				if (SchemaElement!=null)
					return SchemaElement.FixedValue!=null;
				else
					return base.IsReadOnly;
			}
		}

		protected override string DefaultValue
		{
			get
			{
				if (SchemaElement!=null)
					return SchemaElement.DefaultValue;
				else
					return null;
			}
		}

		protected override string FixedValue
		{
			get
			{
				if (SchemaElement!=null)
					return SchemaElement.FixedValue;
				else
					return null;
			}
		}

		protected override XmlSchemaAnnotation Annotation
		{
			get
			{
				if (SchemaElement!=null) return SchemaElement.Annotation;
				else return null;
			}
		}
					        
		public void SetFixedValue(bool value)
		{
			restrictedValue=value;
		}

		
	}
}

using System;
using System.CodeDom;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Windows.Forms;

namespace XmlViewer
{
	static class XmlFromXsdBuilder
	{
		public static XmlNode BuildNode(XmlDocument ownerDoc, XmlNode parentNode, XmlSchemaElement nodePrototype)
		{
			// The element takes its parent's namespace, not one read from the schema.
			XmlNode node=ownerDoc.CreateNode(XmlNodeType.Element,nodePrototype.Name,parentNode.NamespaceURI);
			XmlSchemaComplexType nodeSchemaType=nodePrototype.ElementSchemaType as XmlSchemaComplexType;
			if (nodeSchemaType!=null)
			{
				// Only required attributes are created; optional ones are left for the user to
				// add.
				foreach(XmlSchemaAttribute schemaAttrib in nodeSchemaType.AttributeUses.Values)
				{
					if (schemaAttrib.Use==XmlSchemaUse.Required)
					{
						// adding required attribute
						node.Attributes.Append(BuildAttribute(ownerDoc,schemaAttrib));
					}
				} // endfor results of declared attributes
				if (nodeSchemaType.ContentTypeParticle!=null)
				{
					// Only sequence, choice and all groups are expanded, and only their element
					// items: nested groups and wildcards are left out.
					XmlSchemaGroupBase xsgb=(nodeSchemaType.ContentTypeParticle as XmlSchemaGroupBase);
					if (xsgb!=null)
					{
						foreach(XmlSchemaObject item in xsgb.Items)
						{
							XmlSchemaElement innerSchemaElement=item as XmlSchemaElement;
							if (innerSchemaElement==null)
								continue;
							// Each child is built MinOccurs times, recursively, so required
							// children are present as soon as the node is added.
							for (int i=0; i< innerSchemaElement.MinOccurs;i++)
							{
								node.AppendChild(BuildNode(ownerDoc, node, innerSchemaElement));
							}
							// A choice takes one alternative only: the first element.
							if (xsgb is XmlSchemaChoice)
								break;
						}
					}
				}
			}
			
			return node;
		}
		
		public static XmlAttribute BuildAttribute(XmlDocument ownerDoc, XmlSchemaAttribute attribPrototype)
		{
			XmlAttribute attrib=ownerDoc.CreateAttribute(attribPrototype.Name);
			// A fixed value wins over any default or facet.
			if (attribPrototype.FixedValue!=null)
			{
				attrib.Value=attribPrototype.FixedValue;
			}
			else
			{
				attrib.Value=attribPrototype.DefaultValue;
				try
				{
					// The first usable facet sets the start value and ends the loop. Types without
					// a restriction (lists, unions) throw a null reference, and exclusive bounds that
					// are no number (dates) a format error; both keep the default value.
					foreach(XmlSchemaObject obj in (attribPrototype.AttributeSchemaType.Content as XmlSchemaSimpleTypeRestriction).Facets)
					{
						XmlSchemaFacet facet=obj as XmlSchemaFacet;
						if (facet is XmlSchemaEnumerationFacet)
						{
							attrib.Value=facet.Value;
							break;
						}
						else if (facet is XmlSchemaNumericFacet)
						{
							if (facet is XmlSchemaMinLengthFacet)
							{
								// Length facets give a string of spaces of that length, so a
								// minLength of 3 gives three spaces.
								attrib.Value="".PadRight(Convert.ToInt32(facet.Value));
								break;
							}
							else if (facet is XmlSchemaMaxLengthFacet)
							{
								attrib.Value="".PadRight(Convert.ToInt32(facet.Value));
								break;
							}
							else if (facet is XmlSchemaLengthFacet)
							{
								attrib.Value="".PadRight(Convert.ToInt32(facet.Value));
								break;
							}
						}
						else if (facet is XmlSchemaMinInclusiveFacet)
						{
							attrib.Value=facet.Value;
							break;
						}
						else if (facet is XmlSchemaMinExclusiveFacet)
						{
							// An exclusive bound is moved by one, so a minExclusive of 5 gives 6.
							attrib.Value=Convert.ToString(Convert.ToDecimal(facet.Value,CultureInfo.InvariantCulture)+1,CultureInfo.InvariantCulture);
							break;
						}
						else if (facet is XmlSchemaMaxInclusiveFacet)
						{
							attrib.Value=facet.Value;
							break;
						}
						else if (facet is XmlSchemaMaxExclusiveFacet)
						{
							attrib.Value=Convert.ToString(Convert.ToDecimal(facet.Value,CultureInfo.InvariantCulture)-1,CultureInfo.InvariantCulture);
							break;
						}
					}
				}
				catch (NullReferenceException)
				{
					
				}
				catch (FormatException)
				{
				}
				// fallback: generate default value from datatype
				if (string.IsNullOrEmpty(attrib.Value))
				{
					Type vType=attribPrototype.AttributeSchemaType.Datatype.ValueType;
					if (vType==typeof(Boolean))
					{
						attrib.Value="false";
					}
					else if (vType.IsPrimitive)
					{
						attrib.Value="0";
					}
				}
			}
			
			return attrib;
		}
	}
}

/*
 * Presents an XmlDocument in a Windows Forms PropertyGrid, with attribute edits checked against
 * the XML Schema that the document names. XmlGridDocument loads the file, then finds and compiles
 * the schema given by xsi:schemaLocation or xsi:noNamespaceSchemaLocation and validates against
 * it. It then wraps the root element in a tree of XmlGridNode objects. Each XmlGridNode is its own
 * type descriptor: GetProperties turns its attributes and leaf children into editable rows and its
 * other children into expandable rows. The rows read the schema information that validation leaves
 * on the nodes to build description text, choose a numeric drop-down or an enumeration list, and
 * revalidate an attribute after each edit.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Globalization;
using System.Xml.Schema;

namespace XmlViewer
{

    /// <summary>
    /// Description of XmlGridNode (XmlNode wrapper)
    /// The class can be passed to the PropertyGrid control as its SelectedObject.
    /// </summary>
    class XmlNodeDescription
    {
        /// <summary>
        /// Text shown for any unset field. Every getter except Groups falls back to it, while a
        /// null Groups prints as nothing in ToString.
        /// </summary>
        static string _na = "Not Applicable";
        string _dataType = null;
        string _isReadOnly = null;
        string _configName = null;
        string _minValue = null;
        string _maxValue = null;
        string _fixedValue = null;
        string _defaultValue = null;
        string _documentation = null;
        string _enumValues = null;

        public string DataType
        {
            get { if (_dataType != null) return _dataType; return _na; }
            set { _dataType = value; }
        }
        /// <summary>
        /// Has no setter, so the name is fixed by the constructor; the descriptors pass in their
        /// display name.
        /// </summary>
        public string ConfigName
        {
            get { if (_configName != null) return _configName; return _na; }
        }
        /// <summary>
        /// Unlike the other fields it has no fallback text, and it is filled only through
        /// XmlAttributePropertyDescriptor.SetFixedValue.
        /// </summary>
        string _groups;
        public string Groups
        {
            get { return _groups;}
            set { _groups = value; }
        }        
        public string Documentation
        {
            get { if (_documentation != null) return _documentation; return _na; }
            set { _documentation = value; }
        }
        public string EnumValues
        {
            get { if (_enumValues != null) return _enumValues; return _na; }
            set { _enumValues = value; }
        }
        public string DefaultValue
        {
            get { if (_defaultValue != null) return _defaultValue; return _na; }
            set { _defaultValue = value; }
        }
        public string FixedValue
        {
            get { if (_fixedValue != null) return _fixedValue; return _na; }
            set { _fixedValue = value; }
        }
        public string MinValue
        {
            get { if (_minValue != null) return _minValue; return _na; }
            set { _minValue = value; }
        }
        public string MaxValue
        {
            get { if (_maxValue != null) return _maxValue; return _na; }
            set { _maxValue = value; }
        }
        public string IsReadOnly
        {
            get { if (_isReadOnly != null) return _isReadOnly; return _na; }
            set { _isReadOnly = value; }
        }

        public XmlNodeDescription(string configName)
        {
            _configName = configName;
        }
        /// <summary>
        /// Builds the multi-line text the PropertyGrid shows in its description pane, with one
        /// labelled line per field in this fixed order. Groups is read from the field directly, so
        /// a null value gives an empty entry rather than the fallback text.
        /// </summary>
        public override string ToString()
        {           
            return "Configuration Name: " + ConfigName + 
            "\nGroups allowed to modify: "+ _groups +
            "\nDescription: " + Documentation +
            "\nDefault Value: " + DefaultValue +
            "\nIs ReadOnly Value: "+ IsReadOnly +
            "\nFixed ReadOnly Value: "+ FixedValue +
            "\nMinimum Value: "+ MinValue +
            "\nMaximum Value: " + MaxValue +
            "\nValues allowed: " + EnumValues +
            "\nData Type: "+ DataType;
        }
    }
    /// <summary>
    /// Exposes a single XmlNode as one PropertyGrid row. The schema-dependent parts (Restrictions,
    /// DefaultValue, FixedValue, Annotation) are virtual and return null here, so this base gives a
    /// plain row with no limits. XmlAttributePropertyDescriptor overrides them from the attribute's
    /// schema declaration.
    /// </summary>
    class XmlGridSimpleNodeGenericPropertyDescriptor : PropertyDescriptor
    {
        XmlNode _xmlNode;
        /// <summary>
        /// Reused by every read of Description, which rewrites its fields each time; SetFixedValue
        /// in the subclass also writes Groups into it.
        /// </summary>
        public XmlNodeDescription descr;

        /// <summary>
        /// DisplayName is overridden below and is already used here, so a node named Permission
        /// gets a single space as its configuration name.
        /// </summary>
        public XmlGridSimpleNodeGenericPropertyDescriptor(XmlNode node)
            : base(node.Name, null)
        {
            _xmlNode = node;
            descr = new XmlNodeDescription(DisplayName);
        }
        /// <summary>
        /// Facets of the value's simple-type restriction, or null when they are not known.
        /// EnumRestrictions, Description and GetEditor all read it.
        /// </summary>
        protected virtual XmlSchemaObjectCollection Restrictions
        {
            get
            {
                return null;
            }
        }
        /// <summary>
        /// Collects the values of all enumeration facets in schema order, e.g. facets a, b, c give
        /// {"a","b","c"}. Returns null when there are none. It also returns null when Restrictions
        /// is null, because foreach then throws the NullReferenceException caught below.
        /// </summary>
        private string[] EnumRestrictions
        {
            get
            {
                try
                {
                    StringCollection values = new StringCollection();

                    foreach (XmlSchemaObject facet in Restrictions)
                    {
                        if (facet is XmlSchemaEnumerationFacet)
                        {
                            values.Add(((XmlSchemaEnumerationFacet)facet).Value);
                        }
                    }

                    if (values.Count > 0)
                    {
                        string[] enums = new string[values.Count];
                        values.CopyTo(enums, 0);

                        return enums;
                    }

                    return null;
                }
                catch (NullReferenceException)
                {
                    return null;
                }
            }
        }
        protected virtual string DefaultValue
        {
            get
            {
                return null;
            }
        }
        protected virtual string FixedValue
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Hides the name of a node called Permission behind a single space; GetProperties on
        /// XmlGridNode also skips attributes of that name.
        /// </summary>
        public override string DisplayName
        {
            get 
            {
                if ((_xmlNode.Name=="Permission"))
                {
                    return " ";
                }
        
                return _xmlNode.Name; 
            }
        }

        /// <summary>
        /// The CLR type of the node's schema datatype, e.g. xs:int gives Int32 and xs:boolean gives
        /// Boolean. Any missing link in the chain, such as a node with no schema type, ends in the
        /// caught exception, and the result is string.
        /// </summary>
        public override System.Type PropertyType
        {
            get
            {
                try
                {
                    return _xmlNode.SchemaInfo.SchemaType.Datatype.ValueType;
                }
                catch (System.NullReferenceException)
                {
                    return typeof(string);
                }
            }
        }
        public System.Xml.XmlNode XmlNode
        {
            get
            {
                return _xmlNode;
            }
        }
        /// <summary>
        /// Schema annotation whose documentation feeds Documentation; null in this base class.
        /// </summary>
        protected virtual XmlSchemaAnnotation Annotation
        {
            get
            {
                return null;
            }
        }
        /// <summary>
        /// Joins the text of every documentation markup node, each on a new line indented by four
        /// spaces, with tabs widened to two spaces. Returns null when there is no annotation or no
        /// documentation. A markup node whose Value is null, such as an element, also ends in the
        /// caught exception and null.
        /// </summary>
        public string Documentation
        {
            get
            {
                try
                {
                    XmlSchemaObjectCollection annotationItems = Annotation.Items;
                    // Starts null, so the first += gives the newline followed by the text.
                    string resultText = null;
                    foreach (XmlSchemaObject annotationItem in annotationItems)
                    {
                        if (annotationItem is XmlSchemaDocumentation)
                        {
                            if (((XmlSchemaDocumentation)annotationItem).Markup != null)
                            {
                                foreach (XmlNode node in ((XmlSchemaDocumentation)annotationItem).Markup)
                                {
                                    resultText += "\n    " +
                                                node.Value.Trim().Replace("\t", "  ");

                                }
                            }
                        }
                    }
                    return resultText;
                }
                catch (NullReferenceException)
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Refreshes the shared descr on every read and returns its text. Min, max and enumeration
        /// entries are written only when matching facets exist and are never cleared, so they keep
        /// the values from earlier reads.
        /// </summary>
        public override string Description
        {
            get
            {
                // PropertyType.Name gives the CLR name, e.g. Int32 for xs:int, or String when no
                // schema type is known.
                descr.DataType = this.PropertyType.Name;
                descr.Documentation = Documentation;
                // IsReadOnly is virtual, so for attributes this reflects whether the schema gives
                // a fixed value.
                descr.IsReadOnly = this.IsReadOnly.ToString();
                descr.FixedValue = FixedValue;
                descr.DefaultValue = DefaultValue;
                if (this.Restrictions != null && this.Restrictions.Count > 0)
                {
                    // Enumeration values are joined with commas, e.g. {"a","b","c"} becomes "a, b,
                    // c".
                    string[] enumedVals = this.EnumRestrictions;

                    if (enumedVals != null)
                    {
                        string vallowed = enumedVals[0];
                        for (int i = 1; i < enumedVals.Length; i++)
                        {
                            vallowed += ", " + enumedVals[i];
                        }

                        descr.EnumValues = vallowed;
                    }
                    // Every item in a restriction's facet collection is a facet, so the cast
                    // holds. A later facet of the same kind overwrites an earlier one.
                    foreach (XmlSchemaObject maybe in Restrictions)
                    {
                        XmlSchemaFacet restriction = (XmlSchemaFacet)maybe;

                        // Length, digit and similar count facets derive from XmlSchemaNumericFacet
                        // and carry no bound, so they are skipped.
                        if (restriction is XmlSchemaNumericFacet)
                            continue;

                        if (restriction is XmlSchemaMinInclusiveFacet)
                        {
                            descr.MinValue = restriction.Value;
                        }

                        else if (restriction is XmlSchemaMinExclusiveFacet)
                        {
                            // An exclusive bound is shown as the next whole number, e.g.
                            // minExclusive "0" is displayed as minimum 1; a bound that is no number
                            // (a date) is shown as it stands.
                            descr.MinValue = decimal.TryParse(restriction.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal bound) ?
                                Convert.ToString(bound + 1, CultureInfo.InvariantCulture) : restriction.Value;
                        }

                        else if (restriction is XmlSchemaMaxInclusiveFacet)
                        {
                            descr.MaxValue = restriction.Value;
                        }

                        else if (restriction is XmlSchemaMaxExclusiveFacet)
                        {
                            // Mirrors the minExclusive case: maxExclusive "10" shows as maximum 9,
                            // and a bound that is not a number is shown as written.
                            descr.MaxValue = decimal.TryParse(restriction.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal bound) ?
                                Convert.ToString(bound - 1, CultureInfo.InvariantCulture) : restriction.Value;
                        }
                    }
                }
                return descr.ToString();
            }
        }

        /// <summary>
        /// Offers a NumericUpDown drop-down for integer and decimal types. The range starts at the
        /// CLR type's own limits and is narrowed by the schema's bounds; exclusive bounds move by
        /// one, so minExclusive 0 and maxExclusive 100 on xs:int give 1..99. Other primitives such
        /// as Double, Single, Boolean and Char reach the final else and get the base editor.
        /// </summary>
        public override object GetEditor(Type editorBaseType)
        {
            System.Type dataType = this.PropertyType;

            if ((dataType.IsPrimitive) || (dataType == typeof(decimal)))
            {
                // Decimal holds the full range of every listed integer type, including UInt64, so
                // the limits convert without loss.
                Decimal min = Decimal.MinValue;
                Decimal max = Decimal.MaxValue;

                if (dataType == typeof(System.Int16))
                {
                    min = System.Int16.MinValue;
                    max = System.Int16.MaxValue;
                }
                else if (dataType == typeof(System.Int32))
                {
                    min = System.Int32.MinValue;
                    max = System.Int32.MaxValue;
                }
                else if (dataType == typeof(System.Int64))
                {
                    min = System.Int64.MinValue;
                    max = System.Int64.MaxValue;
                }
                else if (dataType == typeof(System.Byte))
                {
                    min = System.Byte.MinValue;
                    max = System.Byte.MaxValue;
                }
                else if (dataType == typeof(System.UInt16))
                {
                    min = System.UInt16.MinValue;
                    max = System.UInt16.MaxValue;
                }
                else if (dataType == typeof(System.UInt32))
                {
                    min = System.UInt32.MinValue;
                    max = System.UInt32.MaxValue;
                }
                else if (dataType == typeof(System.UInt64))
                {
                    min = System.UInt64.MinValue;
                    max = System.UInt64.MaxValue;
                }
                else if (dataType == typeof(Decimal))
                {
                    min = Decimal.MinValue;
                    max = Decimal.MaxValue;
                }
                else
                {
                    return base.GetEditor(editorBaseType);
                }

                // Facets are applied in order, and a later bound of one kind replaces an earlier
                // one.
                if (Restrictions != null)
                {
                    foreach (XmlSchemaObject maybe in Restrictions)
                    {
                        XmlSchemaFacet restriction = (XmlSchemaFacet)maybe;

                        if (restriction is XmlSchemaMinInclusiveFacet)
                        {
                            min = Convert.ToDecimal(restriction.Value, CultureInfo.InvariantCulture);
                        }

                        else if (restriction is XmlSchemaMinExclusiveFacet)
                        {
                            min = Convert.ToDecimal(restriction.Value, CultureInfo.InvariantCulture) + 1;
                        }

                        else if (restriction is XmlSchemaMaxInclusiveFacet)
                        {
                            max = Convert.ToDecimal(restriction.Value, CultureInfo.InvariantCulture);
                        }

                        else if (restriction is XmlSchemaMaxExclusiveFacet)
                        {
                            max = Convert.ToDecimal(restriction.Value, CultureInfo.InvariantCulture) - 1;
                        }
                    }
                }

                // Crossed limits, e.g. minExclusive 5 with maxExclusive 6 giving 6..5, fall back
                // to the unbounded editor rather than an invalid NumericUpDown range.
                if (min <= max)
                    return new XmlViewer.IntTypeEditor(min, max);
                return new XmlViewer.IntTypeEditor();
            }
            return base.GetEditor(editorBaseType);
        }
        /// <summary>
        /// A value with enumeration facets gets EnumConverter, so the grid offers a closed list of
        /// those values; otherwise the type's default converter applies.
        /// </summary>
        public override TypeConverter Converter
        {
            get
            {
                string[] enums = EnumRestrictions;
                if (enums != null)
                    return new XmlViewer.EnumConverter(enums);
                return base.Converter;
            }
        }
        public override void ResetValue(object component)
        {
        }
        public override bool CanResetValue(object component)
        {
            return false;
        }
        /// <summary>
        /// Writes the value's text into the node. XmlAttributePropertyDescriptor overrides this
        /// with validation.
        /// </summary>
        public override void SetValue(object component, object value)
        {
            _xmlNode.Value = value.ToString();
        }
        /// <summary>
        /// Returns the node object itself rather than its text; the attribute subclass returns the
        /// text instead.
        /// </summary>
        public override object GetValue(object component)
        {
            return _xmlNode;
        }
        /// <summary>
        /// No component type is declared; the grid passes the XmlGridNode returned by
        /// GetPropertyOwner as the component.
        /// </summary>
        public override Type ComponentType
        {
            get { return null; }
        }
        public override bool ShouldSerializeValue(object component)
        {
            return true;
        }
        /// <summary>
        /// Follows the DOM's own read-only flag. The attribute subclass uses the schema's fixed
        /// value instead when it has a declaration.
        /// </summary>
        public override bool IsReadOnly
        {
            get
            {
                return _xmlNode.IsReadOnly;
            }
        }
    }

    /// <summary>
    /// Drop-down editor bounded by a decimal range, chosen by GetEditor for integer and decimal
    /// properties.
    /// </summary>
    class IntTypeEditor : UITypeEditor
    {
        decimal _minVal;
        decimal _maxVal;

        public IntTypeEditor()
        {
            // The whole decimal range, so the editor is effectively unbounded.
            _minVal = Decimal.MinValue;
            _maxVal = Decimal.MaxValue;
        }

        /// <summary>
        /// Neither constructor checks the order of the limits; GetEditor uses this one only when
        /// min &lt;= max.
        /// </summary>
        public IntTypeEditor(Decimal minVal, Decimal maxVal)
        {
            _maxVal = maxVal;
            _minVal = minVal;
        }

        /// <summary>
        /// DropDown makes the grid show an arrow button that opens the control from EditValue
        /// beneath the row.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// Shows a NumericUpDown in the grid's drop-down and returns its decimal value once the
        /// drop-down closes, since DropDownControl blocks until then. Without the editor service,
        /// the value comes back unchanged. The returned decimal is then passed to the descriptor's
        /// SetValue.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
        {
            IWindowsFormsEditorService editorService;

            editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            if (editorService != null)
            {
                NumericUpDown txtbox = new NumericUpDown();

                // The value is the attribute's schema text, which always uses a point.
                Decimal val = Convert.ToDecimal(value, CultureInfo.InvariantCulture);

                // The limits are set before Value because NumericUpDown rejects a Value outside
                // Minimum..Maximum; a current value outside the schema range widens them to it.
                txtbox.Maximum = Math.Max(_maxVal, val);
                txtbox.Minimum = Math.Min(_minVal, val);

                txtbox.Value = val;
                editorService.DropDownControl(txtbox);

                return txtbox.Value;
            }
            return value;
        }
    }
    /// <summary>
    /// Supplies the fixed list of values from enumeration facets for the grid's drop-down.
    /// </summary>
    class EnumConverter : TypeConverter
    {
        private string[] _enumObjects;

        public EnumConverter(string[] enumObjects)
        {
            _enumObjects = enumObjects;
        }

        /// <summary>
        /// Exclusive means the grid accepts only the listed values, not typed free text.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(_enumObjects);
        }
    }


    /// <summary>
    /// Row for one XML attribute. It takes the attribute's schema declaration from the node's
    /// post-validation schema information and uses it for facets, default, fixed value and
    /// documentation. All of these are null when the document was not validated against a schema
    /// that declares the attribute.
    /// </summary>
    class XmlAttributePropertyDescriptor : XmlGridSimpleNodeGenericPropertyDescriptor
    {
        XmlSchemaAttribute _schemaAttribute;

        private XmlSchemaAttribute SchemaAttribute
        {
            get
            {
                return _schemaAttribute;
            }
        }

        /// <summary>
        /// Facets exist only when the attribute type's content is a restriction. For a list or
        /// union type, the as cast gives null, the access throws, and null is returned. The same
        /// happens when the attribute has no schema declaration.
        /// </summary>
        protected override XmlSchemaObjectCollection Restrictions
        {
            get
            {
                try
                {
                    return (SchemaAttribute.AttributeSchemaType.Content as XmlSchemaSimpleTypeRestriction).Facets;
                }
                catch (System.NullReferenceException)
                {
                    return null;
                }
            }
        }
        protected override string DefaultValue
        {
            get
            {
                if (SchemaAttribute != null)
                    return SchemaAttribute.DefaultValue;
                return null;
            }
        }
        protected override string FixedValue
        {
            get
            {
                if (SchemaAttribute != null)
                    return SchemaAttribute.FixedValue;
                return null;
            }
        }
        protected override XmlSchemaAnnotation Annotation
        {
            get
            {
                if (SchemaAttribute != null)
                    return SchemaAttribute.Annotation;
                return null;
            }
        }

        /// <summary>
        /// The base constructor runs first and builds descr from the display name; the schema
        /// attribute is read afterwards.
        /// </summary>
        public XmlAttributePropertyDescriptor(System.Xml.XmlNode node)
            : base(node)
        {
            _schemaAttribute = node.SchemaInfo.SchemaAttribute;
        }
        /// <summary>
        /// Raised after an edit has passed validation. GetProperties on XmlGridNode subscribes to
        /// it right after creating each descriptor.
        /// </summary>
        public event ModiffiedEventHandler ModiffiedEv;
        public delegate void ModiffiedEventHandler(object sender, ModiffiedEvent ev);

        /// <summary>
        /// Returns the attribute's text, which the grid shows as is and IntTypeEditor converts with
        /// the invariant culture.
        /// </summary>
        public override object GetValue(object component)
        {
            return XmlNode.Value;
        }
        /// <summary>
        /// Set only through SetFixedValue; while true, every edit is refused with a message.
        /// </summary>
        bool restrictedValue = false; //fixed value
        /// <summary>
        /// Writes the new text, revalidates just this attribute, and then either keeps the text and
        /// raises ModiffiedEv or restores the previous text. Booleans are lowercased, so True
        /// becomes "true", the schema's lexical form. Other values use the invariant culture, so
        /// 2.5 is written as "2.5" whatever the user's locale.
        /// </summary>
        public override void SetValue(object component, object Value)
        {
            if (restrictedValue) //fixed value
            {
                MessageBox.Show("You have no rights to modiffy this configuration parameter");
                return;
            }
            string oldValue = XmlNode.Value;
            bool ok = true;
            if(PropertyType != typeof(Boolean))
                XmlNode.Value = Convert.ToString(Value, CultureInfo.InvariantCulture);
            else
                XmlNode.Value = Value.ToString().ToLower();

            string inner = ((XmlGridNode)component).InnerXmlNode.OuterXml;
            // With a null handler, a schema error throws XmlSchemaValidationException instead of
            // being reported through an event. An InvalidOperationException, raised when the
            // document carries no schemas to validate against, is ignored and the new value stays.
            try
            {
                // Prepare for new schema validate error check 
                XmlNode.OwnerDocument.Validate(null, XmlNode);
            }
            catch (System.InvalidOperationException) { }
            catch (System.Xml.Schema.XmlSchemaValidationException e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message, "Value not validated!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                XmlNode.Value = oldValue;           // Restore invalid value to original
                ok = false;
            }
            if (ok)
            {
                // Each handler attached by GetProperties clears the shared XmlGridNode.updateSave
                // flag.
                ModiffiedEv(this, new ModiffiedEvent());
            }
        }

        /// <summary>
        /// With a schema declaration, only the presence of a fixed value decides, so a fixed
        /// attribute cannot be edited in the grid. The DOM's read-only flag is used only when there
        /// is no declaration.
        /// </summary>
        public override bool IsReadOnly
        {
            get
            {
                if (SchemaAttribute != null)
                {
                    return (SchemaAttribute.FixedValue != null);
                }
                return base.IsReadOnly;
            }
        }
        //fixed value
        public void SetFixedValue(bool value, string groups)
        {
            // Called by GetProperties on XmlGridNode for each attribute row; groups appears in the
            // description as the groups allowed to modify the value.
            restrictedValue = value;
            this.descr.Groups = groups;
        }
    }

    /// <summary>
    /// Owns the loaded XmlDocument, its schema validation and the root XmlGridNode. After
    /// construction, RootNode is null when the file failed to load. Otherwise it wraps the document
    /// element, whether or not the schema was found and accepted.
    /// </summary>
    public class XmlGridDocument
    {
        XmlDocument _xmlDoc = null;
        XmlGridNode _xmlRoot = null;
        string _fileName = null;
        /// <summary>
        /// Collects every validation message from one Validate call; a non-null value afterwards
        /// means the document failed.
        /// </summary>
        string _validationErrors = null;

        /// <summary>
        /// Appends instead of throwing, so Validate reports all errors in one pass.
        /// </summary>
        private void XmlAgainstSchemaValidateErrorHandler(object sender, ValidationEventArgs e)
        {
            _validationErrors += "\n[Error: " + e.Message + "]";
        }
        /// <summary>
        /// Used when loading fails, which leaves RootNode null for the caller to check.
        /// </summary>
        private void Clear()
        {
            _xmlDoc = null;
            _xmlRoot = null;
            _validationErrors = null;
        }
        public XmlGridDocument(string fileName)
        {
            // Clear removes all data of the document if loading fails
            try 
            {
                // Kept even when loading fails; Save writes back to this name.
                _fileName = fileName;
                _xmlDoc = new XmlDocument();
                // A null resolver stops Load from fetching external DTDs or entities named in the
                // file.
                _xmlDoc.XmlResolver = null;
                if (_xmlDoc != null)
                    _xmlDoc.Load(fileName);
            }
            catch (Exception e)
            {
                // The return below lies outside the later try, so its finally block does not run
                // and no root node is built.
                Clear();
                System.Windows.Forms.MessageBox.Show("The XML document is not valid! " + e.Message, 
                                                     "Schema Validation Check", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // From here on, every return and every exception still passes through the finally
            // block, so a loaded document always gets a root node. Only a Validate call that
            // completes leaves schema information on its nodes.
            string schemaFile = null;

            try
            {
                // The attribute is looked up by its literal prefixed name, so it is found only
                // when the instance namespace is bound to the xsi prefix.
                XmlAttribute schemaAttr = _xmlDoc.DocumentElement.Attributes["xsi:schemaLocation"];
                if (schemaAttr != null)
                {
                    // schemaLocation holds namespace and location pairs separated by white space;
                    // index 1 is the first location, e.g. "urn:cfg cfg.xsd" gives "cfg.xsd".
                    // Further pairs are ignored.
                    schemaFile = schemaAttr.Value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)[1];
                }
                else
                {
                    schemaAttr = _xmlDoc.DocumentElement.Attributes["xsi:noNamespaceSchemaLocation"];
                    // With neither attribute present the document opens unvalidated: returning
                    // still runs the finally block, which builds the root.
                    if (schemaAttr == null)
                        return;
                    // The no-namespace form holds a single location, used as it stands.
                    schemaFile = schemaAttr.Value;
                }

                //if schema is specified as an URI and that URI has a 'file' scheme,
                // use the local file name to validate the document
                Uri schemaPath = new Uri(schemaFile, UriKind.RelativeOrAbsolute);
                if (schemaPath.IsAbsoluteUri && schemaPath.IsFile)
                {
                    schemaFile = schemaPath.LocalPath;
                }
                //if schema is relative, use the xml folder name that was opened to 
                // construct an absolute path.
                if (!System.IO.Path.IsPathRooted(schemaFile))
                {
                    string cur = System.IO.Directory.GetCurrentDirectory();
                    // Relative names resolve against the XML file's folder, e.g. "cfg.xsd" beside
                    // C:\conf\a.xml becomes C:\conf\cfg.xsd. The process-wide current directory is
                    // restored afterwards, even when the path is refused.
                    System.IO.Directory.SetCurrentDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(fileName)));
                    try
                    {
                        schemaFile = System.IO.Path.GetFullPath(schemaFile);
                    }
                    finally
                    {
                        System.IO.Directory.SetCurrentDirectory(cur);
                    }
                }

                System.IO.StreamReader reader;
                // A missing or unreadable schema file shows a message and returns, so the document
                // opens without validation.
                try
                {
                    reader = new System.IO.StreamReader(schemaFile);
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show("XSD file error " + ex.Message, "Setup Support", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                // The reader is disposed once the schema has been read, however this block is
                // left.
                using (reader)
                {
                    XmlSchema schema;
                    try
                    {
                        // A null handler makes a malformed schema throw; the exception is shown
                        // and the document stays unvalidated.
                        schema = XmlSchema.Read(reader, null);
                    }
                    catch (Exception ex)
                    {
                        System.Windows.Forms.MessageBox.Show("Invalid XSD file - " + ex.Message, "Setup Support", 
                                                              MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }

                    XmlSchemaSet schemaSet = new XmlSchemaSet();

                    schemaSet.Add(schema);
                    // Compile resolves the schema's types. With no handler on the set, a compile
                    // error throws out of the constructor after the finally block has built the
                    // root.
                    schemaSet.Compile();

                    // Validate below uses these schemas and stores schema information on each
                    // node, which the property descriptors read later.
                    _xmlDoc.Schemas = schemaSet;
                }
                // The handler collects every error first. One exception carrying all of them is
                // then thrown, and it leaves the constructor after the root has been built.
                _xmlDoc.Validate(new ValidationEventHandler(XmlAgainstSchemaValidateErrorHandler));
                if (_validationErrors != null)
                {
                    throw new XmlSchemaValidationException("Xml file :" + fileName + " not validated due to: " + this._validationErrors);
                }
            }
            finally
            {
                // Runs after validation, so each XmlGridNode captures its SchemaElement from the
                // fresh schema information.
                _xmlRoot = new XmlGridNode(_xmlDoc.DocumentElement);
            }
        }
        /// <summary>
        /// Writes to another path without changing FileName, so a later Save still targets the
        /// loaded file.
        /// </summary>
        public void SaveToFile(string fileName)
        {
            _xmlDoc.Save(fileName);
        }
        public void Save()
        {
            _xmlDoc.Save(_fileName);
        }
        public XmlGridNode RootNode
        {
            get
            {
                return _xmlRoot;
            }
        }

        public string FileName
        {
            get { return _fileName; }
        }
    }




    /// <summary>
    /// Carries no data; it only signals that a value was changed.
    /// </summary>
    public class ModiffiedEvent : EventArgs
    {

    }

    /// <summary>
    /// A class that allows the user to determine if a node is a leaf or its an eanumeration type thing
    /// </summary>	
    public class XmlGridNode : ICustomTypeDescriptor
    {

        /// <summary>
        /// XmlGridNode wraps one DOM node and, recursively, all its children. It is the object the
        /// PropertyGrid inspects, and it answers through ICustomTypeDescriptor with rows built from
        /// the node's attributes and children.
        /// </summary>
        XmlNode _xmlNode = null;
        /// <summary>
        /// Captured once in the constructor, so it reflects the validation done before the wrapper
        /// was built; null for nodes that are not elements.
        /// </summary>
        XmlSchemaElement _schemaElement = null;
        System.Collections.ObjectModel.Collection<XmlGridNode> _childNodes;

        /// <summary>
        /// Same node as XmlNode; XmlAttributePropertyDescriptor.SetValue reads it under this name.
        /// </summary>
        public XmlNode InnerXmlNode
        {
            get { return _xmlNode; }
        }
        public XmlSchemaElement SchemaElement
        {
            get { return this._schemaElement; }
        }
        public XmlNode XmlNode
        {
            get { return _xmlNode; }
        }
        public System.Collections.ObjectModel.Collection<XmlGridNode> ChildNodes
        {
            get { return _childNodes; }
        }

        /// <summary>
        /// True for a node with no children and no attributes, or with a single text child. E.g.
        /// &lt;Port&gt;80&lt;/Port&gt; and &lt;Port unit="s"&gt;80&lt;/Port&gt; are leaves, while
        /// &lt;Port&gt;&lt;Value&gt;80&lt;/Value&gt;&lt;/Port&gt; is not. Leaves become simple
        /// editable rows in GetProperties, and other nodes become expandable rows. The null test on
        /// Attributes covers nodes that are not elements, such as text.
        /// </summary>
        public bool IsLeaf
        {
            get
            {
                return ((_childNodes.Count == 0 && (this.XmlNode.Attributes == null || this.XmlNode.Attributes.Count == 0)) ||
                             (_childNodes.Count == 1 && _childNodes[0].XmlNode.NodeType == XmlNodeType.Text));
            }
        }

        /// <summary>
        /// True for a text node or for a childless node without attributes. The NodeType test comes
        /// first, so text nodes, whose Attributes is null, never reach the Count access.
        /// </summary>
        public bool IsText
        {
            get
            {
                return this.XmlNode.NodeType == XmlNodeType.Text || (_childNodes.Count == 0 && this.XmlNode.Attributes.Count == 0);
            }
        }
        /// <summary>
        /// Builds the whole wrapper tree at once by recursing into each child node, text nodes
        /// included. Later structural changes to the DOM are not reflected in it.
        /// </summary>
        public XmlGridNode(XmlNode xmlNode)
        {
            _xmlNode = xmlNode;
            _schemaElement = _xmlNode.SchemaInfo.SchemaElement;
            if (xmlNode.ChildNodes != null)
            {
                _childNodes = new System.Collections.ObjectModel.Collection<XmlGridNode>();
                foreach (XmlNode node in xmlNode.ChildNodes)
                {
                    _childNodes.Add(new XmlGridNode(node));
                }
            }
        }

        /// <summary>
        /// CLR type of the element's value, taken from an inline simple type if there is one,
        /// otherwise from the element's resolved schema type; e.g. an element of type xs:int gives
        /// Int32. Any missing link, such as a node with no schema element, returns this wrapper's
        /// own type.
        /// </summary>
        public System.Type DisplayType
        {
            get
            {
                try
                {
                    XmlSchemaSimpleType st = SchemaElement.SchemaType as XmlSchemaSimpleType;
                    XmlSchemaDatatype dt = null;
                    if (st == null)
                        dt = SchemaElement.ElementSchemaType.Datatype;
                    else
                        dt = st.Datatype;
                    return dt.ValueType;
                }
                catch (NullReferenceException)
                {
                    return this.GetType();
                }
            }
        }


        #region ICustomTypeDescriptor Members

        /// <summary>
        /// These members pass true for noCustomTypeDesc, so TypeDescriptor uses default reflection
        /// data instead of calling back into this implementation, which would recurse.
        /// </summary>
        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        /// <summary>
        /// Returning this makes the grid pass this XmlGridNode as the component to every row's
        /// GetValue and SetValue.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }
        public delegate void ModiffiedEventHandler(object sender, ModiffiedEvent e);
        /// <summary>
        /// Static, so one flag is shared by all nodes and documents; it starts as true.
        /// </summary>
        static public bool updateSave = true;
        /// <summary>
        /// Attached to each leaf-child row that GetProperties creates.
        /// </summary>
        void simpleNodePropertyDescr_ModiffiedEv(object sender, ModiffiedEvent ev)
        {
            // The flag is static and shared by all nodes; each accepted edit clears it, so it
            // stays cleared after two edits.
            if (updateSave == true)
            {
                updateSave = false;
                return;
            }
            updateSave = false;
        }
        /// <summary>
        /// Attached to each attribute row; it behaves exactly like the leaf handler.
        /// </summary>
        void propertyDescr_ModiffiedEv(object sender, ModiffiedEvent ev)
        {
            if (updateSave == true)
            {
                updateSave = false;
                return;
            }
            updateSave = false;
        }
        public delegate void UpdateButton();
        static public XmlGridNode.UpdateButton updateBtn;
        /// <summary>
        /// The attribute filter is ignored, and the same rows are returned either way.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return GetProperties();
        }
        /// <summary>
        /// Builds fresh rows on every call, so each call also subscribes new handlers. Attribute
        /// rows come first, in document order. Then there is one row per child, in order: leaf
        /// children get a simple row and the others an expandable XmlGridNodePropertyDescriptor.
        /// </summary>
        public PropertyDescriptorCollection GetProperties()
        {
            bool restricted = false; //fixed value
            string groups = "";
            PropertyDescriptorCollection propertyDescrs = new PropertyDescriptorCollection(null);

            // The root element's own attributes, whose parent is the document, are left out.
            // Attributes named Permission are skipped everywhere.
            if (this._xmlNode.Attributes != null && _xmlNode.ParentNode.NodeType != XmlNodeType.Document)
            {
                foreach (XmlAttribute attr in this._xmlNode.Attributes)
                {
                    if ((attr.Name == "Permission"))
                        continue;
                    XmlAttributePropertyDescriptor pr = new XmlAttributePropertyDescriptor(attr);

                    //fixed value
                    pr.SetFixedValue(restricted, groups);

                    propertyDescrs.Add(pr);
                    pr.ModiffiedEv += new XmlAttributePropertyDescriptor.ModiffiedEventHandler(
                        propertyDescr_ModiffiedEv);
                }
            }
            // Children that are not elements also count: a text child has no children and no
            // attributes, so it passes IsLeaf and gets a simple row.
            for (int i = 0; i < _childNodes.Count; i++)
            {
                if (this._childNodes[i].IsLeaf)
                {
                    XmlGridSimpleNodePropertyDescriptor spr = new XmlGridSimpleNodePropertyDescriptor(_childNodes[i].XmlNode);
                    if (restricted)   //fixed value
                    {
                        spr.SetFixedValue(restricted);
                    }
                    propertyDescrs.Add(spr);
                    spr.ModiffiedEv += new XmlGridSimpleNodePropertyDescriptor.ModiffiedEventHandler(
                        simpleNodePropertyDescr_ModiffiedEv);
                }
                else
                {
                                        
                        propertyDescrs.Add(new XmlGridNodePropertyDescriptor(_childNodes[i]));                    
                }
            }
            return propertyDescrs;
        }
        #endregion
    }
    /// <summary>
    /// Expandable row for a child that is not a leaf. GetValue hands the grid the child
    /// XmlGridNode, and the ExpandableObjectConverter lets the grid open it and ask that node for
    /// its own properties.
    /// </summary>
    class XmlGridNodePropertyDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// Holds no state, so one instance serves every row.
        /// </summary>
        static TypeConverter _converter = new XmlGridNodeConverter();
        XmlGridNode _node;

        public XmlGridNodePropertyDescriptor(XmlGridNode node)
            : base(node.XmlNode.Name, null)
        {
            _node = node;
        }

        public override AttributeCollection Attributes
        {
            get
            {
                // An empty collection, so the row carries no category, browsable or other
                // attributes.
                return new AttributeCollection(null);
            }
        }

        public override bool CanResetValue(object component)
        {
            return true;
        }

        public override Type ComponentType
        {
            get { return null; }
        }

        public override string DisplayName
        {
            get { return this._node.XmlNode.Name; }
        }

        /// <summary>
        /// Builds a new description on each read. The data type is the name of the element's schema
        /// type, which is null for an anonymous type and so shows as Not Applicable. Documentation
        /// lines come from the element's own annotation, trimmed but not indented. Without a schema
        /// element or resolved type, every field other than the name and groups shows Not
        /// Applicable.
        /// </summary>
        public override string Description
        {
            get
            {
                XmlNodeDescription xmlNodeDescr = new XmlNodeDescription(this.DisplayName); 

                XmlSchemaElement schemaElement = this._node.SchemaElement;
                if (schemaElement != null)
                {
                    if (schemaElement.ElementSchemaType != null)
                    {
                        xmlNodeDescr.DataType = schemaElement.ElementSchemaType.Name;
                        if (schemaElement.Annotation != null)
                        {
                            string resultText = null;
                            foreach (XmlSchemaObject item in schemaElement.Annotation.Items)
                            {
                                XmlSchemaDocumentation annotationItem = item as XmlSchemaDocumentation;
                                if (annotationItem == null)
                                    continue;
                                // Each markup node's trimmed text becomes its own line.
                                foreach (XmlNode node in annotationItem.Markup)
                                {
                                    resultText += "\n" + node.Value.Trim();
                                }
                            }
                            xmlNodeDescr.Documentation = resultText;
                        }
                    }
                }
                return xmlNodeDescr.ToString();
            }
        }
        /// <summary>
        /// The node itself, which XmlGridNodeConverter turns into the row's summary text.
        /// </summary>
        public override object GetValue(object component)
        {
            return this._node;
        }
        public override bool IsReadOnly
        {
            get { return false; }
        }
        /// <summary>
        /// Only an inline type on the element declaration is read. An element that refers to a
        /// named type has no SchemaType, so this returns string.
        /// </summary>
        public override Type PropertyType
        {
            get
            {
                try
                {
                    return _node.SchemaElement.SchemaType.Datatype.ValueType;
                }
                catch (System.NullReferenceException)
                {
                    return typeof(string);
                }
            }
        }
        public override void ResetValue(object component)
        {
        }
        public override bool ShouldSerializeValue(object component)
        {
            return true;
        }


        public override TypeConverter Converter
        {
            get { return _converter; }
        }
        /// <summary>
        /// Edits are made in the child rows, so assigning the row itself has no effect.
        /// </summary>
        public override void SetValue(object component, object value)
        {
        }
    }
    /// <summary>
    /// converter class to change display name of complex object in propertygrid.
    /// </summary>
    class XmlGridNodeConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// Builds the summary shown beside an expandable row. If the element's schema type has an
        /// appinfo annotation, each non-empty text in the first appinfo with markup names an
        /// attribute, and the first such attribute present supplies the text; e.g. appinfo "id" on
        /// &lt;Server id="web1"&gt; gives "(web1)". Otherwise the type name is shown in
        /// parentheses, or "()" for an anonymous type. Other target types go to the base converter.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context,
                                    CultureInfo culture,
                                    object value,
                                    Type destType)
        {
            if (destType == typeof(string))
            {
                XmlGridNode xmlNode = value as XmlGridNode;
                if (xmlNode != null)
                {

                    XmlSchemaElement _schemaElement = xmlNode.SchemaElement;
                    if (_schemaElement != null)
                    {
                        XmlSchemaType _schemaType = _schemaElement.ElementSchemaType;
                        if (_schemaType != null)
                        {

                            XmlSchemaAnnotation annotation = _schemaType.Annotation;
                            if (annotation != null && annotation.Items != null && annotation.Items.Count > 0)
                            {
                                //Max pick only one because canot be 2.
                                foreach (XmlSchemaObject sobj in annotation.Items)
                                {
                                    XmlSchemaAppInfo appInfo = sobj as XmlSchemaAppInfo;
                                    if (appInfo != null && appInfo.Markup != null)
                                    {
                                        foreach (XmlNode node in appInfo.Markup)
                                        {
                                            string appcfgname = node.Value.Trim();
                                            if (appcfgname.Length != 0)
                                            {
                                                XmlAttribute attr = xmlNode.XmlNode.Attributes[appcfgname];

                                                if (attr != null)
                                                {
                                                    return "(" + attr.Value + ")";
                                                }
                                            }
                                        }
                                        // Only the first appinfo with markup is examined, whether
                                        // or not it matched an attribute.
                                        break;
                                    }

                                }
                            }
                            if (_schemaType != null)
                                return "(" + _schemaType.Name + ")";
                        }

                    }
                }
                // Reached when the value is not an XmlGridNode or has no schema element or type,
                // giving empty text.
                return string.Empty;
            }
            return base.ConvertTo(context, culture, value, destType);
        }
    }
}

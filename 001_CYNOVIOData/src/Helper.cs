/*
 * Converts objects, Hashtables, NameValueCollections and string lists to and from XmlElements, and
 * also holds project calculations, string and number helpers, a text type with an optional
 * formatted twin, a list of that type, and a comparer that reverses another. ObjectToXml reflects
 * over a type's fields and properties, and _O2XHelper writes each marked member as an attribute or
 * a child element. XmlToObject first collects the source's attributes and leaf child elements into
 * two lookup tables, then lets _X2OHelper pick each member's XML name and converts the text back.
 * The formatted part of an FString travels as a sibling element whose name ends in "-fmt".
 * ConvertProjectToBTB changes a project in place in two ordered passes and gathers their messages
 * into one protocol string. The helpers share the static en-US culture and the importance maximum,
 * and FString shares its static RtfPrepender hook.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Xml.Serialization;


namespace CYNOVIO.Data
{
	/// <summary>
	/// Static helpers only; no instance state is kept, and the only shared values are the static
	/// culture and importance maximum at the end of the class.
	/// </summary>
	public class DH
	{
		///////////////////////////////////////////////////////////////////
		public static XmlElement ObjectToXml(object oSource, XmlDocument oDoc)
		{
			XmlElement ndReturn = null;

			// The element is named after the runtime type's full name, including its namespace. A
			// null source returns null without touching the document.
			if (oSource != null)
			{
				ndReturn = ObjectToXml(oSource, oDoc, oSource.GetType().FullName);
			}

			return ndReturn;
		}

		/// <summary>
		/// Only members carrying a StructureToXml or XmlAttribute/XmlElement marker are written. Both public and non-public
		/// instance fields are included, but only public properties.
		/// </summary>
		public static XmlElement ObjectToXml(object oSource, XmlDocument oDoc, string sElementName)
		{
			XmlElement ndReturn = null;

			// A null source or document yields null. The new element is created but not appended
			// anywhere, so the caller must attach it.
			if (oSource != null && oDoc != null)
			{
				ndReturn = oDoc.CreateElement(sElementName);


				Type type = oSource.GetType();


				// Reflection does not return private fields declared in base classes, so markers
				// on those fields are never written.
				FieldInfo[] fiArr = type.GetFields(
					  BindingFlags.Instance
					| BindingFlags.Public
					| BindingFlags.NonPublic
					);

				if (fiArr != null && fiArr.Length > 0)
				{
					foreach (FieldInfo fiSub in fiArr)
					{
						// Any custom attribute lets a member through this check; _O2XHelper then
						// decides whether it is really written.
						object[] cAttrList = fiSub.GetCustomAttributes(true);
						if (cAttrList != null && cAttrList.Length > 0)
						{
							object oSubStructureValue = fiSub.GetValue(oSource);

							_O2XHelper(
								oDoc,
								ndReturn,
								fiSub.Name,
								oSubStructureValue,
								cAttrList);
						}
					}
				}


				// Only public properties are returned here. Each one is read through its getter
				// with no index.
				PropertyInfo[] piArr = type.GetProperties();
				if (piArr != null && piArr.Length > 0)
				{
					foreach (PropertyInfo piSub in piArr)
					{
						object[] cAttrList = piSub.GetCustomAttributes(true);
						if (cAttrList != null && cAttrList.Length > 0)
						{
							object oSubStructureValue = piSub.GetValue(
								oSource,	// instance from which to get value
								null		// index
								);

							_O2XHelper(
								oDoc,
								ndReturn,
								piSub.Name,
								oSubStructureValue,
								cAttrList);
						}
					}
				}
			}

			return ndReturn;
		}

		/// <summary>
		/// When several markers are present, the last matching one decides the kind and name.
		/// StructureToXml markers must match their exact type, while the Xml serialisation
		/// attributes also match subclasses through "is".
		/// </summary>
		internal static void _O2XHelper(
			XmlDocument oDoc,
			XmlElement oTarget,
			string sSubStructureName,
			object oSubStructureValue,
			object[] aCustomAttributes)
		{
	
			//-------------------------------------
			// Check whether this sub-structure
			// shall be serialized to XML and
			// fetch the target name for
			// the element or attribute.
			//
			SerialisationType enSerType = SerialisationType.SUPPRESSED;
			if (aCustomAttributes != null && aCustomAttributes.Length > 0)
			{
				string sAttrXmlName = null;
				foreach (object olSubAttr in aCustomAttributes)
				{
					if (olSubAttr.GetType() == typeof(StructureToXmlAttribute) || olSubAttr is XmlAttributeAttribute)
					{
						enSerType = SerialisationType.ATTRIBUTE;
						sAttrXmlName = (olSubAttr as StructureToXmlAttribute)?.AttributeName ?? (olSubAttr as XmlAttributeAttribute).AttributeName;
					}
					else if (olSubAttr.GetType() == typeof(StructureToXmlElementAttribute) || olSubAttr is XmlElementAttribute)
					{
						enSerType = SerialisationType.ELEMENT;
						sAttrXmlName = (olSubAttr as StructureToXmlElementAttribute)?.ElementName ?? (olSubAttr as XmlElementAttribute).ElementName;
					}
				}
				if (enSerType != SerialisationType.SUPPRESSED)
				{
					// A marker without a name keeps the member name as the XML name.
					if (sAttrXmlName != null)
					{
						sSubStructureName = sAttrXmlName;
					}


					//-------------------------------------
					// Now add the value as either element
					// or attribute to the target XML object.
					//
					string sValueStr = null;
					if (oSubStructureValue != null)
					{
						sValueStr = oSubStructureValue.ToString();
					}

					// Null values, and values whose ToString is empty, produce nothing at all.
					// XmlToObject then finds no entry and leaves that member untouched.
					if (sValueStr != null && sValueStr.Length > 0)
					{
						try
						{
							// Invalid XML names, such as one containing a space, make
							// CreateElement or CreateAttribute throw. The catch below then drops
							// only this member.
							switch (enSerType)
							{
								case SerialisationType.ELEMENT:
								{
									XmlElement ndSub = oDoc.CreateElement(sSubStructureName);
									if (ndSub != null)
									{
										ndSub.InnerText = sValueStr;
										oTarget.AppendChild(ndSub);
									}

									// The formatted twin becomes a sibling element, so a member
									// written as Title also gets Title-fmt. XmlToObject reads it
									// back from there.
									if (oSubStructureValue is FString)
									{
										FString fs = oSubStructureValue as FString;
										if (fs.Formatted != null)
										{
											XmlElement ndSubStr = oDoc.CreateElement(sSubStructureName + "-fmt");
											if (ndSubStr != null)
											{
												ndSubStr.InnerText = fs.Formatted;
												oTarget.AppendChild(ndSubStr);
											}
										}
									}
									break;
								}
								// The attribute form carries only the plain text; an FString's
								// formatted part is not written.
								case SerialisationType.ATTRIBUTE:
								{
									XmlAttribute attrSub = oDoc.CreateAttribute(sSubStructureName);
									if (attrSub != null)
									{
										attrSub.Value = sValueStr;
										oTarget.Attributes.Append(attrSub);
									}
									break;
								}
								default: break;
							}
						}
						catch
						{
							//-------------------------------------
							// Intentionally catch and ignore.
							// Don't throw - we don't want to
							// protest if one element was empty
							// but go on with all the others.
							//
						}
					}
				}
			}
		}

		/// <summary>
		/// Fills the fields and properties of an existing object from the element. Returns 0 when
		/// the element had content and -1 otherwise. Members that have no matching XML keep their
		/// current values.
		/// </summary>
		public static int XmlToObject(XmlElement oSource, object oTarget)
		{
			int iReturn = 0;
			
			if (oTarget != null && oSource != null)
			{
				if (oSource.HasChildNodes || oSource.HasAttributes)
				{
					//-------------------------------------
					// <Root>
					//   <Sub1 oAttr="..." />
					//   <Sub2 oUnspecifiedSetOfChildElements />
					//
					// Depending on the serialisation logic,
					// 'Sub1' may be:
					// - Element containing child elements.
					//   In this case, it will be expanded
					//   in the hash on the level of <Root>.
					//   This means, it is added with his InfoSet.
					// 
					// - OR
					//   an Element containing just text.
					//   Then it is added to the hashtable
					//   with it's text as value, just like
					//   'Sub2' below it.
					//
					// - OR
					//   an Attribute of 'Root'.
					//   This is added right away to the hashtable.

					Hashtable htSource = new Hashtable();

					//-------------------------------------
					// Attributes first ... as they take
					// precedence when it comes to find
					// matches below.
					//
					XmlAttributeCollection colAttr = oSource.Attributes;
					if (colAttr != null && colAttr.Count > 0)
					{
						foreach (XmlAttribute attrSub in colAttr)
						{
							// Keys are local names, so namespace prefixes are dropped before
							// matching.
							htSource.Add(attrSub.LocalName, attrSub.Value);
						}
					}


					//-------------------------------------
					// Then child nodes ... as they are less
					// likely to be actually *inside*
					// another child element.
					//
					Hashtable htSub = new Hashtable();
					XmlNodeList ndlSubs = oSource.ChildNodes;

					if (ndlSubs != null && ndlSubs.Count > 0)
					{
						XmlElement ndCheck = null;
						foreach (object oNodeCheck in ndlSubs)
						{
							ndCheck = oNodeCheck as XmlElement;
							if (ndCheck != null)
							{
								// Only leaf elements (text-only) and "-fmt" twins go into the
								// element table. Elements that contain further elements, and any
								// bare text or comment nodes, are ignored.
								if (_HasChildElements(ndCheck) == false
									|| ndCheck.Name.EndsWith("-fmt") == true)
								{
									htSub.Add(ndCheck.LocalName, ndCheck.InnerText);
								}
							}
						}
					}


					//-------------------------------------
					// Now go through the target's
					// serialisable fields and properties
					// and fill them from the hashes above.
					//
					Type type = oTarget.GetType();
					FieldInfo[] fiArr = type.GetFields(
						  BindingFlags.Instance
						| BindingFlags.Public
						| BindingFlags.NonPublic
						);

					if (fiArr != null && fiArr.Length > 0)
					{
						foreach (FieldInfo fiSub in fiArr)
						{
							SerialisationType enSerType = SerialisationType.SUPPRESSED;
							// Fields default to their own name when the marker gives none;
							// properties below start with null instead.
							string sXmlName = fiSub.Name;
							_X2OHelper(
								fiSub.GetCustomAttributes(true),
								ref enSerType,
								ref sXmlName);

							if (enSerType != SerialisationType.SUPPRESSED
								&& sXmlName != null
								&& sXmlName.Length > 0)
							{
								string sValue = null;
								switch (enSerType)
								{
									case SerialisationType.ATTRIBUTE:
									{
										sValue = htSource[sXmlName] as string;
										break;
									}
									case SerialisationType.ELEMENT:
									{
										sValue = htSub[sXmlName] as string;
										break;
									}
									default: break;
								}
								
								if (sValue != null)
								{
									object oNewField = null;
									// Enums are recognised by their base type. Enum.Parse accepts
									// a member name or a numeric string, and a failed parse leaves
									// the value null.
									if (fiSub.FieldType.BaseType == typeof(System.Enum))
									{
										try
										{
											oNewField = Enum.Parse(fiSub.FieldType, sValue);
										}
										catch
										{
											// Intentionally catch and ignore.
										}
									}
									else if (fiSub.FieldType == typeof(double))
									{
										// Commas become periods before the en-US parse, so "3,25"
										// reads as 3.25. Text that still fails to parse yields
										// INVALID_DOUBLE instead of an exception.
										sValue = sValue.Replace(",", ".");
										oNewField = StringToDouble_EN(sValue);
									}
									else if (fiSub.FieldType == typeof(FString))
									{
										oNewField = new FString(sValue);

										// +-- check if there is a formatted twin value... (sub-node)
										// |
										// v
										string sFmt_XmlName = sXmlName + "-fmt";
										// The twin is looked up only among child elements,
										// matching how _O2XHelper writes it.
										if (htSub.ContainsKey(sFmt_XmlName))
										{
											(oNewField as FString).Formatted = htSub[sFmt_XmlName] as string;
										}
									}
									else
									{
										try
										{
											// ChangeType here uses the current thread culture,
											// unlike the double branch above.
											oNewField = Convert.ChangeType(sValue, fiSub.FieldType);
										}
										catch
										{
											// Intentionally catch and ignore.
										}
									}
									
									// A failed conversion is not skipped: SetValue is still
									// called, with null.
									fiSub.SetValue(oTarget, oNewField);
								}
							}
						}
					}


					PropertyInfo[] piArr = type.GetProperties();
					if (piArr != null && piArr.Length > 0)
					{
						foreach (PropertyInfo piSub in piArr)
						{
							SerialisationType enSerType = SerialisationType.SUPPRESSED;
							// Starting with null means a property is restored only when its marker
							// supplies a non-empty name.
							string sXmlName = null;
							_X2OHelper(
								piSub.GetCustomAttributes(true),
								ref enSerType,
								ref sXmlName);

							if (enSerType != SerialisationType.SUPPRESSED
								&& sXmlName != null
								&& sXmlName.Length > 0)
							{
								string sValue = null;
								switch (enSerType)
								{
									case SerialisationType.ATTRIBUTE:
									{
										sValue = htSource[sXmlName] as string;
										break;
									}
									case SerialisationType.ELEMENT:
									{
										sValue = htSub[sXmlName] as string;
										break;
									}
									default: break;
								}
								
								if (sValue != null)
								{
									object oNewProp = null;
									// Properties have no double or FString special case, so
									// doubles go through ChangeType and the current culture.
									if (piSub.PropertyType.BaseType == typeof(System.Enum))
									{
										try
										{
											oNewProp = Enum.Parse(piSub.PropertyType, sValue);
										}
										catch
										{
											// Intentionally catch and ignore.
										}
									}
									else
									{
										try
										{
											oNewProp = Convert.ChangeType(sValue, piSub.PropertyType);
										}
										catch
										{
											// Intentionally catch and ignore.
										}
									}
									
									piSub.SetValue(
										oTarget,	// instance on wich to set value
										oNewProp,	// new value
										null		// index
										);
								}
							}
						}
					}
				}
				else
				{
					// The element exists but has neither attributes nor children.
					iReturn = -1;
				}
			}
			else
			{
				// Target or source is null.
				iReturn = -1;
			}

			return iReturn;
		}

		/// <summary>
		/// Mirrors the marker selection in _O2XHelper. The ref values change only when a marker
		/// matches, so the caller's defaults stand otherwise.
		/// </summary>
		internal static void _X2OHelper(
			object[] aCustomAttributes,
			ref SerialisationType reSerType,
			ref string rsXmlName)
		{
			//-------------------------------------
			// Check whether this sub-structure
			// shall be serialized to XML at all and
			// fetch the source name for the 
			// element or attribute to be restored.
			//
			if ( aCustomAttributes != null && aCustomAttributes.Length > 0)
			{
				foreach (object olSubAttr in aCustomAttributes)
				{
					if (olSubAttr.GetType() == typeof(StructureToXmlAttribute) || olSubAttr is XmlAttributeAttribute)
					{
						reSerType = SerialisationType.ATTRIBUTE;
						rsXmlName = (olSubAttr as StructureToXmlAttribute)?.AttributeName ?? (olSubAttr as XmlAttributeAttribute).AttributeName;
					}
					else if (olSubAttr.GetType() == typeof(StructureToXmlElementAttribute) || olSubAttr is XmlElementAttribute)
					{
						reSerType = SerialisationType.ELEMENT;
						rsXmlName = (olSubAttr as StructureToXmlElementAttribute)?.ElementName ?? (olSubAttr as XmlElementAttribute).ElementName;
					}
				}
			}
		}

		/// <summary>
		/// Returns true at the first element child; text and comment children do not count, and
		/// null gives false.
		/// </summary>
		internal static bool _HasChildElements(XmlElement oElement)
		{
			bool bReturn = false;

			if (oElement != null)
			{
				XmlNodeList ndlSubs = oElement.ChildNodes;

				if (ndlSubs != null && ndlSubs.Count > 0)
				{
					foreach (Object oCheck in ndlSubs)
					{
						if (oCheck as XmlElement != null)
						{
							bReturn = true;
							break;
						}
					}
				}
			}

			return bReturn;
		}

		///////////////////////////////////////////////////////////////////
		public static XmlElement HashtableToXml(Hashtable oSource, XmlDocument oDoc, string sElementName)
		{
			// Defaults to one element named after each key.
			return HashtableToXml(oSource, oDoc, sElementName, false);
		}

		public static XmlElement HashtableToXml(Hashtable oSource, XmlDocument oDoc, string sElementName, bool bKeysAsAttributes)
		{
			// Returns null for a null or empty table, a null document or an empty element name.
			// Entries follow the Hashtable's enumeration order, which is not defined.
			XmlElement ndReturn = null;

			if (oSource != null && oSource.Count > 0
				&& oDoc != null
				&& SNE(sElementName))
			{
				ndReturn = oDoc.CreateElement(sElementName);

				foreach (object oKeyObj in oSource.Keys)
				{
					XmlElement ndSub = null;
					if (bKeysAsAttributes)
					{
						ndSub = oDoc.CreateElement("entry");
						XmlAttribute attrKeyStr = oDoc.CreateAttribute("key");
						attrKeyStr.Value = oKeyObj.ToString();
						ndSub.Attributes.Append(attrKeyStr);
					}
					else
					{
						// The key text must be a valid XML name here, so a numeric key needs the
						// "entry" form with a key attribute.
						ndSub = oDoc.CreateElement(oKeyObj.ToString());
					}
					
					object oEntry = oSource[oKeyObj];
					ndSub.InnerText = oEntry.ToString();

					XmlAttribute attrKeyType = oDoc.CreateAttribute("key-type");
					// Names of System types are shortened, so "System.Int32" becomes "Int32",
					// which XmlToHashtable later parses as a TypeCode name.
					string sTypeStr = oKeyObj.GetType().ToString();
					if (sTypeStr.StartsWith("System."))
					{
						sTypeStr = sTypeStr.Split(new char[] {'.'})[1];
					}
					attrKeyType.Value = sTypeStr;
					ndSub.Attributes.Append(attrKeyType);

					XmlAttribute attrValType = oDoc.CreateAttribute("value-type");
					sTypeStr = oEntry.GetType().ToString();
					if (sTypeStr.StartsWith("System."))
					{
						sTypeStr = sTypeStr.Split(new char[] {'.'})[1];
					}
					attrValType.Value = sTypeStr;
					ndSub.Attributes.Append(attrValType);

					ndReturn.AppendChild(ndSub);
				}
			}

			return ndReturn;
		}

		///////////////////////////////////////////////////////////////////
		public static Hashtable XmlToHashtable(XmlElement oSourceElement)
		{
			// Returns null when the element has no child nodes. Returns an empty table when it has
			// children but none of them are elements.
			Hashtable oReturn = null;
			
			if (oSourceElement != null)
			{
				XmlNodeList ndl = oSourceElement.ChildNodes;
				if (ndl != null && ndl.Count > 0)
				{
					oReturn = new Hashtable();
					
					foreach (Object oChild in ndl)
					{
						XmlElement ndEntry = oChild as XmlElement;
						if (ndEntry != null)
						{
							string sKey = null;
							// Both layouts written by HashtableToXml are read: a "key" attribute
							// first, otherwise the element's local name.
							XmlAttribute attrKey = ndEntry.Attributes["key"];
							if (attrKey != null)
							{
								sKey = attrKey.Value;
							}
							else
							{
								sKey = ndEntry.LocalName;
							}
							string sValue = ndEntry.InnerText;

							// Every entry is expected to carry both key-type and value-type
							// attributes.
							string sKeyType = ndEntry.Attributes["key-type"].Value;
							string sValType = ndEntry.Attributes["value-type"].Value;

							Object oKey = null;
							Object oValue = null;
							try
							{
								// The type names are matched case-insensitively against TypeCode
								// names such as Int32, String or Double. Other names throw, leave
								// the key null, and drop the entry. If only the value fails, the
								// key is already set and the entry is kept with a null value.
								TypeCode tcKey = (TypeCode)Enum.Parse(typeof(TypeCode), sKeyType, true);
								TypeCode tcVal = (TypeCode)Enum.Parse(typeof(TypeCode), sValType, true);

								oKey = Convert.ChangeType(sKey, tcKey);
								oValue = Convert.ChangeType(sValue, tcVal);
							}
							catch
							{
								// Intentionally catch and ignore...
							}
							if (oKey != null)
							{
								oReturn.Add(oKey, oValue);
							}
						}
					}
				}
			}

			return oReturn;
		}

		///////////////////////////////////////////////////////////////////
		public static XmlElement NVCToXml(NameValueCollection oSource, XmlDocument oDoc, string sElementName)
		{
			// Defaults to one element named after each key.
			return NVCToXml(oSource, oDoc, sElementName, false);
		}

		public static XmlElement NVCToXml(NameValueCollection oSource, XmlDocument oDoc, string sElementName, bool bKeysAsAttributes)
		{
			// No type attributes are written, since every value is a string; the same null rules
			// as HashtableToXml apply.
			XmlElement ndReturn = null;

			if (oSource != null && oSource.Count > 0
				&& oDoc != null
				&& SNE(sElementName))
			{
				ndReturn = oDoc.CreateElement(sElementName);

				foreach (string sKey in oSource.Keys)
				{
					XmlElement ndSub = null;
					if (bKeysAsAttributes)
					{
						ndSub = oDoc.CreateElement("entry");
						XmlAttribute attrKeyStr = oDoc.CreateAttribute("key");
						attrKeyStr.Value = sKey;
						ndSub.Attributes.Append(attrKeyStr);
					}
					else
					{
						ndSub = oDoc.CreateElement(sKey);
					}
					
					// For a key added several times, the indexer returns the values joined with
					// commas: adding "1" and "2" under "a" gives "1,2".
					string sEntry = oSource[sKey];
					ndSub.InnerText = sEntry;

					ndReturn.AppendChild(ndSub);
				}
			}

			return ndReturn;
		}

		///////////////////////////////////////////////////////////////////
		public static NameValueCollection XmlToNVC(XmlElement oSourceElement)
		{
			// Null comes back when there are no child nodes. Add appends, so repeated entries with
			// the same key accumulate under that key.
			NameValueCollection oReturn = null;
			
			if (oSourceElement != null)
			{
				XmlNodeList ndl = oSourceElement.ChildNodes;
				if (ndl != null && ndl.Count > 0)
				{
					oReturn = new NameValueCollection();
					
					foreach (Object oChild in ndl)
					{
						XmlElement ndEntry = oChild as XmlElement;
						if (ndEntry != null)
						{
							string sKey = null;
							XmlAttribute attrKey = ndEntry.Attributes["key"];
							if (attrKey != null)
							{
								sKey = attrKey.Value;
							}
							else
							{
								sKey = ndEntry.LocalName;
							}
								
							string sValue = ndEntry.InnerText;

							oReturn.Add(sKey, sValue);
						}
					}
				}
			}

			return oReturn;
		}

		///////////////////////////////////////////////////////////////////
		public static XmlElement StringCollectionToXml(StringCollection oSource, XmlDocument oDoc, string sElementName)
		{
			XmlElement ndReturn = null;

			// Each string becomes an "entry" child in list order. An empty or null collection
			// returns null.
			if (oSource != null && oSource.Count > 0
				&& oDoc != null
				&& SNE(sElementName))
			{
				ndReturn = oDoc.CreateElement(sElementName);

				foreach (string sEntry in oSource)
				{
					XmlElement ndSub = null;

					ndSub = oDoc.CreateElement("entry");
					ndSub.InnerText = sEntry;

					ndReturn.AppendChild(ndSub);
				}
			}

			return ndReturn;
		}

		///////////////////////////////////////////////////////////////////
		public static StringCollection XmlToStringCollection(XmlElement oSourceElement)
		{
			StringCollection oReturn = null;
			
			if (oSourceElement != null)
			{
				// The relative XPath "entry" selects only direct children with that name; any
				// other children are ignored.
				XmlNodeList ndl = oSourceElement.SelectNodes("entry");

				if (ndl != null && ndl.Count > 0)
				{
					oReturn = new StringCollection();
					
					foreach (Object oChild in ndl)
					{
						XmlElement ndEntry = oChild as XmlElement;
						if (ndEntry != null)
						{
							oReturn.Add(ndEntry.InnerText);
						}
					}
				}
			}

			return oReturn;
		}

		///////////////////////////////////////////////////////////////////
		public static XmlElement FStringCollectionToXml(FStringCollection oSource, XmlDocument oDoc, string sElementName)
		{
			XmlElement ndReturn = null;

			if (oSource != null && oSource.Count > 0
				&& oDoc != null
				&& SNE(sElementName))
			{
				// Each item is written as an "entry" element followed by an "entry-fmt" element,
				// and the read side relies on this pairing.
				ndReturn = oDoc.CreateElement(sElementName);

				foreach (FString sEntry in oSource)
				{
					XmlElement ndSub = null;

					ndSub = oDoc.CreateElement("entry");
					// The implicit conversion supplies the plain text of the FString.
					ndSub.InnerText = sEntry;
					XmlElement ndSub2 = null;

					ndSub2 = oDoc.CreateElement("entry-fmt");
					ndSub2.InnerText = sEntry.Formatted;

					ndReturn.AppendChild(ndSub);
					ndReturn.AppendChild(ndSub2);
				}
			}

			return ndReturn;
		}

		///////////////////////////////////////////////////////////////////
		public static FStringCollection XmlToFStringCollection(XmlElement oSourceElement)
		{
			FStringCollection oReturn = null;
			
			if (oSourceElement != null)
			{
				XmlNodeList ndl = oSourceElement.SelectNodes("entry");
				XmlNodeList ndl2 = oSourceElement.SelectNodes("entry-fmt");

				// Entries are paired by position, so the two counts must be equal; otherwise null
				// is returned and nothing is read.
				if (ndl != null && ndl2 != null && ndl.Count > 0 && ndl.Count == ndl2.Count)
				{
					oReturn = new FStringCollection();
					
					for (int i = 0; i < ndl.Count; i++)
					{
						XmlElement ndEntry = ndl[i] as XmlElement;
						XmlElement ndEntry2 = ndl2[i] as XmlElement;

						if (ndEntry != null && ndEntry2 != null)
						{
							oReturn.Add(new FString(ndEntry.InnerText, ndEntry2.InnerText));
						}
					}
				}
			}

			return oReturn;
		}

		///////////////////////////////////////////////////////////////////
		public static DevGoalType CalcDevGoal(double dValueAsIs, double dValueToBe)
		{
			// Either value equal to the INVALID_DOUBLE sentinel gives UNKNOWN. Otherwise 5 as-is
			// and 8 to-be gives INCREASE, 8 and 5 gives DECREASE, and equal values give HOLD.
			DevGoalType enReturn = DevGoalType.UNKNOWN;

			if (dValueAsIs != DH.INVALID_DOUBLE
				&& dValueToBe != DH.INVALID_DOUBLE)
			{
				if (dValueToBe > dValueAsIs)
				{
					enReturn = DevGoalType.INCREASE;
				}
				else if (dValueToBe < dValueAsIs)
				{
					enReturn = DevGoalType.DECREASE;
				}
				else
				{
					enReturn = DevGoalType.HOLD;
				}
			}

			return enReturn;
		}
		///////////////////////////////////////////////////////////////////
		public static Hashtable CalcRelativeImportance(Project oProject,
													   Period oPeriod, bool bIgnoreGPGE)
		{
			// Maps each included factor's ParentFactor.ID to its share of the summed importances,
			// in percent. Importances 2, 3 and 5 sum to 10 and give 20, 30 and 50. Null is
			// returned when the project or period is null or the period has no extensions.
			Hashtable htReturn = null;

			if (oProject != null && oPeriod != null)
			{
				FactorExtensionList oFactorExtensions = oProject.FactorExtensionsForPeriod(oPeriod);

				if (oFactorExtensions != null && oFactorExtensions.Count > 0)
				{
					int iSum = 0;
					foreach (FactorExtension oFactorExt in oFactorExtensions)
					{
						// With bIgnoreGPGE set, only extensions whose parent factor passes
						// IsICFactor count. The same filter is repeated in the second loop so the
						// shares still add up to 100.
						if (bIgnoreGPGE == false
							|| oFactorExt.ParentFactor.IsICFactor() == true)
						{
							iSum += oFactorExt.Importance;
						}
					}

					{
						double dCalc = 0.0;

						htReturn = new Hashtable();
						foreach (FactorExtension oFactorExt in oFactorExtensions)
						{
							if (bIgnoreGPGE == false
								|| oFactorExt.ParentFactor.IsICFactor() == true)
							{
								// A zero sum makes every included factor 0 instead of dividing by
								// zero.
								if (iSum > 0)
								{
									dCalc = 100.0 * oFactorExt.Importance / iSum;
								}
								else
								{
									dCalc = 0.0;
								}
								htReturn.Add(oFactorExt.ParentFactor.ID, dCalc);
							}
						}
					}
				}
			}

			return htReturn;
		}

		///////////////////////////////////////////////////
		public static int ConvertProjectToBTB(Project oPrj, ref string rsProtocol)
		{
			// Returns 0 on success, -1 for a null project, and subtracts 2 or 4 for each failing
			// pass, so both failing gives -6. The QQS cut runs before the importance conversion.
			int iReturn = 0;
			rsProtocol = "";

			if (oPrj != null)
			{
				string sQQS_Protocol = "";
				if (!_CutQQS(oPrj, ref sQQS_Protocol))
				{
					iReturn -= 2;
				}
				rsProtocol += sQQS_Protocol;

				string sInflImp_Protocol = "";
				if (!_ConvertInflToImp(oPrj, ref sInflImp_Protocol))
				{
					iReturn -= 4;
				}
				rsProtocol += sInflImp_Protocol;
			}
			else
			{
				iReturn = -1;
			}

			// An empty protocol is handed back as null, so callers can test for null.
			if (rsProtocol == "")
			{
				rsProtocol = null;
			}

			return iReturn;
		}

		/// <summary>
		/// Values above 100 are mirrored downward, and each change is logged in the protocol and in
		/// the matching justification.
		/// </summary>
		private static bool _CutQQS(Project oPrj, ref string rsProtocol)
		{
			// cuts quality / quantity / systematics as is, to BtB-values (100 max.)
			bool bReturn = false;

			if (oPrj != null)
			{
				if (rsProtocol == null)
				{
					rsProtocol = "";
				}

				int iAsIs = 0;
				string sProtocol = null;

				bReturn = true;
				PeriodList opl = oPrj.Periods;
				if (opl != null && opl.Count > 0)
				{
					foreach (Period per in opl)
					{
						FactorExtensionList oFactorExtensions = oPrj.FactorExtensionsForPeriod(per);
						if (oFactorExtensions != null && oFactorExtensions.Count > 0)
						{
							foreach (FactorExtension fe in oFactorExtensions)
							{
								QQSRecord qqs = fe.QQS;
								if (qqs != null)
								{
									if (qqs.QualityAsIs > 100)
									{
										// The excess is reflected below 100, so an as-is value of
										// 130 becomes 70.
										iAsIs = 200 - qqs.QualityAsIs;
										sProtocol = String.Format(cs80.S80007,
											per.Name,
											fe.ParentFactor.LogicalID,
											qqs.QualityAsIs,
											iAsIs
											);
										rsProtocol = rsProtocol + sProtocol;
										sProtocol = String.Format(cs80.S80010,
											qqs.QualityAsIs,
											iAsIs);
										// The note is put in front of the existing justification,
										// which keeps the older text after it.
										qqs.QualityJustification = sProtocol + qqs.QualityJustification;
										qqs.QualityAsIs = iAsIs;
									}
									if (qqs.QuantityAsIs > 100)
									{
										iAsIs = 200 - qqs.QuantityAsIs;
										sProtocol = String.Format(cs80.S80008,
											per.Name,
											fe.ParentFactor.LogicalID,
											qqs.QuantityAsIs,
											iAsIs
											);
										rsProtocol = rsProtocol + sProtocol;
										sProtocol = String.Format(cs80.S80010,
											qqs.QuantityAsIs,
											iAsIs);
										qqs.QuantityJustification = sProtocol + qqs.QuantityJustification;
										qqs.QuantityAsIs = iAsIs;
									}
									if (qqs.SystematicsAsIs > 100)
									{
										iAsIs = 200 - qqs.SystematicsAsIs;
										sProtocol = String.Format(cs80.S80009,
											per.Name,
											fe.ParentFactor.LogicalID,
											qqs.SystematicsAsIs,
											iAsIs
											);
										rsProtocol = rsProtocol + sProtocol;
										sProtocol = String.Format(cs80.S80010,
											qqs.SystematicsAsIs,
											iAsIs);
										qqs.SystematicsJustification = sProtocol + qqs.SystematicsJustification;
										qqs.SystematicsAsIs = iAsIs;
									}
								}
							}
						}
						// Once any message exists, a line break is added after every later period
						// as well, including periods that changed nothing.
						if (!String.IsNullOrEmpty(rsProtocol))
						{
							rsProtocol = rsProtocol + "\r\n";
						}
					}
				}
			}

			return bReturn;
		}

		private static bool _ConvertInflToImp(Project oPrj, ref string rsProtocol)
		{
			//-------------------------------------
			// only update the importances, if no
			// factor has an importance > 0
			//
			// Interpolation...
			//  e.g. (10-1)*(20/100)+1 = 2.8
			//---> round: 3 
			//
			bool bReturn = false;

			if (oPrj != null)
			{
				if (rsProtocol == null)
				{
					rsProtocol = "";
				}

				double dActiveSumMax = 0.0;
				string sProtocol = null;

				bReturn = true;
				PeriodList opl = oPrj.Periods;
				if (opl != null && opl.Count > 0)
				{
					foreach (Period per in opl)
					{
						FactorExtensionList oFactorExtensions = oPrj.FactorExtensionsForPeriod(per);
						if (oFactorExtensions != null && oFactorExtensions.Count > 0)
						{
							// One positive importance anywhere in the period leaves that whole
							// period untouched.
							bool bNeedsRecalc = true;
							foreach (FactorExtension fe in oFactorExtensions)
							{
								if (fe.Importance > 0)
								{
									bNeedsRecalc = false;
									break;
								}
							}
							if (bNeedsRecalc)
							{
								InfluenceMatrix oInfl = oPrj.InfluencesForPeriod(per);
								if (oInfl != null)
								{
									// The largest active sum is the reference point; each factor's
									// own active sum is scaled against it.
									dActiveSumMax = oInfl.ActiveSumMaximum();
									if (dActiveSumMax > 0.0)
									{
										foreach (FactorExtension fe in oFactorExtensions)
										{
											int iNewImp = _CalcImportance(oInfl.ActiveSumDbl(fe.ParentFactor),
												dActiveSumMax);
											fe.Importance = iNewImp;
											fe.ImportanceJustification = cs80.S80006;
										}

										// A protocol line is written only for interpolated
										// periods; the fallbacks to 1 below log nothing.
										sProtocol = String.Format(cs80.S80011,
											per.Name);
										rsProtocol = rsProtocol + sProtocol;
									}
									else
									{
										// just set all importances to 1
										foreach (FactorExtension fe in oFactorExtensions)
										{
											fe.Importance = 1;
											fe.ImportanceJustification = cs80.S80006;
										}
									}
								}
								else
								{
									// just set all importances to 1
									foreach (FactorExtension fe in oFactorExtensions)
									{
										fe.Importance = 1;
										fe.ImportanceJustification = cs80.S80006;
									}
								}
							}
						}
					}
				}
			}

			return bReturn;
		}

		private static int _CalcImportance(double dActiveSum, double dActiveSumMax)
		{
			// Stays 1, the bottom of the scale, when the maximum is not positive or the conversion
			// fails.
			int iReturn = 1;

			if (dActiveSumMax > 0.0)
			{
				// Maps 0 to 1 and the maximum to s_dMaxRelativeImportance. An active sum of 7
				// against 18 gives 9*7/18+1 = 4.5.
				double dResult = (s_dMaxRelativeImportance-1.0)
					* dActiveSum / dActiveSumMax + 1.0;

				// Away-from-zero rounding turns that 4.5 into 5, where the default banker's
				// rounding would give 4.
				dResult = Math.Round(dResult, MidpointRounding.AwayFromZero);
				try
				{
					iReturn = Convert.ToInt32(dResult);
				}
				catch
				{
				}
			}

			return iReturn;
		}

		///////////////////////////////////////////////////////////////////
		// General...
		///////////////////////////////////////////////////////////////////
		public static bool ArrayContains(string sInput, char cSeparatorChar, string sSearch)
		{
			// Splits on the separator and compares each part exactly and case-sensitively: "a;b;c"
			// with ';' finds "b" but not "B" or " b". Null or empty input gives false.
			bool bReturn = false;

			if (string.IsNullOrEmpty(sInput) == false)
			{
				string[] sArr = sInput.Split(new char[] {cSeparatorChar});
				if (sArr != null && sArr.Length > 0)
				{
					foreach (string sEntry in sArr)
					{
						if (sEntry == sSearch)
						{
							bReturn = true;
							break;
						}
					}
				}
			}

			return bReturn;
		}

		public static int ArrayCount(string sInput, char cSeparatorChar)
		{
			// Empty parts are counted, so "a;;b" gives 3 and "a;" gives 2. Null or empty input
			// gives 0.
			int iReturn = 0;

			if (String.IsNullOrEmpty(sInput) == false)
			{
				string[] sArr = sInput.Split(new char[] {cSeparatorChar});
				if (sArr != null)
				{
					iReturn = sArr.Length;
				}
			}

			return iReturn;
		}
		///////////////////////////////////////////////////////////////////
		public static bool SE(string s)
		{
			// True for null or empty; SNE below is its exact opposite.
			bool bReturn = false;
			
			if (s == null || (s.Length <= 0))
				bReturn = true;
			
			return bReturn;
		}

		///////////////////////////////////////////////////////////////////
		public static bool SNE(string s)
		{
			bool bReturn = false;
			
			if (s != null && (s.Length > 0))
				bReturn = true;
			
			return bReturn;
		}

		///////////////////////////////////////////////////////////////////
		public static int INVALID_INT
		{
			// Sentinel for "no value" in int members, equal to Int32.MinValue.
			get
			{
				return Int32.MinValue;
			}
		}

		public static double INVALID_DOUBLE
		{
			// Numerically equal to Int32.MinValue as a double. CalcDevGoal and StringToDouble_EN
			// compare against and return this exact value.
			get
			{
				// don't change below, because it will be written into save-files!
				return -2147483648.0;
			}
		}

		///////////////////////////////////////////////////////////////////
		public static DateTime INVALID_DATE
		{
			get
			{
				// Same instant as DateTime.MinValue, used as the "no date" sentinel.
				return new DateTime(1, 1, 1);
			}
		}

		///////////////////////////////////////////////////////////////////
		public static string DoubleToString_EN(double d)
		{
			// Always uses the en-US number format, so 3.25 prints as "3.25" whatever the thread
			// culture is.
			string sReturn = d.ToString(s_oCI_en.NumberFormat);
			return sReturn;
		}

		///////////////////////////////////////////////////////////////////
		public static double StringToDouble_EN(string s)
		{
			double dReturn = DH.INVALID_DOUBLE;
			
			CultureInfo ciPrevCulture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = s_oCI_en;
			try
			{
				dReturn = Convert.ToDouble(s);
			}
			catch {}
			Thread.CurrentThread.CurrentCulture = ciPrevCulture;
			
			return dReturn;
		}

		/// <summary>
		/// Created without user overrides, so local settings on the machine cannot change the en-US
		/// separators.
		/// </summary>
		protected static CultureInfo s_oCI_en = new CultureInfo("en-US", false);
		/// <summary>
		/// Top of the importance scale that _CalcImportance interpolates to.
		/// </summary>
		protected static double s_dMaxRelativeImportance = 10.0;
	}
	
	///////////////////////////////////////////////////
	public class FString
	{
		//-------------------------------------
		// Instance data structure
		//
		protected string _sAscii;
		/// <summary>
		/// _sAscii holds the plain text; _sFormatted holds an optional formatted twin that is only
		/// kept while plain text exists.
		/// </summary>
		protected string _sFormatted;


		/// <summary>
		/// Static hook shared by every FString. Prepend uses it to update the formatted text;
		/// without it, the formatted part is dropped.
		/// </summary>
		public static IfcStringPrepender RtfPrepender = null;

		
		///////////////////////////////////////////////
		// Constructors...
		//
		public FString()
		{
		}

		public FString(string sAscii)
		{
			// No formatted twin is set.
			_sAscii = sAscii;
		}

		public FString(string sAscii, string sFormatted)
		{
			// A formatted value with null plain text is discarded, keeping the rule that formatted
			// text needs plain text.
			if (sFormatted != null)
			{
				if (sAscii == null)
				{
					sFormatted = null;
				}
			}
			_sAscii = sAscii;
			_sFormatted = sFormatted;
		}

		public FString(FString fs)
		{
			// Copies both parts; the strings are immutable, so the two instances do not affect
			// each other.
			_sAscii = fs._sAscii;
			_sFormatted = fs._sFormatted;
		}

		///////////////////////////////////////////////
		// Properties...
		//
		public bool HasFormatted
		{
			get
			{
				// An empty formatted string counts as absent.
				return !string.IsNullOrEmpty(_sFormatted);
			}
			set
			{
				// Only false has an effect, clearing the twin; setting true changes nothing.
				if (value == false)
				{
					_sFormatted = null;
				}
			}
		}


		public string Formatted
		{
			get
			{
				return _sFormatted;
			}
			set
			{
				// Same rule as the two-argument constructor: a non-null value is refused while the
				// plain text is null. Null is always accepted and clears the twin.
				if (value != null)
				{
					if (_sAscii == null)
					{
						_sFormatted = null;
						return;
					}
				}
				_sFormatted = value;
			}
		}

		
		///////////////////////////////////////////////
		// public methods...
		//
		public FString Prepend(string s)
		{
			// Returns a new instance and leaves this one unchanged; an empty prefix returns this
			// same instance.
			if (!string.IsNullOrEmpty(s))
			{
				if (RtfPrepender != null)
				{
					return new FString(s + _sAscii, RtfPrepender.Prepend(_sFormatted, s));
				}
				else
				{
					return new FString(s + _sAscii);
				}
			}

			return this;
		}

		public override string ToString()
		{
			// Only the plain text is returned, so string conversions lose the formatted part.
			return _sAscii;
		}


		///////////////////////////////////////////////
		// Operators...
		//
		public static implicit operator string (FString fs)
		{
			// A null FString converts to a null string instead of throwing.
			if (fs == null)
			{
				return null;
			}
			return fs.ToString();
		}

		public static implicit operator FString (string s)
		{
			// The object initializer can set the protected field because it runs inside FString;
			// the result has no formatted twin.
			return new FString{ _sAscii = s };
		}

		///////////////////////////////////////////////
		// Static...
		//
		public static bool IsNullOrEmpty(FString fs)
		{
			bool bReturn = false;
			// Checks the plain text only; a formatted twin is ignored.
			if (fs == null || string.IsNullOrEmpty(fs._sAscii))
				bReturn = true;

			return bReturn;
		}

		///////////////////////////////////////////////
		// Properties...
		//
		public static FString Empty
		{
			get
			{
				// A fresh instance on each call, so changes to one result never reach another.
				return new FString();
			}
		}
	}

	///////////////////////////////////////////////
	public class FStringCollection : List<FString>
	{
		/// <summary>
		/// List of FString whose indexer is forgiving about range; DH reads and writes it as entry
		/// and entry-fmt pairs.
		/// </summary>
		public FStringCollection()
		{
		}


		///////////////////////////////////////////////
		// Indexer...
		//
		new public FString this [int iIdx]
		{
			get
			{
				FString fsReturn = null;

				// An index out of range returns null instead of throwing. This indexer hides the
				// List one, so it applies only when the variable is typed as FStringCollection.
				if (iIdx >= 0 && iIdx < this.Count)
				{
					fsReturn = base[iIdx];
				}
				
				return fsReturn;
			}
			set
			{
				// Negative indexes are ignored. Indexes past the end pad the list with nulls: with
				// 2 items, setting [4] adds 3 nulls and then stores the value at 4.
				if (iIdx >= 0)
				{
					if (iIdx >= this.Count)
					{
						int iCount = iIdx - this.Count + 1;
						for (int i = 0; i < iCount; i++)
						{
							this.Add(null);
						}
					}
					base[iIdx] = value;
				}
			}
		}
	}

	/// <summary>
	/// A sort comparer that reverses the sort order for IComparable elements
	/// </summary>
	/// 
	public class ReverseComparer<T>: Comparer<T>
	{
		public ReverseComparer(Comparer<T> oAscComparer)
		{
			// The supplied comparer does the real comparison, so it must not be null when Compare
			// runs.
			m_oAscComparer = oAscComparer;
		}

		private Comparer<T> m_oAscComparer;

		/// <summary>
		/// Negates the inner result, so if the inner comparer puts 1 before 2, this one puts 2
		/// before 1.
		/// </summary>
		public override int Compare(T o1, T o2)
		{
			//-------------------------------------
			// Just invert the sign of the ascending comparer
			// Compare(x,y) == -Compare(y,x) for all sane comparers
			//
			return -m_oAscComparer.Compare(o1, o2);
		}
	}
}

/*
 * Wraps WordML style elements and style-reference elements so their identifying strings can be
 * read and rewritten, and keeps them in two lists. StyleElement caches the w:styleId attribute and
 * the w:val of its w:name child. StyleRefElement caches the w:val attribute of the element itself.
 * A setter changes the XML and the cache only when the target attribute already exists. The
 * implicit conversion exposes the live element, while Clone returns a deep copy.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Xml.Schema;
using System.Collections.Generic;

namespace CYNOVIO.IMEX.Word
{
	/////////////////////////////////////////////////////////////////////////////
	//
	// Class StyleDefinitionsContainer
	//
	/////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// A class that offers map style elements..
	/// </summary>
	public class StyleDefinitionsContainer
	{

		public List<StyleElement> StyleElements = new List<StyleElement>();
		public List<StyleRefElement> StyleRefElements = new List<StyleRefElement>();



	} // class StyleDefinitionsContainer

	public class StyleElement
	{
		protected XmlElement _oElem = null;
		protected string _sStyleId;
		protected string _sName;


		public StyleElement( XmlElement oElem )
		{
			if (oElem != null)
			{
				_oElem = oElem;
			}
			else
			{
				throw new ArgumentException("oElem must not be null");
			}

			// A missing w:styleId leaves _sStyleId null.
			XmlAttribute aAttr = _oElem.Attributes["w:styleId"];
			if (aAttr != null)
			{
				_sStyleId = aAttr.Value;
			}

			foreach(XmlNode oChild in _oElem.ChildNodes)
			{
				if(oChild is XmlElement
						&& ((XmlElement) oChild).Name == "w:name")
				{
					aAttr = (oChild as XmlElement).Attributes["w:val"];
					// Only the first w:name child is read. If that child has no w:val, the name is
					// null.
					_sName = aAttr != null ? aAttr.Value : null;
					break;
				}
			}
		}


		/// <summary>
		/// When the attribute exists the value must not be null, because ToString is called on it.
		/// When the attribute is absent, the cached id is left unchanged.
		/// </summary>
		public string styleIdAttribute
		{
			set
			{
				XmlAttribute aAttr = _oElem.Attributes["w:styleId"];
				if (aAttr != null)
				{
					aAttr.Value = value.ToString();
					_sStyleId = value;
				}
			}
			get
			{
				return _sStyleId;
			}
		}


		public string nameValue
		{
			set
			{
				// Nothing changes if there is no w:name child or its first occurrence lacks w:val.
				foreach (XmlNode oChild in _oElem.ChildNodes)
				{
					if (oChild is XmlElement
							&& (oChild as XmlElement).Name == "w:name")
					{
						XmlAttribute aAttr
								= (oChild as XmlElement).Attributes["w:val"];
						if (aAttr == null)
						{
							break;
						}
						aAttr.Value = value;
						_sName = value;
						return;
					}
				}
			}
			get
			{
				return _sName;
			}
		}


		public static implicit operator XmlElement( StyleElement le )
		{
			if(le == null) return null;


			return le._oElem;
		}


		public XmlElement Clone()
		{
			return _oElem.Clone() as XmlElement;
		}


	} // class StyleElement


	public class StyleRefElement
		{

		protected XmlElement _oElem = null;
		protected string _sVal;


		public StyleRefElement( XmlElement oElem )
		{
			if (oElem != null)
			{
				_oElem = oElem;
			}
			else
			{
				throw new ArgumentException("oElem must not be null");
			}

			// Unlike StyleElement, the value is read from the wrapped element's own attribute, not
			// from a child.
			XmlAttribute aAttr = _oElem.Attributes["w:val"];
			if (aAttr != null)
			{
				_sVal = aAttr.Value;
			}
		}


		public string valAttribute
		{
			set
			{
				XmlAttribute aAttr = _oElem.Attributes["w:val"];
				if (aAttr != null)
				{
					aAttr.Value = value.ToString();
					_sVal = value;
				}
			}
			get
			{
				return _sVal;
			}
		}


		public static implicit operator XmlElement( StyleRefElement le )
		{
			if(le == null) return null;


			return le._oElem;
		}


		public XmlElement Clone()
		{
			return _oElem.Clone() as XmlElement;
		}


	} // class StyleRefElement




} // namespace CYNOVIO.IMEX.Word

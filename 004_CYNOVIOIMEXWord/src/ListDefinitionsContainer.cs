/*
 * Wraps WordML list elements so their numeric ids can be read and rewritten, and collects them so
 * fresh ids can be issued. ListDefElement reads the w:listDefId attribute, ListElement reads the
 * w:ilfo attribute and the w:val of its w:ilst child, and ListPropertiesElement reads the w:val of
 * its w:ilfo child. Each wrapper parses its id once in the constructor and caches it. A setter
 * writes both the XML and the cache, but only when the target attribute already exists. The
 * container derives new ids as the cached maximum plus one.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Xml.Schema;
using System.Collections.Generic;


namespace CYNOVIO.IMEX.Word
{
	public class ListDefElement
	{

		protected XmlElement _oElem = null;
		protected long _listDefId = -1L;


		public ListDefElement( XmlElement oElem )
		{
			if (oElem != null)
			{
				_oElem = oElem;
			}
			else
			{
				throw new ArgumentException("oElem must not be null");
			}

			XmlAttribute aAttr = _oElem.Attributes["w:listDefId"];
			if (aAttr != null)
			{
				// If the value is not a number, TryParse stores 0, so an unparseable id reads as
				// 0. A missing attribute keeps the -1 default.
				long.TryParse(aAttr.Value, out _listDefId);
			}
		}


		public long listDefIdAttribute
		{
			set
			{
				// If the attribute is absent this does nothing, so the getter keeps returning the
				// old value.
				XmlAttribute aAttr = _oElem.Attributes["w:listDefId"];
				if (aAttr != null)
				{
					aAttr.Value = value.ToString();
					_listDefId = value;
				}
			}
			get
			{
				return _listDefId;
			}
		}


		/// <summary>
		/// Returns the wrapped element itself, so edits made through it change the document node.
		/// Clone below returns a deep copy instead, which the wrapper's cached id does not track.
		/// </summary>
		public static implicit operator XmlElement( ListDefElement lde )
		{
			if(lde == null) return null;


			return lde._oElem;
		}


		public XmlElement Clone()
		{
			return _oElem.Clone() as XmlElement;
		}


	} // class ListDefElement




	public class ListElement
	{

		protected XmlElement _oElem = null;
		protected long _ilfo = -1L;
		protected long _ilst = -1L;


		public ListElement(XmlElement oElem)
		{
			if (oElem != null)
			{
				_oElem = oElem;
			}
			else
			{
				throw new ArgumentException("oElem must not be null");
			}

			XmlAttribute aAttr = _oElem.Attributes["w:ilfo"];
			if (aAttr != null)
			{
				long.TryParse(aAttr.Value, out _ilfo);
			}

			// Only the first w:ilst child is read. If it has no w:val, TryParse(null) fails and
			// _ilst becomes 0.
			foreach (XmlNode oChild in _oElem.ChildNodes)
			{
				if (oChild is XmlElement
						&& (oChild as XmlElement).Name == "w:ilst")
				{
					aAttr = (oChild as XmlElement).Attributes["w:val"];
					long.TryParse(aAttr != null ? aAttr.Value : null, out _ilst);
					break;
				}
			}
		}


		public long ilfoAttribute
		{
			set
			{
				XmlAttribute aAttr = _oElem.Attributes["w:ilfo"];
				if (aAttr != null)
				{
					aAttr.Value = value.ToString();
					_ilfo = value;
				}
			}
			get
			{
				return _ilfo;
			}
		}


		public long ilstValue
		{
			set
			{
				// Updates only the first w:ilst child. If that child lacks w:val, the loop breaks
				// and neither the XML nor _ilst changes.
				foreach (XmlNode oChild in _oElem.ChildNodes)
				{
					if (oChild is XmlElement
							&& (oChild as XmlElement).Name == "w:ilst")
					{
						XmlAttribute aAttr
								= (oChild as XmlElement).Attributes["w:val"];
						if (aAttr == null)
						{
							break;
						}
						aAttr.Value = value.ToString();
						_ilst = value;
						return;
					}
				}
			}
			get
			{
				return _ilst;
			}
		}


		public static implicit operator XmlElement( ListElement le )
		{
			if(le == null) return null;


			return le._oElem;
		}


		public XmlElement Clone()
		{
			return _oElem.Clone() as XmlElement;
		}


	} // class ListElement




	public class ListPropertiesElement
	{

		protected XmlElement _oElem = null;
		protected long _ilfo = -1L;



		public ListPropertiesElement(XmlElement oElem)
		{
			if (oElem != null)
			{
				_oElem = oElem;
			}
			else
			{
				throw new ArgumentException("oElem must not be null");
			}

			// Only the first w:ilfo child is read. A missing w:val makes _ilfo 0, and a missing
			// child leaves it at -1.
			foreach (XmlNode oChild in _oElem.ChildNodes)
			{
				if (oChild is XmlElement
						&& (oChild as XmlElement).Name == "w:ilfo")
				{
					XmlAttribute aAttr = (oChild as XmlElement).Attributes["w:val"];
					long.TryParse(aAttr != null ? aAttr.Value : null, out _ilfo);
					break;
				}
			}
		}


		public long ilfoValue
		{
			set
			{
				foreach (XmlNode oChild in _oElem.ChildNodes)
				{
					if (oChild is XmlElement
							&& (oChild as XmlElement).Name == "w:ilfo")
					{
						XmlAttribute aAttr = (oChild as XmlElement).Attributes["w:val"];
						if (aAttr == null)
						{
							break;
						}
						aAttr.Value = value.ToString();
						_ilfo = value;
						return;
					}
				}
			}
			get
			{
				return _ilfo;
			}
		}




	} // class ListPropertiesElement



	

	public class ListDefinitionsContainer
	{

		public List<ListElement> ListElements
			= new List<ListElement>();
		public List<ListDefElement> ListDefElements
			= new List<ListDefElement>();
		public List<ListPropertiesElement> ListPropertiesElements
			= new List<ListPropertiesElement>();


		/// <summary>
		/// For example, ids 0, 3 and 7 give 8, and an empty list gives 0. Entries without the
		/// attribute count as -1 and never raise the maximum.
		/// </summary>
		public long NewListDefId()
		{
			long lMaxListDefId = -1L;
			foreach(ListDefElement oListDefElem in ListDefElements)
			{
				if(oListDefElem.listDefIdAttribute > lMaxListDefId) lMaxListDefId = oListDefElem.listDefIdAttribute;
			}
			lMaxListDefId = lMaxListDefId + 1L;
			return lMaxListDefId;
		}

		/// <summary>
		/// Only ListElements' w:ilfo attributes are scanned. ids in ListPropertiesElements do not
		/// affect the result.
		/// </summary>
		public long NewListId()
		{
			long lMaxListId = -1L;
			foreach (ListElement oListElem in ListElements)
			{
				if (oListElem.ilfoAttribute > lMaxListId)
					lMaxListId = oListElem.ilfoAttribute;
			}
			lMaxListId = lMaxListId + 1L;
			return lMaxListId;
		}

	}
} // namespace CYNOVIO.IMEX.Word

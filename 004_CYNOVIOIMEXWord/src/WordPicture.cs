using System;
using System.Linq;
using System.Xml;
using CYNOVIO.Data;

namespace CYNOVIO.IMEX.Word
{
    /// <summary>
    /// Class comprising a pictures within WordML.
    /// It supplies std paths into the xml to gain the picture element and the width and height parameters.
    /// </summary>
    public class WordPicture
    {
        /// <summary>
        /// Xml root element.
        /// </summary>
        protected XmlElement m_oPictureElement;

        /// <summary>
        /// Xml shapetype element.
        /// </summary>
        protected XmlElement m_oShapeTypeElement;

        /// <summary>
        /// Xml binData element.
        /// </summary>
        protected XmlElement m_oBinDataElement;

        /// <summary>
        /// Xml shape element.
        /// </summary>
        protected XmlElement m_oShapeElement;

        /// <summary>
        /// Width parameter as string.
        /// </summary>
        protected string m_sWidth;

        /// <summary>
        /// Height parameter as string.
        /// </summary>
        protected string m_sHeight;

        /// <summary>
        /// Gets the width parameter.
        /// </summary>
        public string Width
        {
            get
            {
                return m_sWidth;
            }
        }

        /// <summary>
        /// Gets the height parameter.
        /// </summary>
        public string Height
        {
            get
            {
                return m_sHeight;
            }
        }

        /// <summary>
        /// Inch to point conversion factor.
        /// </summary>
        private const double cdInchToPoint = 72;

        /// <summary>
        /// Constructor of the picture class.
        /// Parses the picture element.
        /// </summary>
        /// <param name="oPictureElement">Xml picture element root.</param>
        public WordPicture(XmlElement oPictureElement)
        {
            m_oPictureElement = oPictureElement;
            _ParsePictureElement();
        }

        /// <summary>
        /// Parses the picture element.
        /// </summary>
        private void _ParsePictureElement()
        {
            // Any of these elements may be missing; the fields then stay null, and SetPicture
            // creates binData when it is needed.
            m_oShapeTypeElement = m_oPictureElement.SelectSingleNode("v:shapetype", gb.NsMgr) as XmlElement;
            m_oBinDataElement = m_oPictureElement.SelectSingleNode("w:binData", gb.NsMgr) as XmlElement;
            m_oShapeElement = m_oPictureElement.SelectSingleNode("v:shape", gb.NsMgr) as XmlElement;
            if (m_oShapeElement != null)
            {
                XmlAttribute oStyleAttribute = m_oShapeElement.Attributes["style"];
                if (oStyleAttribute != null)
                {
                    ParamListString oStyleList = new ParamListString(oStyleAttribute.Value, ';', ':');
                    string sWidth = oStyleList.Params["width"];
                    string sHeight = oStyleList.Params["height"];

                    // The size is only taken when both width and height are present; otherwise
                    // both stay null.
                    if (!string.IsNullOrEmpty(sWidth) && !string.IsNullOrEmpty(sHeight))
                    {
                        m_sWidth = _ConvertUnits(sWidth);
                        m_sHeight = _ConvertUnits(sHeight);
                    }
                }
            }
        }

        /// <summary>
        /// Converts an formatted unit into a numerical pt size.
        /// </summary>
        /// <param name="sSize"></param>
        /// <returns></returns>
        private string _ConvertUnits(string sSize)
        {
            string sReturn = sSize;

            if (!string.IsNullOrEmpty(sSize))
            {
                int iSize = -1;
                // Only whole-number inch values are converted: "2in" gives "144", while "1.5in"
                // fails to parse and is returned as "1.5". Point values only lose their "pt"
                // suffix.
                if (sSize.Contains("in"))
                {
                    sReturn = sSize.Replace("in", "");
                    if (int.TryParse(sReturn, out iSize))
                    {
                        double dPointSize = cdInchToPoint * iSize;
                        dPointSize = System.Math.Round(dPointSize);
                        try
                        {
                            iSize = System.Convert.ToInt32(dPointSize);
                        }
                        catch
                        {
                        }
                        // When the conversion throws, iSize keeps the parsed inch value, so the
                        // result is that inch count without any scaling.
                        sReturn = iSize.ToString();
                    }
                }
                else if (sSize.Contains("pt"))
                {
                    sReturn = sSize.Replace("pt", "");
                }
            }
            return sReturn;
        }

        /// <summary>
        /// Sets a base64 encoded picture to the picture element.
        /// Existing data will be overwritten in a file name is set according to the encoded file name.
        /// </summary>
        /// <param name="sName">File name of the picture.</param>
        /// <param name="sBase64Data">Base64 encoded picture data.</param>
        public void SetPicture(string sName, string sBase64Data)
        {
            // When binData is already present, only its data is replaced and the image source and
            // title stay unchanged.
            if (m_oBinDataElement == null)
            {
                m_oBinDataElement = _CreateBinData(sName);
                if (m_oShapeElement != null)
                {
                    XmlElement oImageData = m_oShapeElement.SelectSingleNode("v:imagedata", gb.NsMgr) as XmlElement;
                    if (oImageData != null)
                    {
                        // A missing "src" attribute is created; "o:title" is only updated when present.
                        oImageData.SetAttribute("src", "wordml://" + sName);
                        XmlAttribute oTitle = oImageData.Attributes["o:title"];
                        if (oTitle != null)
                            oTitle.Value = sName;
                    }
                }
            }

            if (m_oBinDataElement != null)
            {
                // The binData content is replaced entirely by the base64 text.
                m_oBinDataElement.InnerText = sBase64Data;
            }
        }

        /// <summary>
        /// Creates a binData element if not existing.
        /// </summary>
        private XmlElement _CreateBinData(string sFileName)
        {
            XmlElement oBinData = gb.Doc.CreateElement("w:binData", gb.cs_ns_w);
            XmlAttribute oWName = gb.Doc.CreateAttribute("w:name", gb.cs_ns_w);
            oWName.Value = "wordml://" + sFileName;
            oBinData.Attributes.Append(oWName);
            m_oPictureElement.AppendChild(oBinData);
            return oBinData;
        }
    }
}

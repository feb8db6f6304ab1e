/*
 * Keeps the program's per-user settings in one in-memory XML document, loaded from config.xml in a
 * folder named after the application under the user's roaming application-data directory, and
 * exposes them as typed static properties grouped in nested structs. Initialise2 must run first:
 * it records the application type, which selects the folder name, stores the executable path,
 * loads the file, sets the thread's UI culture and then loads a language-specific questions file.
 * Getters read through GetValue and fall back to a default when the document or the item is
 * missing. Setters go through PutValue, which creates missing elements, and nothing reaches disk
 * until Save is called. Several directory getters check that their folder exists and, if it does
 * not, write a fallback back into the settings.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Text; // needed for encoding utf-8
using System.Diagnostics; // needed for process id
using System.IO; // needed for directory handling
using System.Xml; // needed for config file
using System.Collections;
using System.Collections.Specialized;
using System.Runtime.InteropServices;

namespace WELVAVEX.Configuration
{
	/// <summary>
	/// This is the only access class to the config file.
	/// </summary>
	[ComVisible(true)]
	public class Config
	{
		/// <summary>the settings file as an xml document</summary>
		private static XmlDocument		soXmlDoc = null;
		/// <summary>the file containing all questions</summary>
		private static XmlDocument		soQsnXmlDoc = null;
		/// <summary>has this class been initialised?</summary>
		private static bool				sbInitialised = false;
		/// <summary>path of the executable</summary>
		private static string			ssExePath = "";
		/// <summary>path of the configuration file</summary>
		private static string			ssCfgPath = "";
		/// <summary>configuration file name</summary>
		private static string			ssCfgFileName = "";
		/// <summary>mutex for serialised access to file and xml document</summary>
		private static ArrayList		soMutex = new ArrayList();
		/// <summary>name of top-level xml container</summary>
		private const string			csContainerName		= "config-container";
		/// <summary>path to top-level xml container</summary>
		private const string			csContainerPath		= "/" + csContainerName;

		/// <summary>
		/// Combines the folder and file name that Initialise2 splits out of the config path, so it
		/// names the same file Save writes; before initialisation both parts are empty and the
		/// result is an empty string.
		/// </summary>
		public static string PathAndFileName
		{
			get
			{
				return Path.Combine(ssCfgPath, ssCfgFileName);
			}
		}

		/// <summary>
		/// The application type
		/// </summary>
		private static ApplicationType seAppType;

		/// <summary>initialise this class</summary>
		/// <param name="sExePath">the application path of the executable</param>
		/// <param name="eAppType">Application type</param>
		public static bool Initialise2(string sExePath, ApplicationType eAppType)
		{
			// The result ends true only when both path checks pass and either config.xml loads or
			// a document from an earlier successful call is still held; a failed load returns
			// false, but an empty in-memory document is still left behind, so later gets return
			// defaults and puts still work.
			bool	bOk = false;
			// This is set before the path is built because Constants.ApplicationName reads
			// seAppType to pick the folder name; moving it later would build the path from
			// whatever type was set before.
			seAppType = eAppType;
			// The config file path has the shape <application data>\<ApplicationName>\config.xml.
			string cfgDir = GetApplicationDataDir();
			string appName = WELVAVEX.Configuration.Config.Constants.ApplicationName;
			string cfgPath = Path.Combine(cfgDir, appName);
			// The folder is created up front so that a later Save can write into it even on first
			// run; the status code returned here is not checked.
			_EnsureDirIsPresent(cfgPath);
			string cfgFile = Path.Combine(cfgPath, "config.xml");
			
			if (WELVAVEX.Strings.SH.NotEmpty(cfgFile) && WELVAVEX.Strings.SH.NotEmpty(sExePath))
			{
				ssExePath = sExePath;
				// The folder and file name are stored separately; PathAndFileName, Save and the
				// relative log-file path in Logging all rebuild their locations from these two
				// fields.
				ssCfgPath = Path.GetDirectoryName(cfgFile);
				ssCfgFileName = Path.GetFileName(cfgFile);
				
				bOk = true;
				
				// A second call after a successful load keeps the existing document and only
				// refreshes the paths. After Uninitialise (document null) or after a failed load
				// (flag reset below) the file is loaded again.
				if (!sbInitialised || soXmlDoc == null)
				{
					sbInitialised = true;
					
					soXmlDoc = new XmlDocument();

					try
					{
						// Load throws when the file does not exist yet, as on first run, or when
						// it is not well-formed XML; both cases go to the handler below.
						soXmlDoc.Load(cfgFile);
					}
					catch (Exception e)
					{
                        System.Diagnostics.Debug.WriteLine(e.Message);
						bOk = false;
						sbInitialised = false;

						// The fallback document holds only the XML declaration and no container
						// element. The three-argument PutValue creates "config-container" on the
						// first write, so a later Save produces a usable file, while GetValue
						// returns defaults until then.
						XmlProcessingInstruction xmlHeader = soXmlDoc.CreateProcessingInstruction("xml", "version='1.0' encoding='UTF-8'");
						soXmlDoc.AppendChild( xmlHeader );
					}

					string sForceUILanguage = null;

					// Every application type except ICTB gets the German UI culture regardless of
					// the stored ui-language value; only ICTB goes on to honour the setting.
					if (eAppType != ApplicationType.ICTB)
					{
						sForceUILanguage = "de";
					}

					if (!string.IsNullOrEmpty(sForceUILanguage))
					{
						// Only the thread running Initialise2 gets this culture; UILanguage and
						// every help, dictionary and tour path read it from the current thread.
						System.Globalization.CultureInfo UICulture = new System.Globalization.CultureInfo(sForceUILanguage);
						System.Threading.Thread.CurrentThread.CurrentUICulture = UICulture;
					}
					else
					{
						// set the UI language to either a specific language or retreieve the system UI for the "auto" settings
						string sLang = Config.Applic.UILanguageSetting;
						// A stored value of "auto", in any letter case, leaves the culture the
						// thread already has. Any other code is applied only if a matching
						// two-letter folder exists beside the executable, as reported by
						// LanguageAvailable.
						if (sLang.ToLower() != "auto")
						{
							if (Config.Applic.LanguageAvailable(sLang))
							{
								System.Globalization.CultureInfo UICulture = new System.Globalization.CultureInfo(sLang);
								System.Threading.Thread.CurrentThread.CurrentUICulture = UICulture;
							}
							else
							{
								// An unavailable language is replaced by "auto" in the in-memory
								// settings only; it reaches the file only if Save is called later.
								Config.Applic.UILanguageSetting = "auto";
							}
						}
					}
					// load questions
					string sQuestionsFile = Path.Combine(Config.Applic.OnlineHelpDir, csQsnFile);
					// The questions path depends on OnlineHelpDir, which uses UILanguage from the
					// thread culture, so this step must follow the culture setup above. For
					// example, culture "de-DE" gives <exe>\OnlineHelp\de\questions.xml.
					if (WELVAVEX.Strings.SH.NotEmpty(sQuestionsFile))
					{
						// The new document is assigned before Load, so after a failed load
						// soQsnXmlDoc is an empty document rather than null; Questions then
						// matches no nodes and returns a count of 0 and placeholder texts.
						soQsnXmlDoc = new XmlDocument();
						try
						{
							soQsnXmlDoc.Load(sQuestionsFile);
						}
						catch( Exception e )
						{
							Log.LogException( e, "Exception while loading Questions File" );
						}
					}
				}
			}
			
			return bOk;
		}

		/// <summary>save the current state of the configuration to file</summary>
		public static int Save()
		{
			// Return codes: 0 when written, -1 when there is no document (before Initialise2 or
			// after Uninitialise), and -2 when creating the writer or writing throws.
			int iRetVal = 0;

			// The lock is held for the whole write, so a PutValue on another thread cannot change
			// the document halfway through serialisation.
			lock (soMutex)
			{
				if (soXmlDoc != null)
				{
					try
					{
						// XmlTextWriter replaces any existing file at the config path and writes
						// UTF-8; WriteTo writes every node of the document, including the
						// declaration node if present.
						XmlWriter xml = new XmlTextWriter( Path.Combine(ssCfgPath, ssCfgFileName), Encoding.UTF8);
						soXmlDoc.WriteTo(xml);
						xml.Flush();
						xml.Close();
					}
					catch
					{
						iRetVal = -2; // could not save to file
					}
				}
				else
					iRetVal = -1; // xml document is empty
			}
			
			return iRetVal;
		}

		/// <summary>
		/// flush the configuration xml doc
		/// </summary>
		public static void Uninitialise()
		{
			// Drops the document without saving, so unsaved changes are lost unless Save ran
			// first. Afterwards GetValue returns defaults, PutValue returns -1 and Save returns -1
			// until Initialise2 loads again; the questions document is left in place.
			soXmlDoc = null;
			sbInitialised = false;
		}

		/// <summary>get the uninterpreted value of an item in the configuration</summary>
		/// <param name="sPath">path to the configuration item</param>
		/// <param name="sDefault">value to return if there is no value at the specified path</param>
		/// <returns>the value of the item at the specified path or the given default</returns>
		public static string GetValue(string sPath, string sDefault)
		{
			// sPath is relative to the container, e.g. "applic/ui-language" becomes
			// "/config-container/applic/ui-language". It is evaluated as XPath, so characters that
			// are not valid XPath make SelectSingleNode throw.
			string sXPath = csContainerPath + "/" + sPath;
			XmlElement	node = null;
		
			lock (soMutex)
			{
				try
				{
					// With no document loaded, the NullReferenceException is caught here. A match
					// that is not an element, such as a path ending in an attribute, fails the
					// cast and is caught as well. Both cases end in the default value.
					node = (XmlElement) soXmlDoc.SelectSingleNode(sXPath);
				}
				catch (Exception)
				{
					node = null;
				}
			}
			
			// InnerText joins all text beneath the node, so pointing at a whole category returns
			// the texts of its items run together without separators.
			if (node != null)
				return node.InnerText;

			return sDefault;
		}

		/// <summary>get the uninterpreted value of an item in the configuration</summary>
		/// <param name="sCategory">type name of the configuration item</param>
		/// <param name="sItem">instance name of the configuration item</param>
		/// <param name="sDefault">value to return if there is no value at the specified path</param>
		/// <returns>the value of the item at the specified path or the given default</returns>
		public static string GetValue(string sCategory, string sItem, string sDefault)
		{
			// The category and item are joined with a slash, so a slash inside sItem reaches
			// deeper levels, e.g. ("a", "b/c") reads /config-container/a/b/c.
			return GetValue(sCategory + "/" + sItem, sDefault);
		}
		
		/// <summary>get the value of an item in the configuration as an integer</summary>
		/// <param name="sCategory">type name of the configuration item</param>
		/// <param name="sItem">instance name of the configuration item</param>
		/// <param name="sDefault">value to return if there is no value at the specified path</param>
		/// <returns>the value of the item at the specified path or the given default</returns>
		public static int GetValueI(string sCategory, string sItem, string sDefault)
		{
			// The default is given as text and passes through the same SH.ToInt call as a stored
			// value, which is why every integer property supplies its default as a string such as
			// "15".
			string sValue = GetValue(sCategory, sItem, sDefault);
			return WELVAVEX.Strings.SH.ToInt(sValue);
		}
		
		/// <summary>get the value of an item in the configuration as a boolean</summary>
		/// <param name="sCategory">type name of the configuration item</param>
		/// <param name="sItem">instance name of the configuration item</param>
		/// <param name="sDefault">value to return if there is no value at the specified path</param>
		/// <returns>the value of the item at the specified path or the given default</returns>
		public static bool GetValueB(string sCategory, string sItem, string sDefault)
		{
			string sValue = GetValue(sCategory, sItem, sDefault);
			// As with GetValueI, the textual default and the stored text take the same SH.ToBool
			// path.
			return WELVAVEX.Strings.SH.ToBool(sValue);
		}

		public static NameValueCollection GetValues(string sCategory)
		{
			// The result is null, not an empty collection, when the category fails the check, does
			// not exist, has no child nodes, or no document is loaded (the exception is caught
			// below); callers must test for null.
			NameValueCollection oRetVal = null;

			if (WELVAVEX.Strings.SH.NotEmpty(sCategory))
			{
				lock (soMutex)
				{
					try
					{
						string sPath = csContainerPath + "/" + sCategory;
						XmlNode oCategoryNode = soXmlDoc.SelectSingleNode(sPath);
						if (oCategoryNode != null)
						{
							// gets all immediate child nodes
							XmlNodeList oChildren = oCategoryNode.ChildNodes;
						
							if (oChildren != null && oChildren.Count > 0)
							{
								oRetVal = new NameValueCollection();
								XmlElement oItem = null;
								
								// Child nodes that are not elements, such as comments or stray
								// text, fail the cast and are skipped silently. Repeated element
								// names are added under one key, and NameValueCollection then
								// returns their values joined with commas.
								foreach (XmlNode aChild in oChildren)
								{
									try
									{
										oItem = (XmlElement) aChild;
										oRetVal.Add(oItem.Name, oItem.InnerText);
									}
									catch (Exception)
									{
									}
								}
							}
						}
					}
					catch (Exception e0)
                    {
                        System.Diagnostics.Debug.WriteLine(e0.Message);
                    }
				}
            }
			
			return oRetVal; // value could not be found
		}



		/// <summary>
		/// Retreive a value list with integer type items
		/// </summary>
		/// <param name="sCategory"></param>
		/// <param name="sItem"></param>
		/// <returns></returns>
		public static int[] GetValueListI(string sCategory, string sItem)
		{
			// The result is null when either name fails the check or no value, or an empty one, is
			// stored; a stored value always yields an array with one entry per comma-separated
			// part.
			int[] aRetVal = null;
			if (WELVAVEX.Strings.SH.NotEmpty(sCategory) && WELVAVEX.Strings.SH.NotEmpty(sItem))
			{
				string sValue = GetValue(sCategory, sItem, null);
				if (WELVAVEX.Strings.SH.NotEmpty(sValue))
				{
					// Example: "5,10,15" gives {5,10,15}; "5,,x" gives {5,0,0}, because parts that
					// Convert.ToInt32 rejects leave the array's default 0 in place. Surrounding
					// spaces such as " 10" are accepted.
					string[] aStrings = sValue.Split( new Char[] {','} );
					if ( aStrings != null && aStrings.Length > 0)
					{
						aRetVal = new int[ aStrings.Length ];
						int iIdx = 0;
						for (iIdx = 0; iIdx < aStrings.Length; ++iIdx)
						{
							try
							{
								aRetVal[iIdx] = Convert.ToInt32( aStrings[iIdx] );
							}
							catch
							{
							}
						}
					}
				}
			}
			
			return aRetVal;
		}
		
		/// <summary>store the value of an item in the uninterpreted form in the configuration</summary>
		/// <param name="sPath">path to the configuration item</param>
		/// <param name="sValue">value to store at the specified path</param>
		/// <returns>>=0 for na error or a value lower zero if an error has occurred</returns>
		public static int PutValue(string sPath, string sValue)
		{
			// -1 is returned only when an exception is thrown inside the lock; with no document
			// loaded, that is the NullReferenceException from the first lookup.
			int iRetVal = 0; // default: ok
		
			lock (soMutex)
			{
				try
				{
					// try to store the value in the configuration doc
					string sXPath = csContainerPath + "/" + sPath;
                    // An existing element at the path is reused as-is, so repeated puts overwrite
                    // the same node rather than adding siblings.
                    XmlElement node = (XmlElement)soXmlDoc.SelectSingleNode(sXPath);
					if (node == null)
					{
						// if we haven't found the node, we try to create it
						// on a per step basis
						_CreatePath(sPath);
						// Once _CreatePath has appended each missing step under the container, the
						// same XPath is run again to fetch the new leaf. _CreatePath takes no lock
						// of its own and relies on the one held here.
						node = (XmlElement) soXmlDoc.SelectSingleNode(sXPath);
					}
						
					if (node != null)
					{
						// Setting InnerText replaces everything beneath the element with this
						// text, so child elements under the node would be removed.
						node.InnerText = sValue;
					}
				}
				catch (Exception)
				{
					iRetVal = -1; // could not store
				}
			}
			return iRetVal;
		}


		/// <summary>store the value of an item in the uninterpreted form in the configuration</summary>
		/// <param name="sCategory">name of the configuration category</param>
		/// <param name="sItem">name of the configuration item</param>
		/// <param name="sValue">value to store</param>
		/// <returns>>=0 for na error or a value lower zero if an error has occurred</returns>
		public static int PutValue(string sCategory, string sItem, string sValue)
		{
			// Unlike the path overload, this one builds the missing category and item itself and
			// can also create the container root, so it works on the near-empty document left by a
			// failed load.
			int iRetVal = 0; // default: ok
		
			lock (soMutex)
			{
				try
				{
					// prepare xpath of item we want to modify
					string sXPath = csContainerPath + "/" + sCategory + "/" + sItem;

					// Example: ("applic", "auto-save", "True") targets
					// "/config-container/applic/auto-save".
					XmlElement node = (XmlElement) soXmlDoc.SelectSingleNode(sXPath);
					if (node != null)
					{
						// use existing node
						node.InnerText = sValue;
					}
					else
					{
						// create new node
						node = soXmlDoc.CreateElement(sItem);
						// The element is filled before it is attached. sItem and sCategory must be
						// valid XML names, otherwise CreateElement throws and the method returns
						// -1.
						node.InnerText = sValue;
												
						// check if parent element exists
						sXPath = csContainerPath + "/" + sCategory;
						XmlNode pNode = soXmlDoc.SelectSingleNode(sXPath);
						if (pNode == null)
						{
							// parent node doesnt exist either, so create it
							pNode = soXmlDoc.CreateElement(sCategory);
							
							// append to root node
							XmlNode rootNode = soXmlDoc.SelectSingleNode(csContainerPath);
							// The root is missing only in a document without the container
							// element, such as the fallback from a failed load. If the document
							// already has a different root element, AppendChild throws because a
							// document allows only one, and -1 is returned.
							if (rootNode == null)
							{
								rootNode = soXmlDoc.CreateElement(csContainerName);
								soXmlDoc.AppendChild(rootNode);
							}

							rootNode.AppendChild(pNode);
						}

						// append to parent element
						pNode.AppendChild(node);
					}
				}
				catch
				{
					// Any failure, including no loaded document or an invalid name, gives -1; no
					// partial element is attached in that case, because the item is appended last.
					iRetVal = -1; // could not store
				}
			}
		
			return iRetVal;
		}
		/// <summary>store the value of a list of items in a category, in the uninterpreted form in the configuration</summary>
		/// <param name="sCategory">name of the configuration category</param>
		/// <param name="oItems">NameValueCollection containing items to store</param>
		/// <returns>>=0 for na error or a value lower zero if an error has occurred</returns>
		public static int PutValues(string sCategory, NameValueCollection oItems)
		{
			// The result counts failures downwards: three items with one failing gives -1. It is 0
			// both on full success and when the category or collection is empty, in which case
			// nothing is written.
			int iRetVal = 0;
			if (WELVAVEX.Strings.SH.NotEmpty(sCategory) && oItems != null && oItems.Count > 0)
			{
				foreach ( string key in oItems.AllKeys )
				{
					// The indexer returns all values stored under a key joined with commas, so a
					// key added twice is written as one comma-joined text.
					if ( PutValue( sCategory, key, oItems[ key ] ) < 0 )
						--iRetVal;
				}
			}
			return iRetVal;
		}
		
		/// <summary>
		/// Store a value list with integer type items
		/// </summary>
		/// <param name="sCategory"></param>
		/// <param name="sItem"></param>
		/// <param name="aValues"></param>
		/// <returns></returns>
		public static int PutValueListI(string sCategory, string sItem, int[] aValues)
		{
			// The result is -1 when the names or the array are rejected, including an empty array;
			// otherwise it is the result of PutValue. Example: {5,10,15} is stored as "5,10,15",
			// which GetValueListI reads back to the same array.
			int iRetVal = 0;
			if (WELVAVEX.Strings.SH.NotEmpty(sCategory) &&
				WELVAVEX.Strings.SH.NotEmpty(sItem) &&
				aValues != null &&
				aValues.Length > 0)
			{
				string sValue = "";
				
				for (int iIdx = 0; iIdx < aValues.Length; ++iIdx)
				{
					if (iIdx > 0)
						sValue += ",";
					sValue += aValues[ iIdx ].ToString();
				}
				
				iRetVal = PutValue(sCategory, sItem, sValue);
			}
			else
			{
				iRetVal = -1;
			}
			return iRetVal;
		}

		/// <summary>creates an element if one does not exist</summary>
		/// <param name="sPath">path to the element we need to create</param>
		private static int _CreatePath(string sPath)
		{
			// Return codes: 0 on success, -1 for an empty path, -2 when SH.NotEmpty rejects the
			// split array, and -3 when the walk throws. PutValue ignores the code and simply
			// selects the node again.
			int iRetVal = 0;
			
			if (WELVAVEX.Strings.SH.NotEmpty(sPath))
			{
				// split name into its nodes ('cause we need to check every node)
				string[] nodes = sPath.Split( new Char[] {'/'} );
				// Example: "applic/last-project" splits into ["applic", "last-project"]; every
				// segment is checked and created in turn from the container downwards.
				if (WELVAVEX.Strings.SH.NotEmpty(nodes))
				{
					try
					{
						// The walk starts at the container element and does not create it; only
						// the three-argument PutValue creates the root.
						XmlElement 	node = (XmlElement) soXmlDoc.SelectSingleNode(csContainerPath);
						XmlElement	sub  = null;
						int	i;
						
						// walk through all nodes excluding the root and create the
						// nodes not found 
						for (i=0;i<nodes.Length;i++)
						{
							try
							{
								// Each segment is evaluated as XPath relative to the current node;
								// a selection that throws is treated the same as "not found".
								sub = (XmlElement) node.SelectSingleNode(nodes[i]);
							}
							catch (Exception)
							{
								sub = null; // not found
							}

							// create node
							if (sub == null)
							{
								// A missing segment is created and appended, then becomes the
								// current node. For example, with "applic" present and
								// "last-project" missing, only the leaf is created.
								sub = soXmlDoc.CreateElement(nodes[i]);
								node.AppendChild(sub);
							}
					
							// continue with descendant
							node = sub;
							sub = null;
						}
					}
					catch (Exception)
					{
						iRetVal = -3;
					}
				}
				else
				{
					iRetVal = -2;
				}
			}
			else
			{
				iRetVal = -1;
			}
			
			return iRetVal; // ok
		}

		/// <summary>delete an element that is not a leaf</summary>
		/// <param name="sCategory">path to the element we need to delete</param>
		private static int _DeleteCategory(string sCategory)
		{
			// Removes the whole element and its subtree from the container; a category that does
			// not exist is a no-op returning 0. The parent is always the container, so a nested
			// path such as "a/b" makes RemoveChild throw and returns -1.
			int iRetVal = 0;

			lock (soMutex)
			{
				try
				{
					string sXPath = csContainerPath + "/" + sCategory;
				
					XmlNode node = soXmlDoc.SelectSingleNode(sXPath);
					if (node != null)
					{
						XmlNode parent = soXmlDoc.SelectSingleNode(csContainerPath);
						parent.RemoveChild(node);
					}
				}
				catch
				{
					iRetVal = -1;
				}
			}

			return iRetVal;
		}
	
		/// <summary>extract the application path from the process information</summary>
		public static string GetClientPath()
		{
			// Returns the folder of the running Windows Forms executable.
			return System.Windows.Forms.Application.StartupPath;
		}

		/// <summary>get the client name of this station</summary>
		public static string GetClientName()
		{
			return Environment.MachineName;	
		}
		
		/// <summary>get the client process id of this station</summary>
		public static string GetClientProcessID()
		{
			// The process id is returned as a decimal string.
			return (Process.GetCurrentProcess().Id).ToString();
		}
		
		/// <summary>get the tempory directory on this system</summary>
		public static string GetTempDir()
		{
			return Path.GetTempPath();
		}

		/// <summary>get the personal directory on this system</summary>
		public static string GetPersonalDir()
		{
			string sRetVal = null;
			try
			{
				// Resolves the user's Documents folder; on an exception the error is logged and
				// null is returned, and the directory defaults below are built only when this is
				// non-null.
				sRetVal = Environment.GetFolderPath( Environment.SpecialFolder.Personal );
			}
			catch( Exception e)
			{
				sRetVal = null;
				WELVAVEX.Configuration.Log.LogException(e);
			}
			return sRetVal;
		}

		/// <summary>
		/// get the application data directory on this system
		/// </summary>
		/// <returns></returns>
		public static string GetApplicationDataDir()
		{
			string sRetVal = null;
			try
			{
				// The user's roaming application-data folder; Initialise2 places the config folder
				// under it, and Logging uses it for the default log file.
				sRetVal = Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData );
			}
			catch( Exception e)
			{
				sRetVal = null;
				WELVAVEX.Configuration.Log.LogException(e);
			}
			return sRetVal;
		}
		/// <summary>
		/// is the path relative to the app directory or absoulte?
		/// </summary>
		/// <param name="sPath"></param>
		/// <returns></returns>
		private static bool _IsRelative(string sPath)
		{
			// True only when the path passes SH.NotEmpty and contains neither ":\" nor two
			// consecutive backslashes. "Projects" gives true, "C:\Data" gives false, and
			// "\\server\share" gives false. Relative results are later combined with the
			// executable or config folder.
			bool bRetVal = false;
			if (WELVAVEX.Strings.SH.NotEmpty(sPath) && sPath.LastIndexOf(":\\") == -1 && sPath.LastIndexOf("\\\\") == -1)
			{
				bRetVal = true;
			}
			return bRetVal;
		}
		/// <summary>
		/// configuration is stored per user, but directory might not yet exist
		/// </summary>
		/// <param name="sDir"></param>
		/// <returns>1 == created, 0 == exists, else error</returns>
		private static int _EnsureDirIsPresent(string sDir)
		{
			// Returns 1 when the folder was created, 0 when it already existed, and -1 when
			// creation threw.
			int iRetVal = 0;
			if (!Directory.Exists(sDir))
			{
				// directory not yet exists; create it
				iRetVal = 1;
				try
				{
					Directory.CreateDirectory(sDir);
				}
				catch
				{
					iRetVal = -1;
				}
			}
			return iRetVal;
		}

		/// <summary>
		/// remove all stored colors so that the defaults apply again
		/// </summary>
		public static void ResetColors()
		{
			// Removing the whole "colors" element makes every Colors getter return its built-in
			// default again; the file keeps the old colors until Save runs.
			_DeleteCategory("colors");
		}

		#region structures to store config parameters
	
			/// <summary>
			/// structure for the configuration of general application settings
			/// </summary>
		public struct Applic
		{
			public static bool OpenLastProject
			{
				get
				{
					// The bool setters in Applic store bool.ToString(), i.e. "True" or "False",
					// while Logging and WndLayout store lowercase text; both forms are read back
					// through GetValueB.
					return Config.GetValueB("applic", "open-last-project", "true");
				}
				set
				{
					Config.PutValue("applic", "open-last-project", value.ToString());
				}
			}

			public static bool RestoreLastView
			{
				get
				{
					return Config.GetValueB("applic", "restore-last-view", "true");
				}
				set
				{
					Config.PutValue("applic", "restore-last-view", value.ToString());
				}
			}

			public static bool AutoSave
			{
				get
				{
					return Config.GetValueB("applic", "auto-save", "true");
				}
				set
				{
					Config.PutValue("applic", "auto-save", value.ToString());
				}
			}

			public static int AutoSaveInterval
			{
			
				get
				{
					return Config.GetValueI("applic", "auto-save-interval", "15");
				}
				set
				{
					Config.PutValue("applic", "auto-save-interval", value.ToString());
				}
			}

			public static bool AutoSaveOnExit
			{
				get
				{
					return Config.GetValueB("applic", "auto-save-on-exit", "false");
				}
				set
				{
					Config.PutValue("applic", "auto-save-on-exit", value.ToString());
				}
			}

			public static bool AutoChangeHelp
			{
				get
				{
					return Config.GetValueB("applic", "auto-change-help", "true");
				}
				set
				{
					Config.PutValue("applic", "auto-change-help", value.ToString());
				}
			}

			public static int GCInterval
			{
				get
				{
					return Config.GetValueI("applic", "gc-interval", "9");
				}
				set
				{
					Config.PutValue("applic", "gc-interval", value.ToString());
				}
			}

			public static int ExternalEditorMaxReuseCount
			{
				get
				{
					return Config.GetValueI("applic", "editor-reuse-count", "30");
				}
				set
				{
					Config.PutValue("applic", "editor-reuse-count", value.ToString());
				}
			}

			/// <returns>Path and file name of last project, otherwise, empty</returns>
			public static string LastProject
			{
				get
				{
					// With no default, this returns null when no project has been stored.
					return Config.GetValue("applic", "last-project", null);
				}
				set
				{
					Config.PutValue("applic", "last-project", value);
				}
			}

			public static string AppDirComplete
			{
				get
				{
					// The executable path passed to Initialise2; it is empty before
					// initialisation, and the relative directory settings below are resolved
					// against it.
					return ssExePath;
				}
			}

			public static string ProjectDirSetting
			{
				get
				{
				// The default is <Documents>\<ApplicationName>\Projects, or null when the
				// Documents folder cannot be resolved.
				string sDefault = null;
                string sPersonalDir = Config.GetPersonalDir();
                if (!string.IsNullOrEmpty(sPersonalDir))
                {
                    string sApplicationName = Constants.ApplicationName;
                    sDefault = Path.Combine(sPersonalDir, sApplicationName, "Projects");
                }
                string sRetVal = Config.GetValue("applic", "project-dir-setting", sDefault);
                // A stored but empty element also yields the default rather than an empty string.
                if (WELVAVEX.Strings.SH.IsEmpty(sRetVal))
                {
                    sRetVal = sDefault;
                }
                return sRetVal;
				}
				set
				{
                    Config.PutValue("applic", "project-dir-setting", value);
				}
			}

			public static string ProjectDirComplete
			{
				get
				{
					string sProjectDir = ProjectDirSetting;
					// A relative setting is resolved against the executable folder, e.g.
					// "MyProjects" becomes <exe>\MyProjects; an absolute setting is used as
					// stored.
					if (Config._IsRelative(sProjectDir))
					{
						sProjectDir = Path.Combine(Config.ssExePath, sProjectDir);
					}
					// When the resolved folder does not exist, the getter writes the Documents
					// default back into the settings (in memory) and creates that folder, so
					// reading this property can change the configuration; a creation failure is
					// logged and the path is still returned.
					if (!Directory.Exists(sProjectDir))
                    {
                        string sDefault = null;
                        string sPersonalDir = Config.GetPersonalDir();
                        if (!string.IsNullOrEmpty(sPersonalDir))
                        {
                            string sApplicationName = Constants.ApplicationName;
                            sDefault = Path.Combine(sPersonalDir, sApplicationName, "Projects");
                        }
                        sProjectDir = sDefault;
						ProjectDirSetting = sProjectDir;
						try
						{
							Directory.CreateDirectory(sProjectDir);
						}
                        catch (Exception e0)
                        {
                            Log.LogException(e0);
                        }
					}
					return sProjectDir;
				}
			}

			public static string TemplateDirSetting
			{
				get
				{
                    string sDefault = null;
                    string sPersonalDir = Config.GetPersonalDir();
                    if (!string.IsNullOrEmpty(sPersonalDir))
                    {
                        string sApplicationName = Constants.ApplicationName;
                        sDefault = Path.Combine(sPersonalDir, sApplicationName, "Templates");
                    }
                    string sRetVal = Config.GetValue("applic", "template-dir-setting", sDefault);
                    if (WELVAVEX.Strings.SH.IsEmpty(sRetVal))
                    {
                        // A stored empty value falls back to the relative "Templates", not to the
                        // Documents default. TemplateDirComplete then resolves it to
                        // <exe>\Templates and, if that folder is missing, switches to the
                        // Documents default.
                        sRetVal = csDefaultTemplateDir;
                    }
                    return sRetVal;
				}
				set
				{
					Config.PutValue("applic", "template-dir-setting", value);
				}
			}

			public static string TemplateDirComplete
			{
				get
				{
					// This follows the same scheme as ProjectDirComplete: resolve a relative
					// setting against the exe folder, and on a missing folder store and create
					// <Documents>\<ApplicationName>\Templates.
					string sTemplateDir = TemplateDirSetting;
					if (Config._IsRelative(sTemplateDir))
					{
						sTemplateDir = Path.Combine(Config.ssExePath, sTemplateDir);
					}
					if (!Directory.Exists(sTemplateDir))
                    {
                        string sDefault = null;
                        string sPersonalDir = Config.GetPersonalDir();
                        if (!string.IsNullOrEmpty(sPersonalDir))
                        {
                            string sApplicationName = Constants.ApplicationName;
                            sDefault = Path.Combine(sPersonalDir, sApplicationName, "Templates");
                        }
                        sTemplateDir = sDefault;
						TemplateDirSetting = sTemplateDir;
						try
						{
							Directory.CreateDirectory(sTemplateDir);
						}
                        catch (Exception e0)
                        {
                            Log.LogException(e0);
                        }
					}
					return sTemplateDir;
				}
			}

			public static string PluginDirSetting
			{
				get
				{
					// This setting has no per-user default; a missing or empty value becomes the
					// relative "Plugins".
					string sRetVal = Config.GetValue("applic", "plugin-dir-setting", null);
					if (WELVAVEX.Strings.SH.IsEmpty(sRetVal))
					{
						sRetVal = csDefaultPluginDir;
					}
					return sRetVal;
				}
				set
				{
					Config.PutValue("applic", "plugin-dir-setting", value);
				}
			}

			public static string PluginDirComplete
			{
				get
				{
					string sPluginDir = PluginDirSetting;
					if (Config._IsRelative(sPluginDir))
					{
						sPluginDir = Path.Combine(Config.ssExePath, sPluginDir);
					}
					// On a missing folder the setting is reset to "Plugins", and <exe>\Plugins is
					// returned without checking or creating it.
					if (!Directory.Exists(sPluginDir))
					{
						PluginDirSetting = csDefaultPluginDir;
						sPluginDir = Path.Combine(Config.ssExePath, csDefaultPluginDir);
					}
					return sPluginDir;
				}
			}

			public static string ExportDirSetting
			{
				get
				{
					string sDefault = null;
                string sPersonalDir = Config.GetPersonalDir();
                if (!string.IsNullOrEmpty(sPersonalDir))
                {
                    string sApplicationName = Constants.ApplicationName;
                    sDefault = Path.Combine(sPersonalDir, sApplicationName, "Export");
                }
                string sRetVal = Config.GetValue("applic", "export-dir-setting", sDefault);
                if (WELVAVEX.Strings.SH.IsEmpty(sRetVal))
                {
                    sRetVal = sDefault;
                }
                return sRetVal;
				}
				set
				{
                    Config.PutValue("applic", "export-dir-setting", value);
				}
			}

			public static string ExportDirComplete
			{
				get
				{
					// This is resolved like the project and template folders, with
					// <Documents>\<ApplicationName>\Export as the fallback that is stored and
					// created.
					string sExportDir = ExportDirSetting;
					if (Config._IsRelative(sExportDir))
					{
						sExportDir = Path.Combine(Config.ssExePath, sExportDir);
					}
					if (!Directory.Exists(sExportDir))
                    {
                        string sDefault = null;
                        string sPersonalDir = Config.GetPersonalDir();
                        if (!string.IsNullOrEmpty(sPersonalDir))
                        {
                            string sApplicationName = Constants.ApplicationName;
                            sDefault = Path.Combine(sPersonalDir, sApplicationName, "Export");
                        }
                        sExportDir = sDefault;
						ExportDirSetting = sExportDir;
						try
						{
							Directory.CreateDirectory(sExportDir);
						}
                        catch (Exception e0)
                        {
                            Log.LogException(e0);
                        }
					}
					return sExportDir;
				}
			}

			/// <summary>
			/// The current export folder lives only for this process and is never written to the
			/// config document.
			/// </summary>
			private static string s_sExportDirCurrent = null;

			public static string ExportDirCurrent
			{
				get
				{
					// Falls back to the configured export folder when nothing has been set this
					// session or when the chosen folder no longer exists; setting null restores
					// the fallback.
					if (string.IsNullOrEmpty(s_sExportDirCurrent) || !Directory.Exists(s_sExportDirCurrent))
					{
						return ExportDirComplete;
					}
					return s_sExportDirCurrent;
				}
				set
				{
					s_sExportDirCurrent = value;
				}
			}

			public static string OnlineHelpDir
			{
				get
				{
					// Example: with UI culture "de-AT", UILanguage is "de" and the result is
					// <exe>\OnlineHelp\de.
					return Path.Combine(ssExePath, csOnlineHelpDirBase, UILanguage);
				}
			}

			public static string OnlineHelpFile
			{
				get
				{
					return Path.Combine(OnlineHelpDir, csOnlineHelpFile);
				}
			}

			public static string DictionaryDir
			{
				get
				{
					// The literal backslash produces the same shape as the other language folders,
					// e.g. <exe>\Dictionaries\de.
					return Path.Combine(ssExePath, csDictionaryDirBase + @"\" + UILanguage);
				}
			}

			public static string GuidedTourDir
			{
				get
				{
					return Path.Combine(ssExePath, csGuidedTourDirBase, UILanguage);
				}
			}

			public static string GuidedTourExe
			{
				get
				{
                   
 	                 // The guided tour and glossary executables are fixed file names inside the
 	                 // language-specific GuidedTour folder, so switching UI language switches
 	                 // which copies are used.
 	                 return Path.Combine(GuidedTourDir, "gt_wissensbilanz_01.exe");
                    
				}
			}

			public static string GlossaryExe
			{
				get
				{
					return Path.Combine(GuidedTourDir, "gt_glossar.exe");
				}
			}

			public static bool ShowShouldWarnings
			{
				get
				{
					return Config.GetValueB("applic", "show-should-warnings", "true");
				}
				set
				{
					Config.PutValue("applic", "show-should-warnings", value.ToString());
				}
			}

			public static bool ShowMustWarnings
			{
				get
				{
					return Config.GetValueB("applic", "show-must-warnings", "true");
				}
				set
				{
					Config.PutValue("applic", "show-must-warnings", value.ToString());
				}
			}

			public static bool ShowSplashScreenOnStartup
			{
				get
				{
					return Config.GetValueB("applic", "show-splash", "true");
				}
				set
				{
					Config.PutValue("applic", "show-splash", value.ToString());
				}
			}
			public static int SplashScreenInterval
			{
				get
				{
					return Config.GetValueI("applic", "splash-screen-interval", "6");
				}
				set
				{
					Config.PutValue("applic", "splash-screen-interval", value.ToString());
				}
			}

			public static string UILanguageSetting
			{
				get
				{
					// Read by Initialise2 to choose the UI culture; "auto" means keep the system
					// culture.
					return Config.GetValue("applic", "ui-language", "auto");
				}
				set
				{
					Config.PutValue("applic", "ui-language", value);
				}
			}

			public static string UILanguage
			{
				get
				{
					// The first two letters of the current UI culture name are used, so "de-AT"
					// and "de-DE" both map to "de". The invariant culture (no name, as under a C
					// locale) maps to "de", the language that is always available.
					string sName = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
					return sName.Length >= 2 ? sName.Substring(0,2) : "de";
				}
			}

			public static StringCollection AvailableLanguageCodes
			{
				get
				{
					// "de" is always added first, whether or not a folder for it exists, so it is
					// always reported as available.
					StringCollection oRetVal = new StringCollection();
					oRetVal.Add("de");
					// Only direct subfolders of the executable folder that match the two-character
					// pattern are scanned; this runs again on every read.
					string[] aDirs = Directory.GetDirectories(ssExePath, "??", SearchOption.TopDirectoryOnly);
					// after the last directory seperator we have the language code
					int iCutPos = -1;
					string sLanguageCode = null;
					foreach (string sDir in aDirs)
					{
						iCutPos = sDir.LastIndexOf( Path.DirectorySeparatorChar );
						// For "C:\App\en" the last separator sits at length-3, the test passes and
						// "en" is taken. A name with fewer than two characters after the separator
						// fails the test and is skipped, and the Contains check keeps "de" from
						// appearing twice.
						if (iCutPos < (sDir.Length - 2))
						{
							sLanguageCode = sDir.Substring( iCutPos + 1);
							if (!oRetVal.Contains(sLanguageCode))
							{
								oRetVal.Add(sLanguageCode);
							}
						}
					}
					return oRetVal;
				}
			}

			public static bool OnlineHelpAvailable
			{
				get
				{
					// Help counts as available only if the language folder exists and contains
					// onlinehelp.xml, questions.xml and hlp_index.html; each check runs only after
					// the previous one passed.
					bool bRetVal = Directory.Exists(OnlineHelpDir);
					if (bRetVal)
					{
						bRetVal = File.Exists(Path.Combine(OnlineHelpDir, csOnlineHelpFile));
					}
					if (bRetVal)
					{
						bRetVal = File.Exists(Path.Combine(OnlineHelpDir, csQsnFile));
					}
					if (bRetVal)
					{
						bRetVal = File.Exists(Path.Combine(OnlineHelpDir, "hlp_index.html"));
					}
					return bRetVal;
				}
			}

			public static bool GuidedTourAvailable
			{
				get
				{
					// Both the guided tour and the glossary are reported from the same
					// language-specific GuidedTour folder, each requiring its own executable
					// inside it.
					bool bRetVal = Directory.Exists(GuidedTourDir);
					if (bRetVal)
					{
						bRetVal = File.Exists(GuidedTourExe);
					}
					return bRetVal;
				}
			}

			public static bool GlossaryAvailable
			{
				get
				{
					bool bRetVal = Directory.Exists(GuidedTourDir);
					if (bRetVal)
					{
						bRetVal = File.Exists(GlossaryExe);
					}
					return bRetVal;
				}
			}

			/*
			 * checks whether a language is installed in this environment
			 */
			public static bool LanguageAvailable(string sLanguageCode)
			{
				bool bRetVal = false;
				StringCollection oLangs = Applic.AvailableLanguageCodes;
				// The code is lowercased before the lookup, and the language folders are rescanned
				// on each call; a null argument throws at ToLower.
				string sLanguage = sLanguageCode.ToLower();
				if (oLangs != null && oLangs.Contains(sLanguage))
				{
					bRetVal = true;
				}
				return bRetVal;
			}

			public static bool LoadTabsOnDemand
			{
				get
				{
					return Config.GetValueB("applic", "load-tabs-on-demand", "true");
				}
				set
				{
					Config.PutValue("applic", "load-tabs-on-demand", value.ToString());
				}
			}

			public static int QQSAssessmentDefaultValuesInterval
			{
				get
				{
					return Config.GetValueI("applic", "qqs-ass-default-interval", "30");
				}
				set
				{
					Config.PutValue("applic", "qqs-ass-default-interval", value.ToString());
				}
			}

			public static bool ShowArchivedActions
			{
				get
				{
					return Config.GetValueB("applic", "show-archived-actions", "true");
				}
				set
				{
					Config.PutValue("applic", "show-archived-actions", value.ToString());
				}
			}

			public static bool PeriodCopyMarker
			{
				get
				{
					return Config.GetValueB("applic", "period-copy-marker", "true");
				}
				set
				{
					Config.PutValue("applic", "period-copy-marker", value.ToString());
				}
			}

			public static bool UseSpellChecking
			{
				get
				{
					return Config.GetValueB("applic", "use-spellchecking", "false");
				}
				set
				{
					Config.PutValue("applic", "use-spellchecking", value.ToString());
				}
			}
			public static bool AcceptTabsInMemo
			{
				get
				{
					return Config.GetValueB("applic", "accept-tabs-in-memos", "false");
				}
				set
				{
					Config.PutValue("applic", "accept-tabs-in-memos", value.ToString());
				}
			}
			public static int ZoomInMemoEditor
			{
				get
				{
					return Config.GetValueI("applic", "zoom-in-memoeditor", "100");
				}
				set
				{
					Config.PutValue("applic", "zoom-in-memoeditor", value.ToString());
				}
			}
			public static bool StripFormattingsOnSave
			{
				get
				{
					return Config.GetValueB("applic", "strip-formattings-on-save", "false");
				}
				set
				{
					Config.PutValue("applic", "strip-formattings-on-save", value.ToString());
				}
			}

			
			public static int SelectedStatementVersion
			{
				get
				{
					return Config.GetValueI("applic", "selected-statement-version", "0");
				}
				set
				{
					Config.PutValue("applic", "selected-statement-version", value.ToString());
				}
			}

			public static int SelectedTemplateVersion
			{
				get
				{
					return Config.GetValueI("applic", "selected-template-version", "0");
				}
				set
				{
					Config.PutValue("applic", "selected-template-version", value.ToString());
				}
			}

			public static Font DefaultFontMemos
			{
				get
				{
					// The font is rebuilt from a stored name and an integer point size, Arial 8
					// when nothing is stored; the setter stores the font's Name and SizeInPoints.
					string sType = Config.GetValue("applic", "memo-default-fonttype", "Arial");
					int i = Config.GetValueI("applic", "memo-default-fontsize", "8");
					float siz = (float) i;
					return new Font( sType, siz );
				}
				set
				{
					Config.PutValue("applic", "memo-default-fonttype", value.Name);
					Config.PutValue("applic", "memo-default-fontsize", value.SizeInPoints.ToString());
				}
			}

		} // Config::Applic

		#region config-files-related constants
		/// <summary>the name of the file containing online help as a xml file</summary>
		private const string csOnlineHelpFile	= "onlinehelp.xml";

		/// <summary>the name of the file containing all questions</summary>
		private const string csQsnFile			= "questions.xml";

		/// <summary>name of top-level container for questions</summary>
		private const string csQsnContainerName	= "qsn-container";
		
		/// <summary>path to the top level container for questions</summary>
		private const string csQsnContainerPath	= "/" + csQsnContainerName;
		#endregion config-files-related-constants

		#region log-file-related constants
		/// <summary>the name of the file we log errors</summary>
		private const string csDefaultLogfileName	= "toolbox.log";
		#endregion log-file-related-constants

		/// <summary>default project file directory, relative to the executable</summary>
		private const string csDefaultProjectDir = "Projects";

		/// <summary>default template file directory, relative to the executable</summary>
		private const string csDefaultTemplateDir = "Templates";

		/// <summary>default export file directory, relative to the executable</summary>
		private const string csDefaultExportDir = "Export";

		/// <summary>default plugin sub directory, relative to ExePath</summary>
		private const string csDefaultPluginDir = "Plugins";

		/// <summary>
		/// directory of online help, based on ExePath
		/// </summary>
		private const string csOnlineHelpDirBase = "OnlineHelp";
		/// <summary>
		/// directory of international dictionaries, based on ExePath
		/// </summary>
		private const string csDictionaryDirBase = "Dictionaries";
		/// <summary>
		/// directory of guided tour, based on ExePath
		/// </summary>
		private const string csGuidedTourDirBase = "GuidedTour";
		
		/// <summary>
		/// questions for help
		/// </summary>
		public struct Questions
		{
			public static int QuestionCount( int iStep, int iPart )
			{
				int iRetVal = 0;
				if (Config.soQsnXmlDoc != null)
				{
					try
					{
						// Example: step 2, part 1 gives "/qsn-container/step-2/part-1/qsn" and the
						// count of matching qsn elements. The result is 0 when no questions
						// document is loaded, nothing matches, or the query throws.
						string sPath = csQsnContainerPath + "/step-" + iStep.ToString() + "/part-" + iPart.ToString() + "/qsn";
						XmlNodeList oQuestionCandidates = Config.soQsnXmlDoc.SelectNodes(sPath);
						if (oQuestionCandidates != null)
						{
							iRetVal = oQuestionCandidates.Count;
						}
					}
					catch
					{
					}
				}
				return iRetVal;
			}

			public static string Question( int iStep, int iPart, int iNumber )
			{
				// The placeholder "Frage n" is returned when the document, the step, the part or
				// the question is missing.
				string sRetVal = "Frage " + iNumber.ToString();
				if (Config.soQsnXmlDoc != null)
				{
					try
					{
                        // XPath positions start at 1, so number 1 is the first question and valid
                        // numbers run from 1 to QuestionCount; number 0 matches nothing and yields
                        // "Frage 0".
                        string sPath = csQsnContainerPath + "/step-" + iStep.ToString() + "/part-" + iPart.ToString() + "/qsn[" + iNumber.ToString() + "]";
						XmlElement eQuestion = Config.soQsnXmlDoc.SelectSingleNode(sPath) as XmlElement;
						if (eQuestion != null)
						{
							sRetVal = eQuestion.InnerText;
						}
					}
					catch
					{
					}
				}
				return sRetVal;
			}
		}

		public struct ExpertMode
		{
			public static bool ShowColorConfig
			{
				get
				{
					// Each ExpertMode switch returns a fixed value compiled into this struct; none
					// reads the config document, so editing config.xml does not change them.
					return false;
				}
			}

			public static bool EditableLists
			{
				get
				{
					return false;
				}
			}

			public static bool EditableNet
			{
				get
				{
					return false;
				}
			}
			public static bool ShowPotentialChart
			{
				get
				{
					return false;
				}
			}
			public static bool ShowActionAssignmentTab
			{
				get
				{
					return false;
				}
			}

			public static bool ShowRtfExportOption
			{
				get
				{
					return true;
				}
			}

			public static bool ShowHtmlExportOption
			{
				get
				{
					return true;
				}
			}

			public static bool ShowSendAsMailExportOption
			{
				get
				{
					return false;
				}
			}

			public static bool EnableGraphicsExport
			{
				get
				{
					return true;
				}
			}

			public static bool EnableGraphicsExportInFullScreen
			{
				get
				{
					return false;
				}
			}

			public static bool ShowExtentedQQSVotesDlg
			{
				get
				{
					return false;
				}
			}

			public static bool ShowRemoveFormattingOption
			{
				get
				{
					return false;
				}
			}

		}
		/// <summary>
		/// config section for charts
		/// </summary>
		public struct Charts
		{
			#region parameters of managerial report

			public static bool LimitLegendTextLength
			{
				get
				{
					// All Charts values are stored under the "charts" category and use the same
					// get-with-default and PutValue scheme as Applic.
					return Config.GetValueB("charts", "limit-legend-textlength", "true");
				}
				set
				{
					Config.PutValue( "charts", "limit-legend-textlength", value.ToString() );
				}
			}

			public static int MaxLegendTextLength
			{
				get
				{
					return Config.GetValueI("charts", "max-legend-text-length", "50");
				}
				set
				{
					Config.PutValue( "charts", "max-legend-text-length", value.ToString() );
				}
			}

			public static bool PortfolioCorrectMissingDimensions
			{
				get
				{
					return Config.GetValueB("charts", "correct-missing-dimensions", "true");
				}
				set
				{
					Config.PutValue( "charts", "correct-missing-dimensions", value.ToString() );
				}
			}

			public static int MissingDimensionsValue
			{
				get
				{
					return Config.GetValueI("charts", "missing-dimensions-value", "0");
				}
				set
				{
					Config.PutValue( "charts", "missing-dimensions-value", value.ToString() );
				}
			}
 
			public static int BubbleChartTransparency
			{
				get
				{
					return Config.GetValueI("charts", "bubblechart-transparency", "70");
				}
				set
				{
					Config.PutValue( "charts", "bubblechart-transparency", value.ToString() );
				}
			}

			public static bool BubbleChartLabelDynamicDisplay
			{
				get
				{
					return Config.GetValueB("charts", "bubblechart-label-dynamicdisplay", "false");
				}
				set
				{
					Config.PutValue( "charts", "bubblechart-label-dynamicdisplay", value.ToString() );
				}
			}

			public static bool BubbleChartLabelPreventOverlap
			{
				get
				{
					return Config.GetValueB("charts", "bubblechart-label-overlap", "true");
				}
				set
				{
					Config.PutValue( "charts", "bubblechart-label-overlap", value.ToString() );
				}
			}

			public static int BubbleChartBubbleNormalSize
			{
				get
				{
					return Config.GetValueI("charts", "bubblechart-bubble-normal-size", "35");
				}
				set
				{
					Config.PutValue( "charts", "bubblechart-bubble-normal-size", value.ToString() );
				}
			}

			public static int BubbleChartBubbleMinimumSize
			{
				get
				{
					return Config.GetValueI("charts", "bubblechart-bubble-minimum-size", "20");
				}
				set
				{
					Config.PutValue( "charts", "bubblechart-bubble-minimum-size", value.ToString() );
				}
			}

			public static int BubbleChartBubbleMaximumSize
			{
				get
				{
					return Config.GetValueI("charts", "bubblechart-bubble-maximum-size", "120");
				}
				set
				{
					Config.PutValue( "charts", "bubblechart-bubble-maximum-size", value.ToString() );
				}
			}

			public static int BubbleChartEmptyBubbleSize
			{
				get
				{
					// This value has no setter and can only be changed by editing the config file;
					// it is read with its default of 200.
					return Config.GetValueI("charts", "bubblechart-empty-bubble-size", "200");
				}
			}

			public static int BarChartTransparency
			{
				get
				{
					return Config.GetValueI("charts", "barchart-transparency", "40");
				}
				set
				{
					Config.PutValue( "charts", "barchart-transparency", value.ToString() );
				}
			}

			public static bool BarChartHatching
			{
				get
				{
					return Config.GetValueB("charts", "barchart-hatching", "true");
				}
				set
				{
					Config.PutValue( "charts", "barchart-hatching", value.ToString() );
				}
			}

			public static int MaxProfileChartBarWidth
			{
				get
				{
					return Config.GetValueI("charts", "max-profilechart-barwidth", "30");
				}
				set
				{
					Config.PutValue( "charts", "max-profilechart-barwidth", value.ToString() );
				}
			}

			public static int MaxBarChartBarWidth
			{
				get
				{
					return Config.GetValueI("charts", "max-barchart-barwidth", "30");
				}
				set
				{
					Config.PutValue( "charts", "max-barchart-barwidth", value.ToString() );
				}
			}

			public static bool LimitProfileChartBarWidth
			{
				get
				{
					return Config.GetValueB("charts", "limit-profilechart-barwidth", "true");
				}
				set
				{
					Config.PutValue( "charts", "limit-profilechart-barwidth", value.ToString() );
				}
			}

			public static bool LimitBarChartBarWidth
			{
				get
				{
					return Config.GetValueB("charts", "limit-barchart-barwidth", "true");
				}
				set
				{
					Config.PutValue( "charts", "limit-barchart-barwidth", value.ToString() );
				}
			}

			public static int LineChartTransparency
			{
				get
				{
					return Config.GetValueI("charts", "linechart-transparency", "40");
				}
				set
				{
					Config.PutValue( "charts", "linechart-transparency", value.ToString() );
				}
			}

			public static int LineChartLineWidth
			{
				get
				{
					return Config.GetValueI("charts", "linechart-linewidth", "5");
				}
				set
				{
					Config.PutValue( "charts", "linechart-linewidth", value.ToString() );
				}
			}

			public static string LineChartLineStyle
			{
				get
				{
					return Config.GetValue("charts", "linechart-linestyle", "Solid");
				}
				set
				{
					Config.PutValue( "charts", "linechart-linestyle", value );
				}
			}

			public static int LineChartMarkerSize
			{
				get
				{
					return Config.GetValueI("charts", "linechart-markersize", "8");
				}
				set
				{
					Config.PutValue( "charts", "linechart-markersize", value.ToString() );
				}
			}

			public static bool MaximiseReports
			{
				get
				{
					return Config.GetValueB("charts", "maximise-reports", "true");
				}
				set
				{
					Config.PutValue( "charts", "maximise-reports", value.ToString() );
				}
			}

			public static bool AllowMultiplePreviews
			{
				get
				{
					return Config.GetValueB("charts", "allow-multiple-previews", "false");
				}
				set
				{
					Config.PutValue( "charts", "allow-multiple-previews", value.ToString() );
				}
			}

			public static bool ShowFormattedReports
			{
				get
				{
					return Config.GetValueB("charts", "show-formatted-reports", "true");
				}
				set
				{
					Config.PutValue( "charts", "show-formatted-reports", value.ToString() );
				}
			}

			public static int ShowEmptyCharts
			{
				get
				{
					// ShowEmptyCharts and ShowMissingChartsWarning are fixed values and are not
					// read from the config document.
					return 1;
				}
			}

			public static bool ShowMissingChartsWarning
			{
				get
				{
					return true;
				}
			}

			public static int ReportResolution
			{
				get
				{
					return Config.GetValueI("charts", "report-resolution", "150");
				}
				set
				{
					Config.PutValue( "charts", "report-resolution", value.ToString() );
				}
			}

			public static int ExportResolution
			{
				get
				{
					return Config.GetValueI("charts", "export-resolution", "300");
				}
				set
				{
					Config.PutValue( "charts", "export-resolution", value.ToString() );
				}
			}

			public static int ExportWidth
			{
				get
				{
					return Config.GetValueI("charts", "export-width", "24");
				}
				set
				{
					Config.PutValue( "charts", "export-width", value.ToString() );
				}
			}

			public static int ExportHeight
			{
				get
				{
					return Config.GetValueI("charts", "export-height", "16");
				}
				set
				{
					Config.PutValue( "charts", "export-height", value.ToString() );
				}
			}

			public static int LastExportFileType
			{
				get
				{
					return Config.GetValueI("charts", "export-filetype", "0");
				}
				set
				{
					Config.PutValue( "charts", "export-filetype", value.ToString() );
				}
			}

			public static int AutoRangeAddPercent
			{
				get
				{
					return Config.GetValueI("charts", "auto-range-add-percent", "10");
				}
				set
				{
					Config.PutValue( "charts", "auto-range-add-percent", value.ToString() );
				}
			}

			public static int FullScreenZoomPercent
			{
				get
				{
					// min 50%, max 500%
					int iRetVal = Config.GetValueI("charts", "fullscreen-zoom-percent", "150");
					// The stored value is clamped on read only: 30 gives 50, 800 gives 500, and
					// 150 stays 150. The setter stores whatever it is given.
					if (iRetVal < 50)
						iRetVal = 50;
					if (iRetVal > 500)
						iRetVal = 500;
					return iRetVal;
				}
				set
				{
					Config.PutValue( "charts", "fullscreen-zoom-percent", value.ToString() );
				}
			}
			#endregion Charts managerial report
		}

		/// <summary>
		/// configuration data of colors
		/// </summary>
		public struct Colors
		{
			public static System.Drawing.Color HK
			{
				get
				{
					// Colors are stored as the signed decimal of the 32-bit ARGB value. The
					// default is built from RGB with alpha 255, e.g. (255, 192, 255) gives
					// 0xFFFFC0FF, stored as "-16129", and FromArgb(int) restores it including
					// alpha.
					return System.Drawing.Color.FromArgb( Config.GetValueI("colors", "hk", System.Drawing.Color.FromArgb(255, 192, 255).ToArgb().ToString()) );
				}
				set
				{
					Config.PutValue( "colors", "hk", value.ToArgb().ToString() );
				}
			}
			
			public static System.Drawing.Color SK
			{
				get
				{
					return System.Drawing.Color.FromArgb( Config.GetValueI("colors", "sk", System.Drawing.Color.FromArgb(255, 224, 192).ToArgb().ToString()) ); 
				}
				set
				{
					Config.PutValue( "colors", "sk", value.ToArgb().ToString() );
				}
			}
			
			public static System.Drawing.Color BK
			{
				get
				{
					return System.Drawing.Color.FromArgb( Config.GetValueI("colors", "bk", System.Drawing.Color.FromArgb(255, 255, 192).ToArgb().ToString()) ); 
				}
				set
				{
					Config.PutValue( "colors", "bk", value.ToArgb().ToString() );
				}
			}
			
			public static System.Drawing.Color GP
			{
				get
				{
					return System.Drawing.Color.FromArgb( Config.GetValueI("colors", "gp", System.Drawing.Color.FromArgb(192, 255, 255).ToArgb().ToString()) );
				}
				set
				{
					Config.PutValue( "colors", "gp", value.ToArgb().ToString() );
				}
			}
			
			public static System.Drawing.Color GE
			{
				get
				{
					return System.Drawing.Color.FromArgb( Config.GetValueI("colors", "ge", System.Drawing.Color.FromArgb(30, 144, 255).ToArgb().ToString()) );
				}
				set
				{
					Config.PutValue( "colors", "ge", value.ToArgb().ToString() );
				}
			}
			
			public static System.Drawing.Color QN
			{
				get
				{
					// Here the default is given directly as ARGB integer text rather than built
					// from RGB components; the stored form is the same.
					return System.Drawing.Color.FromArgb( Config.GetValueI("colors", "qn", "-4144897") );
				}
				set
				{
					Config.PutValue( "colors", "qn", value.ToArgb().ToString() );
				}
			}

			public static System.Drawing.Color QL
			{
				get
				{
					return System.Drawing.Color.FromArgb( Config.GetValueI("colors", "ql", "-2180985") );
				}
				set
				{
					Config.PutValue( "colors", "ql", value.ToArgb().ToString() );
				}
			}

			public static System.Drawing.Color SY
			{
				get
				{
					return System.Drawing.Color.FromArgb( Config.GetValueI("colors", "sy", "-7357301") );
				}
				set
				{
					Config.PutValue( "colors", "sy", value.ToArgb().ToString() );
				}
			}

			public static System.Drawing.Color EditBgNormal
			{
				get
				{
					return System.Drawing.Color.FromArgb( Config.GetValueI("colors", "edit-bg-normal", "-1") );
				}
				set
				{
					Config.PutValue( "colors", "edit-bg-normal", value.ToArgb().ToString() );
				}
			}

			public static System.Drawing.Color EditBgShould
			{
				get
				{
					return System.Drawing.Color.FromArgb( Config.GetValueI("colors", "edit-bg-should", "-1838") );
				}
				set
				{
					Config.PutValue( "colors", "edit-bg-should", value.ToArgb().ToString() );
				}
			}

			public static System.Drawing.Color EditBgMust
			{
				get
				{
					return System.Drawing.Color.FromArgb( Config.GetValueI("colors", "edit-bg-must", "-278629") );
				}
				set
				{
					Config.PutValue( "colors", "edit-bg-must", value.ToArgb().ToString() );
				}
			}

			public static System.Drawing.Color ChartBad
			{
				get
				{
					return System.Drawing.Color.FromArgb( Config.GetValueI("colors", "chart-bad", "-16192") );
				}
				set
				{
					Config.PutValue( "colors", "chart-bad", value.ToArgb().ToString() );
				}
			}

			public static System.Drawing.Color ChartMedium
			{
				get
				{
					return System.Drawing.Color.FromArgb( Config.GetValueI("colors", "chart-medium", "-64") );
				}
				set
				{
					Config.PutValue( "colors", "chart-medium", value.ToArgb().ToString() );
				}
			}

			public static System.Drawing.Color ChartGood
			{
				get
				{
					return System.Drawing.Color.FromArgb( Config.GetValueI("colors", "chart-good", "-4128832") );
				}
				set
				{
					Config.PutValue( "colors", "chart-good", value.ToArgb().ToString() );
				}
			}

			public static System.Drawing.Color PositiveImpact
			{
				get
				{
					return System.Drawing.Color.FromArgb( Config.GetValueI("colors", "positive-impact", "-16711936") );
				}
				set
				{
					Config.PutValue( "colors", "positive-impact", value.ToArgb().ToString() );
				}
			}

			public static System.Drawing.Color NegativeImpact
			{
				get
				{
					return System.Drawing.Color.FromArgb( Config.GetValueI("colors", "negative-impact", "-65536") );
				}
				set
				{
					Config.PutValue( "colors", "negative-impact", value.ToArgb().ToString() );
				}
			}

			public static System.Drawing.Color Delay
			{
				get
				{
					return System.Drawing.Color.FromArgb( Config.GetValueI("colors", "delay", "-256") );
				}
				set
				{
					Config.PutValue( "colors", "delay", value.ToArgb().ToString() );
				}
			}

			public static System.Drawing.Color Loop
			{
				get
				{
					return System.Drawing.Color.FromArgb( Config.GetValueI("colors", "loop", "-16744448") );
				}
				set
				{
					Config.PutValue( "colors", "loop", value.ToArgb().ToString() );
				}
			}

			public static System.Drawing.Color FactorList
			{
				get
				{
					return System.Drawing.Color.FromArgb( Config.GetValueI("colors", "factor-list", "-5658199") );
				}
				set
				{
					Config.PutValue( "colors", "factor-list", value.ToArgb().ToString() );
				}
			}

			public static System.Drawing.Color IndicatorList
			{
				get
				{
					return System.Drawing.Color.FromArgb( Config.GetValueI("colors", "indicator-list", "-5658199") );
				}
				set
				{
					Config.PutValue( "colors", "indicator-list", value.ToArgb().ToString() );
				}
			}

			public static System.Drawing.Color ActionList
			{
				get
				{
					return System.Drawing.Color.FromArgb( Config.GetValueI("colors", "action-list", "-5658199") );
				}
				set
				{
					Config.PutValue( "colors", "action-list", value.ToArgb().ToString() );
				}
			}

			public static System.Drawing.Color ImpactMatrix
			{
				get
				{
					return System.Drawing.Color.FromArgb( Config.GetValueI("colors", "impact-matrix", "-5658199") );
				}
				set
				{
					Config.PutValue( "colors", "impact-matrix", value.ToArgb().ToString() );
				}
			}

			public static System.Drawing.Color DelayMatrix
			{
				get
				{
					return System.Drawing.Color.FromArgb( Config.GetValueI("colors", "delay-matrix", "-5658199") );
				}
				set
				{
					Config.PutValue( "colors", "delay-matrix", value.ToArgb().ToString() );
				}
			}

			public static System.Drawing.Color SessionList
			{
				get
				{
					return System.Drawing.Color.FromArgb( Config.GetValueI("colors", "session-list", "-5658199") );
				}
				set
				{
					Config.PutValue( "colors", "session-list", value.ToArgb().ToString() );
				}
			}

			public static System.Drawing.Color PersonList
			{
				get
				{
					return System.Drawing.Color.FromArgb( Config.GetValueI("colors", "person-list", "-5658199") );
				}
				set
				{
					Config.PutValue( "colors", "person-list", value.ToArgb().ToString() );
				}
			}

			public static System.Drawing.Color ChartsHeaderForeColor
			{
				get
				{
					return System.Drawing.Color.FromArgb( Config.GetValueI("colors", "charts-header-forecolor", System.Drawing.Color.FromArgb(97, 45, 38).ToArgb().ToString()) );
				}
				set
				{
					Config.PutValue( "colors", "charts-header-forecolor", value.ToArgb().ToString() );
				}
			}

			public static System.Drawing.Color ChartsHeaderBackColor
			{
				get
				{
					return System.Drawing.Color.FromArgb( Config.GetValueI("colors", "charts-header-backcolor", System.Drawing.Color.FromArgb(169, 169, 169).ToArgb().ToString()) );
				}
				set
				{
					Config.PutValue( "colors", "charts-header-backcolor", value.ToArgb().ToString() );
				}
			}

			public static System.Drawing.Color ChartsLegendBackColor
			{
				get
				{
					return System.Drawing.Color.FromArgb( Config.GetValueI("colors", "charts-legend-backcolor", System.Drawing.Color.FromArgb(224, 224, 224).ToArgb().ToString()) );
				}
				set
				{
					Config.PutValue( "colors", "charts-legend-backcolor", value.ToArgb().ToString() );
				}
			}

			public static System.Drawing.Color TableHeaderForeColor
			{
				get
				{
					return System.Drawing.Color.FromArgb( Config.GetValueI("colors", "table-header-forecolor", System.Drawing.Color.FromArgb(97, 45, 38).ToArgb().ToString()) );
				}
				set
				{
					Config.PutValue( "colors", "table-header-forecolor", value.ToArgb().ToString() );
				}
			}

			public static System.Drawing.Color TableHeaderBackColor
			{
				get
				{
					return System.Drawing.Color.FromArgb( Config.GetValueI("colors", "table-header-backcolor", System.Drawing.Color.FromArgb(169, 169, 169).ToArgb().ToString()) );
				}
				set
				{
					Config.PutValue( "colors", "table-header-backcolor", value.ToArgb().ToString() );
				}
			}

			public static System.Drawing.Color ColorOfFactorType( string sFactorType )
			{
				System.Drawing.Color oRetVal = System.Drawing.Color.White;
				// The match ignores case via ToLower, so "HK" returns Colors.HK; any other type
				// returns White, and a null argument throws at ToLower.
				switch ( sFactorType.ToLower() )
				{
					case "hk" : oRetVal = Config.Colors.HK; break;
					case "sk" : oRetVal = Config.Colors.SK; break;
					case "bk" : oRetVal = Config.Colors.BK; break;
					case "gp" : oRetVal = Config.Colors.GP; break;
					case "ge" : oRetVal = Config.Colors.GE; break;
					default : break;
				}
				return oRetVal;
			}
		}
		
		
		/// <summary>
		/// where to keep log files
		/// </summary>
		public struct Logging
		{
			public static string LogFileSetting
			{
				get
				{
					// The default is <application data>\<ApplicationName>\toolbox.log, next to
					// config.xml; a stored empty value becomes the bare "toolbox.log".
					string sDefault = null;
		            string sPersonalDir = Config.GetApplicationDataDir();
		            if (!string.IsNullOrEmpty(sPersonalDir))
		            {
		                string sApplicationName = Constants.ApplicationName;
		                sDefault = Path.Combine(sPersonalDir, sApplicationName, csDefaultLogfileName);
		            }
		            string sRetVal = Config.GetValue("logging", "logfile-setting", sDefault);
		            if (WELVAVEX.Strings.SH.IsEmpty(sRetVal))
		            {
		               sRetVal = csDefaultLogfileName;
		            }
		            return sRetVal;
				}
				set
				{
		            Config.PutValue("logging", "logfile-setting", value);
				}
			}
			
			public static string LogFileComplete
			{
				get
				{
					string sLogFileComplete = LogFileSetting;
					// Relative log paths are resolved against the config folder, not the
					// executable folder. Before Initialise2 ssCfgPath is empty, so "toolbox.log"
					// stays bare, its directory name is empty, Directory.Exists fails and the
					// fallback below is taken.
					if (Config._IsRelative(sLogFileComplete))
					{
						sLogFileComplete = Path.Combine(Config.ssCfgPath, sLogFileComplete);
					}
					
					// directory doesn't exist?
					if (!Directory.Exists(Path.GetDirectoryName(sLogFileComplete)))
                    {
                        // When the log folder is missing, the setting is replaced with the
                        // absolute default <application data>\<ApplicationName>\toolbox.log and
                        // that folder is created; a creation failure is logged and the path is
                        // still returned.
                        string sDefault = null;
                        string sPersonalDir = Config.GetApplicationDataDir();
                        if (!string.IsNullOrEmpty(sPersonalDir))
                        {
                            string sApplicationName = Constants.ApplicationName;
                            sDefault = Path.Combine(sPersonalDir, sApplicationName);
                        }
                        sLogFileComplete = Path.Combine(sDefault, csDefaultLogfileName);
						LogFileSetting = sLogFileComplete;
						try
						{
							Directory.CreateDirectory(sDefault);
						}
                        catch (Exception e0)
                        {
                            Log.LogException(e0);
                        }
					}

					return sLogFileComplete;
				}
			}
			
			public static bool DeleteLogOnStartup
			{
				get
				{
					return Config.GetValueB("logging", "delete-on-startup", "true");
				}
				set
				{
					// Writes lowercase "true" or "false", unlike the Applic setters, which write
					// "True" or "False".
					Config.PutValue("logging", "delete-on-startup", value ? "true" : "false");
				}
			}
		}

		/// <summary>
		/// manages the layout of the winodws application when within one session
		/// </summary>
		public struct WndLayout
		{
			public static bool Maximised
			{
				get
				{
					// All window layout values live under the "wnd-layout" category.
					return Config.GetValueB("wnd-layout", "maximised", "false");
				}
				set
				{
					Config.PutValue("wnd-layout", "maximised", value ? "true" : "false");
				}
			}

			public static int OriginX
			{
				get
				{
					// With no stored position, the getter yields Int32.MinValue, a value set apart
					// from ordinary screen coordinates; the same default is used for the votes
					// dialog and memo editor origins.
					return Config.GetValueI("wnd-layout", "origin-x", Int32.MinValue.ToString());
				}
				set
				{
					Config.PutValue("wnd-layout", "origin-x", value.ToString());
				}
			}
			
			public static int OriginY
			{
				get
				{
					return Config.GetValueI("wnd-layout", "origin-y", Int32.MinValue.ToString());
				}
				set
				{
					Config.PutValue("wnd-layout", "origin-y", value.ToString());
				}
			}
			
			public static int Width
			{
				get
				{
					// When nothing is stored, the main window and the memo editor both default to
					// 800 by 600.
					return Config.GetValueI("wnd-layout", "width", "800");
				}
				set
				{
					Config.PutValue("wnd-layout", "width", value.ToString());
				}
			}
			
			public static int Height
			{
				get
				{
					return Config.GetValueI("wnd-layout", "height", "600");
				}
				set
				{
					Config.PutValue("wnd-layout", "height", value.ToString());
				}
			}

			public static int NavDockState
			{
				get
				{
					return Config.GetValueI("wnd-layout", "nav-dock-state", "2");
				}
				set
				{
					Config.PutValue("wnd-layout", "nav-dock-state", value.ToString());
				}
			}
			
			public static int NavDockPosition
			{
				get
				{
					return Config.GetValueI("wnd-layout", "nav-dock-pos", "1");
				}
				set
				{
					Config.PutValue("wnd-layout", "nav-dock-pos", value.ToString());
				}
			}

			public static int HlpDockState
			{
				get
				{
					return Config.GetValueI("wnd-layout", "hlp-dock-state", "2");
				}
				set
				{
					Config.PutValue("wnd-layout", "hlp-dock-state", value.ToString());
				}
			}
			
			public static int HlpDockWidth
			{
				get
				{
					return Config.GetValueI("wnd-layout", "hlp-dock-width", "200");
				}
				set
				{
					Config.PutValue("wnd-layout", "hlp-dock-width", value.ToString());
				}
			}

			public static int HlpDockHeight
			{
				get
				{
					return Config.GetValueI("wnd-layout", "hlp-dock-height", "200");
				}
				set
				{
					Config.PutValue("wnd-layout", "hlp-dock-height", value.ToString());
				}
			}
			
			public static int HlpDockPosition
			{
				get
				{
					return Config.GetValueI("wnd-layout", "hlp-dock-pos", "4");
				}
				set
				{
					Config.PutValue("wnd-layout", "hlp-dock-pos", value.ToString());
				}
			}

			public static bool TabsOnSide
			{
				get
				{
					return Config.GetValueB("wnd-layout", "tabs-on-side", "false");
				}
				set
				{
					Config.PutValue("wnd-layout", "tabs-on-side", value ? "true" : "false");
				}
			}

			public static int VotesDlgOriginX
			{
				get
				{
					return Config.GetValueI("wnd-layout", "votesdlg-origin-x", Int32.MinValue.ToString());
				}
				set
				{
					Config.PutValue("wnd-layout", "votesdlg-origin-x", value.ToString());
				}
			}
			
			public static int VotesDlgOriginY
			{
				get
				{
					return Config.GetValueI("wnd-layout", "votesdlg-origin-y", Int32.MinValue.ToString());
				}
				set
				{
					Config.PutValue("wnd-layout", "votesdlg-origin-y", value.ToString());
				}
			}

			public static int MemoEditorOriginX
			{
				get
				{
					return Config.GetValueI("wnd-layout", "memoeditor-origin-x", Int32.MinValue.ToString());
				}
				set
				{
					Config.PutValue("wnd-layout", "memoeditor-origin-x", value.ToString());
				}
			}
			
			public static int MemoEditorOriginY
			{
				get
				{
					return Config.GetValueI("wnd-layout", "memoeditor-origin-y", Int32.MinValue.ToString());
				}
				set
				{
					Config.PutValue("wnd-layout", "memoeditor-origin-y", value.ToString());
				}
			}
			
			public static int MemoEditorWidth
			{
				get
				{
					return Config.GetValueI("wnd-layout", "memoeditor-width", "800");
				}
				set
				{
					Config.PutValue("wnd-layout", "memoeditor-width", value.ToString());
				}
			}
			
			public static int MemoEditorHeight
			{
				get
				{
					return Config.GetValueI("wnd-layout", "memoeditor-height", "600");
				}
				set
				{
					Config.PutValue("wnd-layout", "memoeditor-height", value.ToString());
				}
			}

			public static bool MemoEditorMaximised
			{
				get
				{
					return Config.GetValueB("wnd-layout", "memoeditor-maximised", "false");
				}
				set
				{
					Config.PutValue("wnd-layout", "memoeditor-maximised", value ? "true" : "false");
				}
			}
		}
		/// <summary>
		/// these cvonstants define a unique fingerprint of an application within a knowledge model
		/// everytime we insert or delete elements from a model, the fingerprint changes.
		/// it can only be changed by allowing the developer to do so in the devenv and including the
		/// code in the same project then.
		/// </summary>
		public struct Constants
		{
			#region Properties
			public static String ApplicationName
			{
				get
				{
                    // seAppType is set only by Initialise2, so before that it holds the enum's
                    // zero value. Since the config folder, the project, template and export
                    // defaults and the log file all include this name, ICTB and the other
                    // application types keep separate settings.
                    if(Config.seAppType == ApplicationType.ICTB)
                        return cs50.S50333;
                    else
                        return cs50.S50332;
				}
			}
			public static ulong ContentsInternalFix
			{
				get
				{
					return 280406488984327;
				}
			}

			public static ulong ContentsExternalFix
			{
				get
				{
					return 126466270634759;
				}
			}
			#endregion
		}
		
	
		/// <summary>
		/// system topology and preferences
		/// </summary>
		public struct Sys
		{	
			#region Properties
			/// <summary>returns the display resolution in dpi</summary>
			public static int ScreenDpi
			{
				get
				{
					// The value 96 is returned when the query yields no monitor with a positive
					// value or when it throws.
					int iRetVal = 96; // default
					try
					{
						System.Management.ManagementObjectSearcher mos = new System.Management.ManagementObjectSearcher(new System.Management.SelectQuery("Win32_DesktopMonitor"));

						// The WMI query runs on every read. The first monitor with a positive X
						// value wins; a null property converts to 0, so such monitors are skipped,
						// and any WMI error is logged.
						foreach (System.Management.ManagementObject mo in mos.Get())
						{
							// Get the first display adapter screen pixels per logical inch in the X axis
							int iPixelsPerXLogicalInch = Convert.ToInt32(mo["PixelsPerXLogicalInch"]);
							int iPixelsPerYLogicalInch = Convert.ToInt32(mo["PixelsPerYLogicalInch"]);
							if (iPixelsPerXLogicalInch > 0)
							{
								iRetVal = iPixelsPerXLogicalInch;
								break;
							}
						}
					}
					catch (Exception eDpi)
					{
						Log.LogException( eDpi );
					}
					return iRetVal;
				}
			}
			#endregion Properties
		}
		#endregion structures to store config parameters
	}
}

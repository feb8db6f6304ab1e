/*
 * Two attributes, xa and xe, each keep one name string passed to their constructor;
 * InfluenceMatrix marks members with them.
 */
using System;

namespace CYNOVIO.Data
	{
	/// <summary>
	/// Attribute description
	/// </summary>
	public class xa : Attribute
		{
		public string AttributeName;

		public xa(string sAttributeName)
			{
			AttributeName = sAttributeName;
			}
		}

	/// <summary>
	/// Element Description
	/// </summary>
	public class xe : Attribute
		{
		public string ElementName;

		public xe(string sElementName)
			{
			ElementName = sElementName;
			}
		}
	}

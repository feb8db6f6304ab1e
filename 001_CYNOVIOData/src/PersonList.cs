/*
 * Typed list of Person with linear lookups by ID or by Name. Each scans from the start and returns
 * the first equal element, or null.
 */
using System.Collections.Generic;

namespace CYNOVIO.Data
	{
	#region Summary PersonList Class

	/// <summary>
	/// Summary description for PersonList.
	/// </summary>
	public class PersonList : List<Person>
		{
		public PersonList() : base()
			{
			}

		public Person FindByID(string sID)
			{
			Person oPerson = null;
			if (this.Count > 0)
				{
				for (int i = 0; i < this.Count; i++)
					{
					Person oPerson1 = this[i];
					if (oPerson1.ID == sID)
						{
						oPerson = oPerson1;
						break;
						}
					}
				}
			return oPerson;		// Null value on failure!
			}


		/// <summary>
		/// Names need not be unique; later people with the same Name are never returned.
		/// </summary>
		public Person FindByName(string sName)
			{
			Person oPerson = null;
			if (this.Count > 0)
				{
				for (int i = 0; i < this.Count; i++)
					{
					Person oPerson1 = this[i];
					if (oPerson1.Name == sName)
						{
						oPerson = oPerson1;
						break;
						}
					}
				}
			return oPerson;		// Null value on failure!
			}
		}

	#endregion
	}

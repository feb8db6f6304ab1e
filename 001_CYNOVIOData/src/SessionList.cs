using System.Collections.Generic;

namespace CYNOVIO.Data
	{
	/// <summary>
	/// Summary description for SessionList.
	/// </summary>
	public class SessionList : List<Session>
		{
		public SessionList() : base()
			{
			}
		}
	}

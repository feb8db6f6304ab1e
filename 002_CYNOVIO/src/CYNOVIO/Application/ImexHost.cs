using System.Runtime.InteropServices;

using CYNOVIO.Views;

namespace CYNOVIO.Application
{
	/// <summary>
	/// Implements the IMEX host interface for ICTB.
	/// </summary>
	[ComVisible(true)]
		public class ImexHost : ImexHostBase
		{
			/// <summary>
			/// Initialises the instance.
			/// </summary>
			public ImexHost()
			{
				// The project is taken once at construction; a project opened later is not picked
				// up by this instance.
				m_oProject = AppState.MainProject;
			}
		}
}

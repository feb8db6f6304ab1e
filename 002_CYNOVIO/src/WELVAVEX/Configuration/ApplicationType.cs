namespace WELVAVEX.Configuration
{
	/// <summary>
	/// The kind of application the configuration is read for.
	/// </summary>
	public enum ApplicationType
	{
		ICTB
	}
}

/*
 * Checks that Config reads a config file without a UI language from a temporary home set through
 * XDG_CONFIG_HOME. It must keep the project folder and fall back to "de" under the invariant
 * culture. The finally block puts back the environment, the culture and Config's shared state.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using WELVAVEX.Configuration;
using Xunit;

namespace CYNOVIO.Tests
{
	public class ConfigTests
	{
		[Fact]
		public void ConfigIsReadWithoutALanguageSetting()
		{
			string sHome = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			string sProjects = Path.Combine(sHome, "Projects");
			Directory.CreateDirectory(sProjects);
			string sOldHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
			CultureInfo oOldCulture = Thread.CurrentThread.CurrentUICulture;
			try
			{
				// LANG unset or C gives the invariant culture
				Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", sHome);
				Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
				Directory.CreateDirectory(Path.Combine(sHome, Config.Constants.ApplicationName));
				File.WriteAllText(Path.Combine(sHome, Config.Constants.ApplicationName, "config.xml"),
					"<config-container><applic><project-dir-setting>" + sProjects + "</project-dir-setting></applic></config-container>");

				// Clears any state left by earlier tests, so Initialise2 reads this file.
				Config.Uninitialise();
				Assert.True(Config.Initialise2(sHome, ApplicationType.ICTB));
				Assert.Equal(sProjects, Config.Applic.ProjectDirSetting);
				Assert.Equal("de", Config.Applic.UILanguage);
			}
			finally
			{
				Config.Uninitialise();
				Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", sOldHome);
				Thread.CurrentThread.CurrentUICulture = oOldCulture;
			}
		}
	}
}

/*
 * Loads SettingsClass through the program's config file copied next to the tests and checks the
 * web server and general values it reads from there.
 */
using System;
using System.IO;
using SM500;
using Xunit;

namespace SM500.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SettingsClassTakesTheStoredSettings()
        {
            // read through the program's own App.config, as the program does
            AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", Path.Combine(AppContext.BaseDirectory, "SM500.dll.config"));
            // Built only after APP_CONFIG_FILE points at SM500.dll.config in the test output
            // folder.
            SettingsClass settings = new SettingsClass();

            Assert.False(settings.WebServer_Enabled);
            Assert.Equal(8089u, settings.WebServer_Port);
            Assert.Equal("127.0.0.1", settings.WebServer_Address);
            Assert.True(settings.General_AutoLog);
            Assert.Equal("", settings.General_LogDir);
            Assert.Equal("SM 500", settings.General_Company_Line2);
            Assert.Equal("Sample Street 1", settings.General_Company_Line3);
            Assert.Equal("Fax : +00 0000 0000-000", settings.General_Company_Line6);
        }
    }
}

// Stand-in for the DraririxKernel library, which can't be had: the application's settings.
using System.Collections.Specialized;
using System.Configuration;

namespace DraririxKernel.Configuration
{
    public class AppSettings
    {
        private readonly NameValueCollection _settings;

        public AppSettings(NameValueCollection settings)
        {
            _settings = settings;
        }

        public bool IsDevelopment
        {
            get
            {
                bool isDevelopment;
                return bool.TryParse(_settings["IsDevelopment"], out isDevelopment) && isDevelopment;
            }
        }

        public string GetStringSetting(string name, string defaultValue = null)
        {
            return _settings[name] ?? defaultValue;
        }
    }
}

namespace DraririxKernel
{
    public static class DraririxConfig
    {
        /// <summary>
        /// The appSettings of the application's Web.config; a test may put its own in place.
        /// </summary>
        public static Configuration.AppSettings AppSettings { get; set; } = new Configuration.AppSettings(ConfigurationManager.AppSettings);
    }
}

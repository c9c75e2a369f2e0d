// Stand-in for PCLAppConfig: the appSettings of an app.config stream, read once per program.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Xml.Linq;

namespace PCLAppConfig
{
	public static class ConfigurationManager
	{
		public static NameValueCollection AppSettings { get; private set; }

		public static void Initialise(Stream configurationFile)
		{
			var settings = new NameValueCollection();
			var appSettings = XDocument.Load(configurationFile).Root.Element("appSettings");
			if (appSettings != null)
				foreach (var add in appSettings.Elements("add"))
					settings.Add((string)add.Attribute("key"), (string)add.Attribute("value"));
			AppSettings = settings;
		}
	}
}

namespace PCLAppConfig.FileSystemStream
{
	public static class PortableStream
	{
		// As in the portable build: only a platform build opens app.config from the file system.
		public static Stream Current => throw new NotImplementedException("PortableStream.Current is not available in the portable build");
	}
}

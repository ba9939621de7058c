using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Xml.Serialization;

namespace LorriLia.OpenSource.SpellO
{
	/// <summary>
	/// Where the settings and the log are, and how they are reached.
	/// </summary>
	public static class Constants
	{
		/// <summary>
		/// the log folder, beside the program
		/// </summary>
		public static readonly string LogFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");
		/// <summary>
		/// log files created more than this many days ago are deleted
		/// </summary>
		public const int LogPurgeDays = 30;

		/// <summary>
		/// Gives Everyone full control of the folder. Where access control lists are not supported
		/// (Mono on Linux), the folder is left as it is.
		/// </summary>
		public static void ProvideFullAccess(string folder)
		{
			try
			{
				DirectoryInfo directory = new DirectoryInfo(folder);
				DirectorySecurity security = directory.GetAccessControl();
				security.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null),
					FileSystemRights.FullControl, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
					PropagationFlags.None, AccessControlType.Allow));
				directory.SetAccessControl(security);
			}
			catch (PlatformNotSupportedException) { }
		}

		/// <summary>
		/// Reads the settings from SpellO.xml beside the program.
		/// </summary>
		public static Settings.SpellO Deserialize()
		{
			XmlSerializer serializer = new XmlSerializer(typeof(Settings.SpellO));
			using (StreamReader reader = new StreamReader(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SpellO.xml")))
			{
				return (Settings.SpellO)serializer.Deserialize(reader);
			}
		}
	}
}

using System.IO;
using System.Xml.Serialization;

/// <summary>
/// The launcher's saved choices, kept as settings.xml in the data folder.
/// </summary>
public class UserSettings
{
	private static UserSettings instance;

	// Folder of the last profile.
	public string Mode;
	public int Level = 2;
	public bool Verbose;
	public bool Locked;
	public bool Hidden;
	public string UserName;
	// Encrypted with KeySchedule's key, in Base64; null unless the password is remembered.
	public string Password;

	private static string FilePath
	{
		get { return Settings.DataFolder + "settings.xml"; }
	}

	internal static UserSettings GetInstance()
	{
		if (instance == null)
		{
			instance = Load();
		}
		return instance;
	}

	/// <summary>
	/// Reads the file, or gives the defaults when there is none.
	/// </summary>
	internal static UserSettings Load()
	{
		if (!File.Exists(FilePath))
		{
			return new UserSettings();
		}
		using (FileStream stream = File.OpenRead(FilePath))
		{
			return (UserSettings)new XmlSerializer(typeof(UserSettings)).Deserialize(stream);
		}
	}

	internal void Save()
	{
		Directory.CreateDirectory(Settings.DataFolder);
		using (FileStream stream = File.Create(FilePath))
		{
			new XmlSerializer(typeof(UserSettings)).Serialize(stream, this);
		}
	}
}

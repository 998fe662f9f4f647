/*
 * Keeps the game's progress, a Variables instance, and moves it to and from storage as XML. On iOS
 * the XML goes to SPlayerPrefs under the key "save" as plain text. Elsewhere it is DES-encrypted,
 * Base64-encoded and written to save.txt in the persistent data folder, and a Steam build falls
 * back to SPlayerPrefs when that file is absent. The lazy Instance getter creates the object and
 * loads it on first access. An empty or unreadable save clears progress and sends the game to the
 * Logo scene. vars.PreSave runs before every write, and PostLoad follows a successful decode.
 */
using UnityEngine;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;

public class Saver
{
	[HideInInspector]
	public bool is_loaded;

	[HideInInspector]
	public Variables vars = new Variables();

	private string serialized_data = string.Empty;

	private static Saver instance = null;
	public static Saver Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new Saver();
				instance.Load();
			}
			return instance;
		}
	}

	/// <summary>
	/// The constructor itself sets the static instance, so constructing a Saver directly replaces
	/// the shared one without loading it.
	/// </summary>
	public Saver()
	{
		instance = this;
	}

	private static string secret_key = "SECRET_KEY_HERE";
	private static byte[] key = Encoding.ASCII.GetBytes("KEY_HERE");
	private static byte[] iv = { 75, 65, 45, 45, 55, 85, 5, 105 };

	// Получить путь к файлу сохранения
	private string GetPath()
	{
		return Application.persistentDataPath + "/" + "save.txt";
	}


	public void Save()
	{
		// iOS builds write through SaveOld to match Load, which reads them through LoadOld.
		if (GlobalGame.is_ios)
		{
			SaveOld();
			return;
		}

		vars.PreSave();

		XmlSerializer serializer = new XmlSerializer(typeof(Variables));
		TextWriter writer = new StringWriter();
		serializer.Serialize(writer, vars);
		string text = Encrypt(writer.ToString());
		string path = GetPath();
		// CreateText overwrites any existing file, so each save replaces the previous one whole.
		StreamWriter file = File.CreateText(path);
		file.Write(text);
		file.Close();
	}

	public void Load()
	{
		if (GlobalGame.is_ios)
		{
			LoadOld();
			return;
		}

		string path = GetPath();
		if (File.Exists(path))
		{
			StreamReader file = File.OpenText(path);
			string text = file.ReadToEnd();
			file.Close();
			// An empty file counts as a broken save: progress is cleared and the game returns to the
			// Logo scene.
			if (text == string.Empty)
			{
				// Reset level
				Clear_and_Restart();
				return;
			}

			XmlSerializer serializer = new XmlSerializer(typeof(Variables));
			try
			{
				// A file that fails to decrypt or decrypts to anything but a save goes the same way.
				text = Decrypt(text);
				TextReader reader = new StringReader(text);
				vars = (Variables)serializer.Deserialize(reader);
				is_loaded = true;
				vars.PostLoad();
			}
			catch (Exception)
			{
				Clear_and_Restart();
			}
		}
		else
		{
			// With no save file, a Steam build tries SPlayerPrefs instead, and any other build
			// starts from cleared progress.
			if (GlobalGame.is_steam)
			{
				LoadOld();
			}
			else
			{
				vars.Clear();
			}
		}
	}

	public void SaveOld()
	{
		vars.PreSave();

		// Save XML to PlayerPrefs
		XmlSerializer serializer = new XmlSerializer(typeof(Variables));
		TextWriter writer = new StringWriter();
		serializer.Serialize(writer, vars);
		SPlayerPrefs.SetString("save", writer.ToString());
		SPlayerPrefs.Save();
	}

	public void LoadOld()
	{
		if (SPlayerPrefs.HasKey("save"))
		{
			// Load XML from PlayerPrefs
			string save_string = SPlayerPrefs.GetString("save");

			XmlSerializer serializer = new XmlSerializer(typeof(Variables));
			try
			{
				TextReader reader = new StringReader(save_string);
				vars = (Variables)serializer.Deserialize(reader);
			}
			catch (Exception)
			{
				Clear_and_Restart();
			}

			if (save_string == string.Empty)
			{
				// Reset level
				Clear_and_Restart();
			}
		}
		else
		{
			Clear_and_Restart();
		}

		// is_loaded and PostLoad are reached in every branch of this method, including after a
		// reset.
		is_loaded = true;
		vars.PostLoad();
	}

	public void Delete()
	{
		vars.Clear();
		// The cleared progress is written at once, then the global map rooms are rebuilt when that
		// map exists.
		Save();

		if (GlobalMap.Instance)
		{
			GlobalMap.Instance.ClearLevelRooms();
			GlobalMap.Instance.CreateLevelRooms();
			GlobalMap.Instance.Init();
		}
	}

	private void Clear_and_Restart()
	{
		vars.Clear();
		SceneTools.Instance.LoadScene("Logo");
	}


	[HideInInspector]
	public string test = String.Empty;

	#region Encrypt/Decrypt

	/// <summary>
	/// The string becomes UTF-16 bytes, which are encrypted with DES in one final-block call and
	/// returned as Base64. Decrypt undoes these steps in reverse order.
	/// </summary>
	private static string Encrypt(string s)
	{
		var encoding = new UnicodeEncoding();
		byte[] bytes = encoding.GetBytes(s);

		var desr = new DESCryptoServiceProvider();
		byte[] encryptedBytes = desr.CreateEncryptor(key, iv).TransformFinalBlock(bytes, 0, bytes.Length);
		return Convert.ToBase64String(encryptedBytes);
	}

	/// <summary>
	/// Invalid Base64 or a bad padding block throws here; Load catches it as a broken save.
	/// </summary>
	private static string Decrypt(string s)
	{
		byte[] bytes = Convert.FromBase64String(s);

		var desr = new DESCryptoServiceProvider();
		byte[] decryptedBytes = desr.CreateDecryptor(key, iv).TransformFinalBlock(bytes, 0, bytes.Length);
		var encoding = new UnicodeEncoding();
		return encoding.GetString(decryptedBytes);
	}

	#endregion
}

/*
 * Loads a semicolon-separated table of translated strings into a lazily created singleton and
 * answers lookups by id for the current language. Load reads the text either from langs.csv beside
 * the game data or from the "langs" resource. It builds grid[column, row], with ids in column 0
 * and language names in row 0, then picks the language for the platform. GetWord repeats that pick
 * until it succeeds, finds the cell, and for three languages breaks long runs of characters with
 * spaces. The language choice lives in static fields shared by every caller.
 */
using UnityEngine;
using System.IO;

public class Langs
{
	private static Langs _instance;
	/// <summary>
	/// The row-0 column header that GetWord matches; Load and GetWord overwrite it.
	/// </summary>
	public static string lang = "english";
	/// <summary>
	/// Stays false until a platform branch succeeds, so GetWord repeats the pick on every call
	/// until then.
	/// </summary>
	public static bool is_loaded_lang;

	public string[,] grid = null;
    public string loaded_lang = string.Empty;

	public int width;
	public int height;

	public static Langs instance
	{
		get
		{
			if (_instance == null)
				_instance = new Langs ();
			return _instance;
		}
	}

	protected Langs ()
	{
		Load();
	}

	public void Load()
	{
		string txt = string.Empty;
		if(GlobalGame.load_langs_from_other_path)
		{
			string path = Application.dataPath + "\\langs.csv";
			if(!File.Exists(path))
			{
				// Returning here on the first load leaves grid null and width 0, so GetWord's
				// loops do nothing and every lookup returns the "? id ?" marker.
				return;
			}
			StreamReader stream_reader = File.OpenText(path);
			txt = stream_reader.ReadToEnd();
			stream_reader.Close();
		}
		else
		{
			TextAsset t = Resources.Load<TextAsset>("langs");
			if(t == null)
			{
				return;
			}
			if(t != null)
			{
				txt = t.text;
			}
		}
		string[] lines = txt.Split("\n"[0]);
		
		// находим ширину
		width = 0;
		// Height is one more than the line count, so the last row is never filled and stays null.
		height = lines.Length + 1;
		for(int i = 0; i < lines.Length; i++)
		{
			string[] parts = lines[i].Split(";"[0]);
			// Width is the longest line's cell count, so shorter lines leave their trailing cells
			// null.
			width = Mathf.Max(width, parts.Length);
		}
		grid = new string[width, height];
		for(int i = 0; i < lines.Length; i++)
		{
			string[] parts = lines[i].Split(";"[0]);
			for(int j = 0; j < parts.Length; j++)
			{
                grid[j, i] = parts[j];
				// Doubled quotes collapse first, then every remaining quote is removed and the \r
				// left by CRLF line ends is stripped; the split is on every ';', quoted or not.
				grid[j, i] = grid[j, i].Replace("\"\"", "\"");
                grid[j, i] = grid[j, i].Replace("\"", string.Empty);
                grid[j, i] = grid[j, i].Replace ("\r", string.Empty);
			}
		}


		if(GlobalGame.is_steam)
		{
            LoadLangFromSteam();
		}
		else if(GlobalGame.is_pc)
		{
            LoadLangFromDataPath();
        }
        else if(GlobalGame.is_android)
		{
			lang = "english";
			is_loaded_lang = true;
		}
    }

	public string GetWord(string id)
	{
		if(!is_loaded_lang)
		{
			if(GlobalGame.is_steam)
			{
                LoadLangFromSteam();
            }
            else if (GlobalGame.is_pc)
            {
                LoadLangFromDataPath();
            }
            else if(GlobalGame.is_android)
			{
				lang = "english";
				is_loaded_lang = true;
			}
		}

		int col_num = -1;
		int row_num = -1;
		// ищем колонку
		for(int i = 1; i < width; i++)
		{
			// Column 0 is skipped because it holds the ids.
			string lang_name = grid[i, 0];
			if(lang_name == lang)
			{
				col_num = i;
				break;
			}
		}
		if(col_num > -1)
		{
			// ищем строку с id
			for(int i = 1; i < height; i++)
			{
				if(grid[0, i] == id)
				{ 
					row_num = i; 
					break; 
				}
			}
			// если нашли и id и колонку определённого языка, то выводим строку
			if(row_num > -1)
			{
				string result_str = grid[col_num, row_num];
                if(lang == "koreana" || 
				   lang == "schinese" ||
				   lang == "japanese")
				{
					AddSpaces(ref result_str);
				}
                
                return result_str;
			}
		}
		// Returned when either the language column or the id row is missing, e.g. id "btn_play"
		// gives "? btn_play ?".
		return "? " + id + " ?";
	}

    private void LoadLangFromSteam()
    {
        if (GlobalGame.is_steam && SteamManager.Initialized)
        {
            string l = Steamworks.SteamApps.GetCurrentGameLanguage();
            loaded_lang = l;

            // Only a non-empty language that Info.FindLang accepts is used; otherwise lang keeps
            // its value and is_loaded_lang stays false, so the next GetWord asks Steam again.
            if(l != string.Empty && Info.FindLang(l))
            {
                lang = loaded_lang;
                is_loaded_lang = true;
            }
        }
    }

    private void LoadLangFromDataPath()
    {
        lang = XmlSaver.instance.lang;
        is_loaded_lang = true;
    }

    /// <summary>
    /// Adds the spaces to japanese and korean texts
    /// </summary>
    private void AddSpaces(ref string word)
	{
		// Counts non-space characters and appends a space after the 11th in a row, then restarts
		// the count; a space in the text also restarts it. E.g. 16 letters with no spaces become
		// 11 letters, a space, then 5.
		int letters_per_row = 10;
		int letter_num = 0;
		string new_word = string.Empty;
		for(int i = 0; i < word.Length; i++)
		{
			string s = word.Substring(i, 1);
			if(s != " ")
			{
				letter_num++;
				if(letter_num > letters_per_row)
				{
					letter_num = 0;
					s += " ";
				}
			}
			else
			{
				letter_num = 0;
			}
			new_word += s;
		}
		word = new_word;
	}
}

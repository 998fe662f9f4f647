/*
 * Lazily created singleton. On first access it loads level layouts from XML into
 * StorageLevels.Instance.levels and, on PC, reads launch settings from parameters.xml. The editor
 * reads levels.xml from the data folder; other builds read the Levels text resource. SaveLevels
 * writes the same element and attribute shape back, so the loader and saver must change together.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;
using UnityEngine;
using System.Collections.Generic;

public class XmlSaver
{
	public bool		is_test;
	/// <summary>
	/// SaveLevels returns without writing while this is positive.
	/// </summary>
	private float 	save_delay = 0.0f;
	public string 	first_fon_color = "#303030";
	public string	lang = string.Empty;

	private static XmlSaver _instance = null;

	public static XmlSaver instance
	{
		get
		{
			// Loading runs inside the getter, so the first access pays for parsing the files.
			if (_instance == null)
			{
				_instance = new XmlSaver ();
				_instance.LoadLevels ();
				
				if (GlobalGame.is_pc)
				{
					_instance.LoadParameters ();
				}
			}
			
			return _instance;
		}
	}

	public void LoadLevels()
	{
		string xml_text = string.Empty;
		
		if (GlobalGame.is_editor)
		{
			if (File.Exists (GetPath ()) == false)
				return;
			
			StreamReader sr = File.OpenText (GetPath ());
			xml_text = sr.ReadToEnd ();
			sr.Close ();
		}
		else
		{
			TextAsset levels_asset= Resources.Load ("Levels") as TextAsset;
			if (levels_asset == null)
				return;
			
			xml_text = levels_asset.text;
		}

		XmlDocument doc = new XmlDocument ();
		// With no resolver, the parser does not fetch external DTDs or entities referenced by the
		// XML.
		doc.XmlResolver = null;
		doc.LoadXml(xml_text);
		
		XmlNodeList nodes = doc.GetElementsByTagName ("level");

		// Checked after parsing, so without StorageLevels the parsed text is simply discarded.
		if (StorageLevels.Instance == null)
			return;

		List<InfoLevel> levels = StorageLevels.Instance.levels;
		
		InfoLevel level = null;
		InfoObject o = null;

		// Existing levels are replaced, not merged.
		levels.Clear ();
		
		foreach (XmlNode node in nodes)
		{
			if (node == null)
				continue;
			
			level = new InfoLevel();
			
			XmlAttribute attr = null;
			
			attr = node.Attributes["name"];
			if (attr != null)
			{
				level.level_name = attr.Value;
			}

			attr = node.Attributes["pack"];
			if (attr != null)
			{
				// If parsing fails, TryParse sets level_pack to 0.
				Int32.TryParse (attr.Value, out level.level_pack);
			}
			
			attr = node.Attributes["help"];
			if (attr != null)
			{
				level.level_help = attr.Value;
			}
			
			attr = node.Attributes["size"];
			if (attr != null)
			{
				level.level_size = attr.Value;
			}
			
			attr = node.Attributes["min_steps"];
			if (attr != null)
			{
				level.level_min_steps = attr.Value;
			}
			
			foreach (XmlNode childNode in node.ChildNodes)
			{
				// Every child must be an element with name, x and y attributes. A missing
				// attribute or a non-numeric coordinate throws, leaving the level list only partly
				// filled.
				string childName = childNode.Attributes["name"].Value;
				string childPositionX = childNode.Attributes["x"].Value;
				string childPositionY = childNode.Attributes["y"].Value;
				
				o = new InfoObject();
				
				o.object_name = childName;
				o.object_position_x = int.Parse(childPositionX);
				o.object_position_y = int.Parse(childPositionY);
				
				level.objects.Add(o);
			}
			
			levels.Add(level);
		}
	}

	/// <summary>
	/// Writes levels &gt; level(name, size, pack, help, min_steps) &gt; object(name, x, y),
	/// matching the attribute names LoadLevels reads, to the same path the editor loads from.
	/// </summary>
	public void SaveLevels()
	{
		if (save_delay > 0.0f)
			return;
		
		XmlDocument xmldoc = new XmlDocument();
		XmlNode levels_node = xmldoc.CreateElement ("levels");
		xmldoc.AppendChild (levels_node);
		
		XmlNode object_node;
		XmlAttribute xmlattrib;
		XmlNode level_node;
		
		List<InfoLevel> levels = StorageLevels.Instance.levels;
		
		for (int i = 0; i < levels.Count; i++)
		{
			InfoLevel level = levels [i];
			
			level_node = xmldoc.CreateElement ("level");
			
			xmlattrib = xmldoc.CreateAttribute ("name");
			xmlattrib.Value = level.level_name;
			level_node.Attributes.Append (xmlattrib);

			xmlattrib = xmldoc.CreateAttribute ("size");
			xmlattrib.Value = level.level_size;
			level_node.Attributes.Append (xmlattrib);

			xmlattrib = xmldoc.CreateAttribute ("pack");
			xmlattrib.Value = level.level_pack.ToString ();
			level_node.Attributes.Append (xmlattrib);
			
			xmlattrib = xmldoc.CreateAttribute ("help");
			xmlattrib.Value = level.level_help;
			level_node.Attributes.Append (xmlattrib);
			
			xmlattrib = xmldoc.CreateAttribute ("min_steps");
			xmlattrib.Value = level.level_min_steps;
			level_node.Attributes.Append (xmlattrib);
			
			for (int j = 0; j < level.objects.Count; j++)
			{
				InfoObject o = level.objects [j];
				
				object_node = xmldoc.CreateElement ("object");
				
				xmlattrib = xmldoc.CreateAttribute ("name");
				xmlattrib.Value = o.object_name;
				object_node.Attributes.Append (xmlattrib);
				
				xmlattrib = xmldoc.CreateAttribute ("x");
				xmlattrib.Value = o.object_position_x.ToString ();
				object_node.Attributes.Append (xmlattrib);
				
				xmlattrib = xmldoc.CreateAttribute ("y");
				xmlattrib.Value = o.object_position_y.ToString ();
				object_node.Attributes.Append (xmlattrib);
				
				level_node.AppendChild (object_node);
			}
			
			levels_node.AppendChild (level_node);
		}
		
		xmldoc.Save (GetPath ());
	}

	private string GetPath()
	{
		// Joined with a backslash separator, unlike the forward slash used for parameters.xml.
		return Application.dataPath + "\\levels.xml";
	}

	public bool IsSaving()
	{
		return false;
	}

	/// <summary>
	/// Each setting is read from the value attribute of the first element with that tag. A missing
	/// file or tag keeps the current default, and test mode turns on only for the exact text
	/// "true".
	/// </summary>
	private void LoadParameters()
	{
		string par_path = Application.dataPath + "/parameters.xml";
		
		if (File.Exists (par_path))
		{
			StreamReader sr = File.OpenText (par_path);
			string xml_text = sr.ReadToEnd ();
			sr.Close ();
			
			XmlDocument doc = new XmlDocument ();
			doc.XmlResolver = null;
			doc.LoadXml (xml_text);
			
			XmlNodeList nodes = null;

			nodes = doc.GetElementsByTagName ("language");
			if (nodes.Count > 0)
			{
				lang = nodes [0].Attributes ["value"].Value;
			}
			
			nodes = doc.GetElementsByTagName ("maze_lord_test_mode_on");
			if (nodes.Count > 0)
			{
				is_test = nodes [0].Attributes ["value"].Value == "true" ? true : false;
			}

			nodes = doc.GetElementsByTagName ("first_logo_fon_color");
			if (nodes.Count > 0)
			{
				first_fon_color = nodes [0].Attributes ["value"].Value;
			}
		}
	}
}

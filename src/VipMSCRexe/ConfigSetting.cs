/*
 * Keeps application settings in a static NameValueCollection and saves them as an XML file whose
 * path is fixed by the temp directory and the assembly name. LoadConfig must run first, because
 * getValue and setValue use the collection it creates. Each setValue rewrites the whole file
 * through SaveConfig, and LoadConfig rebuilds the collection from that file, falling back to a
 * single Demo entry when reading fails.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;
using System.IO;
using System.Xml;

namespace VipMSCRexe
{
	class ConfigSetting
	{
		/// <summary>
		/// These attribute names are written by SaveConfig and read back by LoadConfig, so both
		/// sides must keep using them.
		/// </summary>
		static public string Variable = "Variable";
		static public string Value = "Value";
		static public string AppName = Assembly.GetExecutingAssembly().GetName().Name;
		static public NameValueCollection VipAppSettings;

		static public string GetTempFile()
		{
			return GetTempFile("tmp", true);
		}

		static public string GetTempFile(string extention, bool unique)
		{
			try
			{
				string tmpFile = Path.GetTempFileName();

				if (File.Exists(tmpFile))
				{
					File.Delete(tmpFile);
				}

				if (unique)
				{
					// Every "tmp" in the full path is replaced, not only the extension, e.g.
					// tmp5A.tmp becomes config5A.config.
					return tmpFile.Replace("tmp", extention);
				}

				// Non-unique names are the same on every run, which is what lets saved settings be
				// found again.
				return Path.Combine(Path.GetDirectoryName(tmpFile), Assembly.GetExecutingAssembly().GetName().Name + "." + extention);
			}
			catch
			{
				return Path.Combine("", "Error." + extention);
			}
		}

		static public void SaveConfig()
		{
			try
			{
				string tmpFile = GetTempFile("config", false);
				StreamWriter sr;
				if (File.Exists(tmpFile))
					File.Delete(tmpFile);
				if (File.Exists(tmpFile) == false)
				{
					sr = File.CreateText(tmpFile);
					sr.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
					sr.WriteLine("<configuration>");
					sr.WriteLine("   <" + AppName + ">");
					foreach (String key in VipAppSettings.AllKeys)
					{
						sr.Write("      <add " + Variable + "=\"");
						sr.Write(key);
						sr.Write("\" " + Value + "=\"");
						sr.Write(VipAppSettings[key]);
						sr.WriteLine("\" />");
					}
					sr.WriteLine("   </" + AppName + ">");
					sr.WriteLine("</configuration>");

					sr.Close();
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		static public void LoadConfig()
		{
			// Loadding default Settings First
			// Then attepting to load user settings

			string tmpFile = GetTempFile("config", false);
			VipAppSettings = new NameValueCollection();
			VipAppSettings.Add("Demo", "Demo");

			try
			{
				// When no file exists, setValue saves a fresh one holding only Demo, so the Load
				// below has a file to read.
				if (File.Exists(tmpFile) ==false)
				{
					VipAppSettings = new NameValueCollection();
					setValue("Demo", "DemoTest");
				}

				XmlDocument doc = new XmlDocument();
				doc.Load(tmpFile);

				XmlNodeList colNodes = doc.GetElementsByTagName(AppName);

				VipAppSettings.Clear();
				foreach (XmlNode node in colNodes)
				{
					foreach (XmlNode valueNode in node.ChildNodes)
					{
						VipAppSettings.Add(valueNode.Attributes[Variable].Value, valueNode.Attributes[Value].Value);
					}
				}

			}
			catch (Exception)
			{
				// Any read or parse failure discards both the file and the collection, and
				// setValue then rewrites a file holding only Demo=Demo.
				if (File.Exists(tmpFile))
				{
					File.Delete(tmpFile);
				}

				if (VipAppSettings.Count > 0)
				{
					VipAppSettings.Clear();
				}

				setValue("Demo", "Demo");
			}
		}

		static public string getValue(string inKey)
		{
			return VipAppSettings[inKey];
		}

		static public void setValue(string inKey, string inValue)
		{
			// NameValueCollection compares keys case-insensitively by default, so removing the
			// lowercased key drops the existing entry, and the Add leaves one value instead of
			// appending a second.
			foreach (string key in VipAppSettings.AllKeys)
			{
				if (key.ToLower().Equals(inKey.ToLower()))
				{
					VipAppSettings.Remove(inKey.ToLower());
				}
			}

			VipAppSettings.Add(inKey, inValue);
			SaveConfig();
		}

	}
}

/*
 * Launches a MortScript script named after this executable. Main locates MortScript.exe and the
 * matching .mscr file and records both in the settings. It then writes a one-line temporary script
 * that calls the found script with the command-line arguments, runs MortScript on it and waits.
 * processDir, a recursive directory walk, does the searching, and any exception ends in a message
 * box.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Reflection;

namespace VipMSCRexe
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[MTAThread]
		static void Main(string[] args)
		{
			try
			{
				ConfigSetting.LoadConfig();

				string appPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

				string appName = System.Reflection.Assembly.GetExecutingAssembly().Location;

				// This leaves only the file name, e.g. \Program Files\Foo\Foo.exe gives Foo.exe,
				// then Foo after the .exe check, so the script sought is Foo.mscr.
				appName = appName.Replace(appPath + Path.DirectorySeparatorChar, "");
				
				// Remove .exe
				if (appName.ToLower().Substring(appName.Length - 4).Equals(".exe"))
				{
					appName = appName.Substring(0, appName.Length - 4);
				}

				string mortScriptName = "MortScript.exe";		//  Find in Program Files 
				string scriptName = appName + ".mscr";		// Find in same path
				string mortScriptPath = "";		// Find Script location
				string foundScript = "";		// Found script location
				string tmpfile = "";		// Temp file saving command to run.
				char quote = '"';


				mortScriptPath = ConfigSetting.getValue("MortScriptPath");
				if (mortScriptPath == null)
				{
					mortScriptPath = "";
				}
				else if (File.Exists(mortScriptPath) == false)
				{
					mortScriptPath = "";
				}
				else if (mortScriptPath.IndexOf(mortScriptName, StringComparison.OrdinalIgnoreCase) <= 0)
				{
					mortScriptPath = "";
				}

				// The search order is the app folder, then the storage card Program Files, then
				// the main Program Files, then the whole root of the app's drive, and the first
				// hit wins.
				if (mortScriptPath.Length <= 0)
				{
					mortScriptPath = processDir(appPath, mortScriptName);
				}

				if (mortScriptPath.Length <= 0)
				{
					mortScriptPath = processDir("\\Storage Card\\Program Files", mortScriptName);
				}

				if (mortScriptPath.Length <= 0)
				{
					mortScriptPath = processDir("\\Program Files", mortScriptName);
				}

				if (mortScriptPath.Length <= 0)
				{
					mortScriptPath = processDir(Directory.GetDirectoryRoot(appPath), mortScriptName);
				}

				if (mortScriptPath.Length <= 0)
				{
					throw new Exception("Can not find " + mortScriptName);
				}

				// The setting is written only when it is new or changed, since each setValue
				// rewrites the config file.
				if (ConfigSetting.getValue("MortScriptPath") != null)
				{
					if (!ConfigSetting.getValue("MortScriptPath").Equals(mortScriptPath))
					{
						ConfigSetting.setValue("MortScriptPath", mortScriptPath);
					}
				}
				else
				{
					ConfigSetting.setValue("MortScriptPath", mortScriptPath);
				}

				// foundScript starts empty, so this first search always runs.
				if (foundScript.Length <= 0)
				{
					foundScript = processDir(appPath, scriptName);
				}

				if (foundScript.Length <= 0)
				{
					foundScript = processDir("\\Storage Card\\Program Files", scriptName);
				}

				if (foundScript.Length <= 0)
				{
					foundScript = processDir("\\Program Files", scriptName);
				}

				if (foundScript.Length <= 0)
				{
					foundScript = processDir(Directory.GetDirectoryRoot(appPath), scriptName);
				}

				if (foundScript.Length <= 0)
				{
					throw new Exception("Can not find " + scriptName);
				}

				ConfigSetting.setValue("LastScriptRun", foundScript);

				tmpfile = Path.GetTempFileName();
				if (File.Exists(tmpfile))
				{
					File.Delete(tmpfile);
				}

				// For example, \Temp\tmp12.tmp becomes \Temp\tmp12Foo.mscr.
				tmpfile = tmpfile.Replace(".tmp", "") + scriptName;

				StreamWriter writer = File.CreateText(tmpfile);
				writer.Write("CallScript(");
				writer.Write(ScriptString(foundScript) + ", ");

				foreach (string arg in args)
				{
					writer.Write(ScriptString(arg) + ", ");
				}

				// The closing empty string takes the trailing comma, giving CallScript("script",
				// "arg1", "").
				writer.Write(quote + "" + quote);

				writer.Write(")");
				writer.Flush();
				writer.Close();

				ShellWait(mortScriptPath, tmpfile);
				// ShellWait has normally deleted the file already; this covers its early return.
				if (File.Exists(tmpfile))
				{
					File.Delete(tmpfile);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString(), System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
			}
		}

		/// <summary>
		/// Returns -1 only when the executable is missing. A failed start is shown in a message box
		/// and still returns 0, and the argument file is deleted once MortScript exits.
		/// </summary>
		private static int ShellWait(string app, string args)
		{
			if (File.Exists(app) == false)
			{
				return -1;
			}

			Process shell;
			try
			{
				shell = Process.Start(app, '"' + args + '"');
				shell.WaitForExit();
			}
			catch (Exception ex)
			{
				MessageBox.Show("Error running Commang " + app + " " + args + "\n" + ex.ToString());
			}

			if (File.Exists(args))
			{
				File.Delete(args);
			}
			return 0;
		}

		private static string ScriptString(string valueIn)
		{
			string quote = "\"";
			// Doubles embedded quotes and splits CR and LF out as ^CR^ and ^LF^ joined with &,
			// e.g. a"b becomes "a""b".
			string body = (valueIn ?? "").Replace(quote, quote + quote);
			body = body.Replace("\r", quote + " & ^CR^ & " + quote);
			body = body.Replace("\n", quote + " & ^LF^ & " + quote);
			return quote + body + quote;
		}

		private static string ConvertString(string valueIn)
		{
			char quote = '"';
			// A space at index 0 does not trigger quoting.
			if (valueIn.IndexOf(' ') > 0)
			{
				return quote + valueIn + quote;
			}

			return valueIn;
		}

		/// <summary>
		/// Checks the folder's own files before any subfolder, depth first, and returns an empty
		/// string when the folder is missing or nothing matches.
		/// </summary>
		private static string processDir(string pathIn, string filename)
		{
			string foundFile = "";
			if (Directory.Exists(pathIn))
			{
				string[] files = Directory.GetFiles(pathIn, filename);
				if (files.Length >= 1)
				{
					foundFile = files[0];
				}
				else
				{
					string[] allFolders = Directory.GetDirectories(pathIn);

					foreach (string folder in allFolders)
					{
						foundFile = processDir(folder, filename);
						if (foundFile.Length > 0)
						{
							break;
						}
					}

				}
			}

			return foundFile;
		}
	}
}

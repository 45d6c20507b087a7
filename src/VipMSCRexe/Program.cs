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

				string tempPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

				string appName = System.Reflection.Assembly.GetExecutingAssembly().Location;

				appName = appName.Replace(tempPath + Path.DirectorySeparatorChar, "");
				
				// Remove .exe
				if (appName.ToLower().Substring(appName.Length - 4).Equals(".exe"))
				{
					appName = appName.Substring(0, appName.Length - 4);
				}

				string MSCScriptPath = "MortScript.exe";		//  Find in Program Files 
				string scriptpath = appName + ".mscr";		// Find in same path
				string tscript = "";		// Find Script location
				string foundScript = "";		// Found script location
				string tmpfile = "";		// Temp file saving command to run.
				char sep = Convert.ToChar(34);


				tscript = ConfigSetting.getValue("MortScriptPath");
				if (tscript == null)
				{
					tscript = "";
				}
				else if (File.Exists(tscript) == false)
				{
					tscript = "";
				}
				else if (tscript.IndexOf(MSCScriptPath, StringComparison.OrdinalIgnoreCase) <= 0)
				{
					tscript = "";
				}

				if (tscript.Length <= 0)
				{
					tscript = processDir(tempPath, MSCScriptPath);
				}

				if (tscript.Length <= 0)
				{
					tscript = processDir("\\Storage Card\\Program Files", MSCScriptPath);
				}

				if (tscript.Length <= 0)
				{
					tscript = processDir("\\Program Files", MSCScriptPath);
				}

				if (tscript.Length <= 0)
				{
					tscript = processDir(Directory.GetDirectoryRoot(tempPath), MSCScriptPath);
				}

				if (tscript.Length <= 0)
				{
					throw new Exception("Can not find " + MSCScriptPath);
				}

				if (ConfigSetting.getValue("MortScriptPath") != null)
				{
					if (!ConfigSetting.getValue("MortScriptPath").Equals(tscript))
					{
						ConfigSetting.setValue("MortScriptPath", tscript);
					}
				}
				else
				{
					ConfigSetting.setValue("MortScriptPath", tscript);
				}

				if (foundScript.Length <= 0)
				{
					foundScript = processDir(tempPath, scriptpath);
				}

				if (foundScript.Length <= 0)
				{
					foundScript = processDir("\\Storage Card\\Program Files", scriptpath);
				}

				if (foundScript.Length <= 0)
				{
					foundScript = processDir("\\Program Files", scriptpath);
				}

				if (foundScript.Length <= 0)
				{
					foundScript = processDir(Directory.GetDirectoryRoot(tempPath), scriptpath);
				}

				if (foundScript.Length <= 0)
				{
					throw new Exception("Can not find " + scriptpath);
				}

				ConfigSetting.setValue("LastScriptRun", foundScript);

				tmpfile = Path.GetTempFileName();
				if (File.Exists(tmpfile))
				{
					File.Delete(tmpfile);
				}

				tmpfile = tmpfile.Replace(".tmp", "") + scriptpath;

				StreamWriter test = File.CreateText(tmpfile);
				test.Write("CallScript(");
				test.Write(ScriptString(foundScript) + ", ");

				foreach (string arg in args)
				{
					test.Write(ScriptString(arg) + ", ");
				}

				test.Write(sep + "" + sep);

				test.Write(")");
				test.Flush();
				test.Close();

				ShellWait(tscript, tmpfile);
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

		private static int ShellWait(string app, string args)
		{
			if (File.Exists(app) == false)
			{
				return -1;
			}

			Process shell;
			try
			{
				shell = Process.Start(app, Convert.ToChar('"') + args + Convert.ToChar('"'));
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
			string body = (valueIn ?? "").Replace(quote, quote + quote);
			body = body.Replace("\r", quote + " & ^CR^ & " + quote);
			body = body.Replace("\n", quote + " & ^LF^ & " + quote);
			return quote + body + quote;
		}

		private static string ConvertString(string valueIn)
		{
			char sep = Convert.ToChar('"');
			if (valueIn.IndexOf(' ') > 0)
			{
				return sep + valueIn + sep;
			}

			return valueIn;
		}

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

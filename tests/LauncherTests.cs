/*
 * Checks the launcher from the outside. It finds MortScript.exe beside itself, writes a CallScript
 * command naming the .mscr script that shares its own name, followed by the caller's arguments,
 * and starts the interpreter on that command file, whose printed text these tests compare.
 */
using System;
using System.IO;
using Xunit;

// Each test: Hello.exe (the launcher), Hello.mscr and the MortScript stand-in in a folder of its own,
// and TMPDIR pointed at another, which then holds the launcher's settings file.
public class LauncherTests : IDisposable
{
    readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
    readonly string tmp = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
    string Config => Path.Combine(tmp, "VipMSCRexe.config");

    public LauncherTests()
    {
        File.Copy(Path.Combine(Mono.Bin, "VipMSCRexe.exe"), Path.Combine(dir, "Hello.exe"));
        File.Copy(Path.Combine(Mono.Bin, "MortScript.exe"), Path.Combine(dir, "MortScript.exe"));
        File.WriteAllText(Path.Combine(dir, "Hello.mscr"), "Message(\"hi\")");
    }

    public void Dispose()
    {
        Directory.Delete(dir, true);
        Directory.Delete(tmp, true);
    }

    string Launch(string args) => Mono.Run(Path.Combine(dir, "Hello.exe"), args, dir, tmp);

    string Setting(string name, string value) => "<add Variable=\"" + name + "\" Value=\"" + value + "\" />";

    [Fact]
    public void LaunchCallsScriptWithQuotedArgumentsAndKeepsPaths()
    {
        // Each argument is quoted with its inner quotes doubled, so say "hi" becomes "say ""hi""".
        // A newline splits an argument into "a" & ^LF^ & "b", and an empty "" follows the last
        // argument.
        Assert.Equal("CallScript(\"" + dir + "/Hello.mscr\", \"one\", \"say \"\"hi\"\"\", \"a\" & ^LF^ & \"b\", \"\")\n",
            Launch("one \"say \\\"hi\\\"\" \"a\nb\""));
        // The launcher records where it found the interpreter and which script it last ran.
        string config = File.ReadAllText(Config);
        Assert.Contains(Setting("MortScriptPath", dir + "/MortScript.exe"), config);
        Assert.Contains(Setting("LastScriptRun", dir + "/Hello.mscr"), config);
    }

    [Fact]
    public void InterpreterSlowToStartStillReadsTheCommandFile()
    {
        string mortScript = Path.Combine(dir, "MortScript.exe");
        // A shell script that waits two seconds before reading its argument, so the command file
        // must still exist by then. Since cat adds no newline, the expected text has none.
        File.WriteAllText(mortScript, "#!/bin/sh\nsleep 2\ncat \"$1\"\n");
        System.Diagnostics.Process.Start("chmod", "+x \"" + mortScript + "\"").WaitForExit();
        Assert.Equal("CallScript(\"" + dir + "/Hello.mscr\", \"one\", \"\")", Launch("one"));
        // The settings file must be the only file left in TMPDIR.
        Assert.Single(Directory.GetFiles(tmp));
    }

    [Fact]
    public void MortScriptPathThatIsGoneIsSearchedAgain()
    {
        // The stored path points into tmp, where no MortScript.exe exists.
        File.WriteAllText(Config, "<configuration><VipMSCRexe>" + Setting("MortScriptPath", tmp + "/MortScript.exe")
            + "</VipMSCRexe></configuration>");
        Assert.StartsWith("CallScript(", Launch("one"));
        // The stale entry is replaced by the copy next to Hello.exe.
        Assert.Contains(Setting("MortScriptPath", dir + "/MortScript.exe"), File.ReadAllText(Config));
    }

    [Fact]
    public void SettingsThatAreNotXmlStartAfresh()
    {
        // A settings file that fails to parse must neither stop the launch nor survive it.
        File.WriteAllText(Config, "not xml");
        Assert.Equal("CallScript(\"" + dir + "/Hello.mscr\", \"one\", \"\")\n", Launch("one"));
        Assert.Contains(Setting("MortScriptPath", dir + "/MortScript.exe"), File.ReadAllText(Config));
    }
}

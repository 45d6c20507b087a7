using System;
using System.Diagnostics;
using System.IO;

static class Mono
{
    public static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;

    // Runs exe under mono as its users do and returns what it printed; no display, so no MessageBox can wait.
    public static string Run(string exe, string args, string dir = null, string tmp = null)
    {
        var psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + args)
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
            WorkingDirectory = dir ?? Bin,
        };
        psi.EnvironmentVariables.Remove("DISPLAY");
        // Path.GetTempPath follows TMPDIR under mono, so settings and command files land in the
        // test's folder.
        if (tmp != null) psi.EnvironmentVariables["TMPDIR"] = tmp;
        using (var p = Process.Start(psi))
        {
            // Output is read before WaitForExit so a full output pipe cannot block the child.
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output;
        }
    }
}

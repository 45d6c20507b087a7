// Stand-in for MortScript.exe, the script interpreter the launcher starts (a host program not had here):
// it runs nothing, and prints the script file it is started on.
using System;
using System.IO;

class MortScript
{
    static void Main(string[] args)
    {
        Console.WriteLine(File.ReadAllText(args[0]));
    }
}

// Stand-in for the Android platform (the launcher): starts the app on the device stand-in and
// reads the person's touches, one a line, printing the screen after each; see README.
using System;
using System.IO;
using System.Reflection;
using Android.Host;

namespace Launcher
{
    public static partial class Program
    {
        public static int Main(string[] args)
        {
            string lStorage = args.Length > 0 ? args[0] : Path.Combine(Environment.CurrentDirectory, ".device");
            var lApp = Assembly.Load("TelveVexAndro");
            var lDevice = new Device(lApp, lStorage);
            Console.Write(lDevice.Start());
            string lLine;
            while ((lLine = Console.ReadLine()) != null)
            {
                lLine = lLine.Trim();
                if (lLine.Length == 0) continue;
                Console.WriteLine("> " + lLine);
                if (lLine == "quit") break;
                Console.Write(lDevice.Touch(lLine));
            }
            return 0;
        }
    }
}

// The stand-in phone's console: starts the app's MainLauncher activity (or, with --activity, another one, with
// --extra key=value as Intent extras, as `am start` does), prints the screen, then carries out the commands it
// reads from standard input, one per line, printing the screen after each, until the input ends or the app ends.
//
// Settings (environment variables, defaults under the current folder):
//   ANDROID_DATA_DIR  the phone's external storage and the app's files (default ./data)
//   SQLSERVER_DIR     the SQL Server stand-in's database files (default ./sqlserver; read by stubs/System.Data.SqlClient)
//   ANDROID_REACHABLE addresses the phone's network reaches (host:port or host, comma-separated; default none: no
//                     network), e.g. the app's SQL server address, so that the app's reachability check passes
using System;
using System.Collections.Generic;

namespace AndroidHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string activity = null;
            var extras = new Dictionary<string, string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--activity" && i + 1 < args.Length) activity = args[++i];
                else if (args[i] == "--extra" && i + 1 < args.Length)
                {
                    var kv = args[++i];
                    int eq = kv.IndexOf('=');
                    if (eq <= 0) { Console.Error.WriteLine("--extra needs key=value: " + kv); return 2; }
                    extras[kv.Substring(0, eq)] = kv.Substring(eq + 1);
                }
                else
                {
                    Console.Error.WriteLine("usage: AndroidHost [--activity Full.Class.Name] [--extra key=value]... < commands");
                    Console.Error.WriteLine("commands: tap <id|text>, type <id> <text>, pick <id> <row>, pick <row>, back, key <Keycode>, menu, menu <title>, scan <code>, screen, wait <ms>");
                    return 2;
                }
            }
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            var phone = new Phone();
            try { phone.Start(activity, extras); }
            catch (ArgumentException e) { Console.Error.WriteLine(e.Message); return 2; }
            phone.Run(Console.In, Console.Out);
            return phone.Crashed ? 1 : 0;
        }
    }
}

// The start: does Android's part in starting the app. It boots a phone (stubs/Android), which starts
// the app's launcher activity, prints the first screen, then carries out one command a line from
// standard input and prints the screen after each, until quit or the end of input.
using System;
using System.Linq;
using SmartSchoolBus.Device;

namespace SmartSchoolBus.Launcher
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var at = Array.IndexOf(args, "--device");
            var deviceDir = at >= 0 && at + 1 < args.Length ? args[at + 1] : null;
            if (args.Any(a => a == "--help" || a == "-h"))
            {
                Console.WriteLine("dotnet run --project stubs/Launcher [-- --device DIR]");
                Console.WriteLine("commands: tap <name or text> | tap map <lat>,<lng> | type <name or placeholder> <text> | toggle <name>");
                Console.WriteLine("          date <name> <yyyy-MM-dd> | row <n> | back | answer <button> | wait [seconds] <text>");
                Console.WriteLine("          push <body> [Key=value ...] | tap-push <body> [Key=value ...] | offline | online | quit");
                return 0;
            }
            using (var phone = Phone.Start(deviceDir))
            {
                Console.WriteLine("device " + phone.DeviceDir);
                Console.WriteLine(phone.Screen);
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    if (line.Trim() == "quit")
                    {
                        break;
                    }
                    if (line.Trim().Length == 0)
                    {
                        continue;
                    }
                    Console.WriteLine(phone.Do(line));
                }
            }
            return 0;
        }
    }
}

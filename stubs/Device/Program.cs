// The phone as a console program: reads commands from standard input and prints the screen after each.
using System;
using System.IO;

namespace WelteFen.Device
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var dataDir = args.Length == 2 && args[0] == "--data"
                ? args[1]
                : Path.Combine(Path.GetTempPath(), "weltefen-phone-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            using (var phone = new Phone(dataDir))
            {
                Console.WriteLine(phone.Run("screen"));
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    if (line.Trim() == "")
                        continue;
                    Console.WriteLine("> " + line.Trim());
                    if (line.Trim() == "quit")
                        break;
                    Console.WriteLine(phone.Run(line));
                }
            }
            return 0;
        }
    }
}

// Stand-in for the phone: starts the stand-in server and the app, then takes console commands (see README).
using System;
using System.Linq;
using System.Text;

namespace DeviceHost
{
    /// <summary>
    /// Feeds each console line to Phone.Run after settling, until quit, end of input or
    /// Phone.Finished; errors print after "!".
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            if (!args.Contains("--no-server"))
                try { Server.ServerHost.Start(); } catch (Exception e) { Console.Error.WriteLine("server not started here: " + e.Message); }
            Phone.Start();
            string line;
            while (!Phone.Finished && (line = Console.ReadLine()) != null)
            {
                Phone.Settle();
                if (line.Trim() == "quit") break;
                Console.WriteLine("> " + line);
                try { var shown = Phone.Run(line); if (shown != null) Console.WriteLine(shown); }
                catch (Exception e) { Console.WriteLine("! " + (e.InnerException ?? e).Message); }
            }
            if (!Phone.Finished) Phone.Settle();
            return 0;
        }
    }
}

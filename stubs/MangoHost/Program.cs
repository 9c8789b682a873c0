// Stands in for the phone's screen and touch, on the console: prints each page and alert, and reads one touch a line (Phone.RunLineAsync).
using System;
using System.Threading.Tasks;

namespace MangoHost
{
    static class Program
    {
        /// <summary>
        /// Arguments (or MANGO_DATA, MANGO_PHOTO): the app-data folder and the photo the camera takes.
        /// </summary>
        static async Task Main(string[] args)
        {
            using (var phone = new Phone(Console.Out,
                args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("MANGO_DATA"),
                args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("MANGO_PHOTO")))
            {
                await phone.StartAsync();
                // An empty line touches nothing: it prints the first screen.
                await phone.RunLineAsync("");

                string line;
                while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                {
                    await phone.RunLineAsync(line);
                }
            }
        }
    }
}

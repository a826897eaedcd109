// The start: runs the app on the host and reads the user's commands, one a line, until quit.
using System;
using DairyDevelopmentApp.Host;

using (var host = new PhoneHost())
{
    Console.WriteLine(host.Screen());
    Console.WriteLine();
    string line;
    while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
    {
        if (line.Trim().Length > 0)
        {
            Console.WriteLine(host.Run(line));
            Console.WriteLine();
        }
    }
}

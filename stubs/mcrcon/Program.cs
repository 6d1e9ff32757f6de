// Replacement for the mcrcon RCON client program, which no registry serves. Takes the arguments
// as FentaTro passes them, [-c] -H host -P port -p password command..., logs in over the Source
// RCON protocol (through the CoreRCON package), sends each remaining argument as one command and
// prints each reply on standard output. A refused connection or password is reported on standard
// error, with nothing on standard output, and a non-zero exit code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using CoreRCON;

internal static class Program
{
    private static async Task<int> Main(string[] args)
    {
        string host = null, port = null, password = "";
        var commands = new List<string>();
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "-c")
                continue; // no colours: the replies are printed plain anyway
            if (args[i] == "-H" && i + 1 < args.Length)
                host = args[++i];
            else if (args[i] == "-P" && i + 1 < args.Length)
                port = args[++i];
            else if (args[i] == "-p" && i + 1 < args.Length)
                password = args[++i];
            else
                commands.Add(args[i]);
        }

        if (host == null || !ushort.TryParse(port, out ushort portNumber))
        {
            Console.Error.WriteLine("Usage: mcrcon [-c] -H host -P port -p password command...");
            return 2;
        }

        try
        {
            var addresses = await Dns.GetHostAddressesAsync(host);
            var address = addresses.FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork) ?? addresses[0];
            using (var rcon = new RCON(address, portNumber, password))
            {
                await rcon.ConnectAsync();
                foreach (string command in commands)
                    Console.WriteLine(await rcon.SendCommandAsync(command));
            }
            return 0;
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine($"Connection to {host}:{port} failed: {ex.Message}");
            return 1;
        }
    }
}

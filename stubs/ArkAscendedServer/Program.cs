// Plain stand-in for the game server's RCON side; the game server itself is not rebuilt.
// Usage: ArkAscendedServer <path to the profile's GameUserSettings.ini>
// Reads [ServerSettings] RCONPort and ServerAdminPassword from that ini, listens on 127.0.0.1 at
// that port and answers Source RCON commands from its own state, writing each command it gets on
// standard output. Its connected players come from players.txt beside the ini, one "name, id" a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using FentaTro.Resources;

/// <summary>
/// Each accepted connection is served on its own task, reading packets until the client closes, and
/// the first Auth packet decides whether later ExecCommand packets get answered. A wrong password
/// is answered with id -1 and the connection is dropped. Commands run under a lock on the shared
/// player list so that concurrent clients see consistent kicks and bans. The doexit command ends
/// the whole process once its reply has been sent.
/// </summary>
internal static class Program
{
    private const int ResponseValue = 0, ExecCommand = 2, AuthResponse = 2, Auth = 3;

    private static readonly List<(string Name, string Id)> players = new List<(string, string)>();
    private static readonly HashSet<string> banned = new HashSet<string>();
    private static string password;

    private static async Task Main(string[] args)
    {
        var ini = new IniFile(File.ReadAllText(args[0]));
        int port = int.Parse(ini.GetValue("ServerSettings", "RCONPort"));
        password = ini.GetValue("ServerSettings", "ServerAdminPassword");

        string playersFile = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(args[0])), "players.txt");
        if (File.Exists(playersFile))
            foreach (string line in File.ReadAllLines(playersFile).Where(l => l.Contains(',')))
                players.Add((line.Substring(0, line.LastIndexOf(',')).Trim(), line.Substring(line.LastIndexOf(',') + 1).Trim()));

        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"RCON listening on 127.0.0.1:{port}");
        while (true)
        {
            var client = await listener.AcceptTcpClientAsync();
            _ = Task.Run(() => ServeAsync(client));
        }
    }

    private static async Task ServeAsync(TcpClient client)
    {
        bool exit = false;
        using (client)
        using (var stream = client.GetStream())
        {
            bool authenticated = false;
            while (!exit)
            {
                var packet = await ReadPacketAsync(stream);
                if (packet == null)
                    break;
                var (id, type, body) = packet.Value;
                if (type == Auth)
                {
                    authenticated = body == password;
                    await WritePacketAsync(stream, authenticated ? id : -1, AuthResponse, "");
                    if (!authenticated)
                        break;
                }
                else if (type == ExecCommand && authenticated)
                {
                    Console.WriteLine($"RCON command: {body}");
                    string reply;
                    lock (players)
                        reply = Execute(body, out exit);
                    await WritePacketAsync(stream, id, ResponseValue, reply);
                }
            }
        }
        if (exit)
            Environment.Exit(0);
    }

    private static string Execute(string commandLine, out bool exit)
    {
        string[] words = commandLine.Trim().Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0].ToLowerInvariant() : "";
        string argument = words.Length > 1 ? words[1].Trim() : "";
        exit = command == "doexit";
        switch (command)
        {
            case "listplayers":
                return players.Count == 0
                    ? "No Players Connected"
                    : string.Join("\n", players.Select((p, i) => $"{i}. {p.Name}, {p.Id}"));
            case "kickplayer":
                return players.RemoveAll(p => p.Id == argument) > 0 ? $"Kicked {argument}" : $"No player {argument} connected";
            case "banplayer":
                players.RemoveAll(p => p.Id == argument);
                banned.Add(argument);
                return $"Banned {argument}";
            case "unbanplayer":
                return banned.Remove(argument) ? $"Unbanned {argument}" : $"{argument} is not banned";
            // This stub only returns the reply text and writes nothing to disk, unlike the real
            // server, which saves its world on this command.
            case "saveworld":
                return "World Saved";
            case "destroywilddinos":
                return "All Wild Dinos Destroyed";
            case "doexit":
                return "Exiting...";
            default:
                return "Server received, But no response!!";
        }
    }

    // A Source RCON packet: int32 size, then int32 id, int32 type, a null-terminated body and one
    // more null byte, all little-endian.
    private static async Task<(int Id, int Type, string Body)?> ReadPacketAsync(Stream stream)
    {
        byte[] sizeBytes = await ReadExactlyAsync(stream, 4);
        if (sizeBytes == null)
            return null;
        byte[] data = await ReadExactlyAsync(stream, BitConverter.ToInt32(sizeBytes, 0));
        if (data == null)
            return null;
        return (BitConverter.ToInt32(data, 0), BitConverter.ToInt32(data, 4), Encoding.UTF8.GetString(data, 8, data.Length - 10));
    }

    private static async Task<byte[]> ReadExactlyAsync(Stream stream, int count)
    {
        var buffer = new byte[count];
        for (int read = 0; read < count;)
        {
            int n = await stream.ReadAsync(buffer, read, count - read);
            if (n == 0)
                return null;
            read += n;
        }
        return buffer;
    }

    private static async Task WritePacketAsync(Stream stream, int id, int type, string body)
    {
        byte[] bodyBytes = Encoding.UTF8.GetBytes(body);
        var packet = new MemoryStream();
        var writer = new BinaryWriter(packet);
        writer.Write(bodyBytes.Length + 10);
        writer.Write(id);
        writer.Write(type);
        writer.Write(bodyBytes);
        writer.Write((short)0);
        await stream.WriteAsync(packet.ToArray(), 0, (int)packet.Length);
        await stream.FlushAsync();
    }
}

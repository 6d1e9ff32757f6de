/*
 * Discord command handlers that check each request against one configured role and then forward it
 * to a single discordRCON instance. The role ID is read from profile.ini in the constructor. Every
 * handler checks that the caller is a guild member holding that role, calls the matching send
 * method with the given profile name, and posts either the tool's output or a fixed no-response
 * message. discordRCON keeps connection details in fields between fetch and execute, so every
 * handler in this module works through that one set of fields.
 */
using FentaTro.bot.rcon;
using FentaTro.Resources;
using DSharpPlus.CommandsNext;
using DSharpPlus.CommandsNext.Attributes;
using DSharpPlus.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace FentaTro.commands
{
    class RconCommands : BaseCommandModule
    {
        

        /// <summary>
        /// Stays 0 when profile.ini is missing or RoleID cannot be parsed. In that case only a role
        /// whose ID is 0 would pass the checks.
        /// </summary>
        private ulong serverroleID;

        /// <summary>
        /// Created with the module. All commands here use this one instance and its connection
        /// fields.
        /// </summary>
        private discordRCON discordRCON = new discordRCON();


        /// <summary>
        /// This method initializes a new instance of the RconCommands class
        /// </summary>
        public RconCommands() 
        {
            // Blocks until the role is loaded so the checks never see an unset value.
            // FetchRoleIdAsync contains no await, so it finishes synchronously anyway.
            FetchRoleIdAsync().Wait();
        }

        /// <summary>
        /// This method fetches the allowed role ID from the profile.ini file asynchronously
        /// </summary>
        /// <returns>The role ID.</returns>
        public async Task<ulong> FetchRoleIdAsync()
        {
            Console.WriteLine("Start FetchRoleIdAsync");
            var App_root = AppDomain.CurrentDomain.BaseDirectory;
            var ProfileIniPath = System.IO.Path.Combine(App_root, $"profile.ini");
            // Reset first so a failed read leaves 0 rather than an older ID.
            serverroleID = 0;
            if (System.IO.File.Exists(ProfileIniPath))
            {
                try
                {
                    
                    var iniFile = new IniFile(System.IO.File.ReadAllText(ProfileIniPath));
                    // ulong.Parse throws on a missing or non-numeric value. The catch logs it and
                    // the 0 stays in place.
                    serverroleID = ulong.Parse(iniFile.GetValue("DiscordSettings", "RoleID"));
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error parsing RoleID: " + ex.Message);
                }
            }
            else
            {
                Console.WriteLine("Error: Profile.ini File does not Exist");
            }

            Console.WriteLine($"End FetchRoleIdAsync. serverroleID: {serverroleID}");
            return serverroleID;
        }


        /// <summary>
        /// This method executes the ListPlayers command asynchronously
        /// </summary>
        /// <param name="ctx">The context of the command</param>
        /// <returns></returns>
        [Command("listplayers")]
        public async Task ListPlayersEmbed(CommandContext ctx, string serverName)
        {
            var member = ctx.Member;

            // Logs the caller's role IDs so they can be compared with RoleID. A null member logs
            // an empty list.
            Console.WriteLine("User Roles: " + string.Join(", ", member?.Roles.Select(role => role.Id) ?? Enumerable.Empty<ulong>()));
            
            // Check if the user has any of the allowed roles
            if (member == null || !member.Roles.Any(role => role.Id == serverroleID))
            {
                // Member is null outside a guild, such as in a DM, so a command sent by DM always
                // ends here even though DMs are enabled.
                await ctx.Channel.SendMessageAsync("You do not have permission to use this command");
                return;
            }
            // Send the RCON command to the server
            string response = await discordRCON.sendListPlayersDiscordRCON(serverName);

            // Empty output covers both a process that failed to start and a tool that printed
            // nothing.
            if (string.IsNullOrEmpty(response))
            {
                // Handle case where no response is received
                await ctx.Channel.SendMessageAsync("No response from the RCON command.\n Please Check your Profile name an check the server status.");
            }
            else
            {

                Console.WriteLine("Sending Command");

                // The raw tool output becomes the embed description, shown under the profile name.
                var messageBuilder = new DiscordMessageBuilder()
                .AddEmbed(new DiscordEmbedBuilder()
                .WithTitle("List Of Players On Server")
                .WithDescription($"Players On {serverName}:\n {response} ")); 
                
                await ctx.Channel.SendMessageAsync(messageBuilder);
            }

        }  


        /// <summary>
        ///  This method executes the KickPlayer command asynchronously
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="playerID"></param>
        /// <param name="serverName"></param>
        /// <returns></returns>
        [Command("kick")]
        public async Task KickPlayer(CommandContext ctx, string playerID, string serverName)
        {
            var member = ctx.Member;

            // Check if the user has any of the allowed roles
            if (member == null || !member.Roles.Any(role => role.Id == serverroleID))
            {
                await ctx.Channel.SendMessageAsync("You do not have permission to use this command");
                return;
            }
            // The announcement is posted before the RCON call, so the user always gets this
            // message and then a result message.
            await ctx.Channel.SendMessageAsync("```Atempting to kick player: " + playerID +"```");
            // Send the KICK command to the server
            string response = await discordRCON.sendKickPlayerDiscordRCON(playerID, serverName);

            if (string.IsNullOrEmpty(response))
            {
                // Handle case where no response is received
                await ctx.Channel.SendMessageAsync("No response from the RCON command.\n Please Check your Profile name an check the server status.");
            }
            else
            {

                Console.WriteLine("Sending Command");

                // The output is wrapped in a code block so its spacing and line breaks display as
                // printed.
                await ctx.Channel.SendMessageAsync("```Response: " + response + "```");
            }

        }


        /// <summary>
        /// This method executes the BanPlayer command asynchronously
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="playerID"></param>
        /// <param name="serverName"></param>
        /// <returns></returns>
        [Command("ban")]
        public async Task BanPlayer(CommandContext ctx, string playerID, string serverName)
        {
            var member = ctx.Member;

            // Check if the user has any of the allowed roles
            if (member == null || !member.Roles.Any(role => role.Id == serverroleID))
            {
                await ctx.Channel.SendMessageAsync("You do not have permission to use this command");
                return;
            }
            // Same flow as kick: announce, send BanPlayer with the given ID, then report the
            // output.
            await ctx.Channel.SendMessageAsync("```Atempting to Ban player: " + playerID + "```");
            // Send the BAN command to the server
            string response = await discordRCON.sendBanPlayerDiscordRCON(playerID, serverName);

            if (string.IsNullOrEmpty(response))
            {
                // Handle case where no response is received
                await ctx.Channel.SendMessageAsync("No response from the RCON command.\n Please Check your Profile name an check the server status.");
            }
            else
            {

                Console.WriteLine("Sending Command");

                await ctx.Channel.SendMessageAsync("```Response: " + response +"```" );
            }

        }


        /// <summary>
        /// This method executes the unBanPlayer command asynchronously
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="playerID"></param>
        /// <param name="serverName"></param>
        /// <returns></returns>
        [Command("unban")]
        public async Task unBanPlayer(CommandContext ctx, string playerID, string serverName)
        {
            var member = ctx.Member;

            // Check if the user has any of the allowed roles
            if (member == null || !member.Roles.Any(role => role.Id == serverroleID))
            {
                await ctx.Channel.SendMessageAsync("You do not have permission to use this command");
                return;
            }
            // Same flow as ban, but sends UnbanPlayer with the given ID.
            await ctx.Channel.SendMessageAsync("```Atempting to Un-Ban player: " + playerID + "```");
            // Send the unBAN command to the server
            string response = await discordRCON.sendUnBanPlayerDiscordRCON(playerID, serverName);

            if (string.IsNullOrEmpty(response))
            {
                // Handle case where no response is received
                await ctx.Channel.SendMessageAsync("No response from the RCON command.\n Please Check your Profile name an check the server status.");
            }
            else
            {

                Console.WriteLine("Sending Command");

                await ctx.Channel.SendMessageAsync("```Response: " + response + "```");
            }

        }

        /// <summary>
        /// This method executes the SaveWorld command to save the world asynchronously
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="serverName"></param>
        /// <returns></returns>
        [Command("saveworld")]
        public async Task saveWorld(CommandContext ctx, string serverName)
        {
            var member = ctx.Member;

            // Check if the user has any of the allowed roles
            if (member == null || !member.Roles.Any(role => role.Id == serverroleID))
            {
                // Every handler repeats this role check before any RCON work; a refused call never
                // reaches discordRCON.
                await ctx.Channel.SendMessageAsync("You do not have permission to use this command");
                return;
            }

            // Send the SaveWorld command to the server
            string response = await discordRCON.sendWorldSaveDiscordRCON(serverName);

            if (string.IsNullOrEmpty(response))
            {
                // Handle case where no response is received
                await ctx.Channel.SendMessageAsync("No response from the RCON command.\n Please Check your Profile name an check the server status.");
            }
            else
            {

                Console.WriteLine("Sending Command");

                await ctx.Channel.SendMessageAsync("```Response: " + response + "```");
            }

        }

        /// <summary>
        /// This method executes the DinoWipe command asynchronously
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="serverName"></param>
        /// <returns></returns>
        [Command("dinowipe")]
        public async Task dinowipe(CommandContext ctx, string serverName)
        {
            // No announcement precedes this call; only the result is posted.
            var member = ctx.Member;

            // Check if the user has any of the allowed roles
            if (member == null || !member.Roles.Any(role => role.Id == serverroleID))
            {
                await ctx.Channel.SendMessageAsync("You do not have permission to use this command");
                return;
            }
            // Send the DinoWipe command to the server
            string response = await discordRCON.sendDinoWipeDiscordRCON(serverName);

            if (string.IsNullOrEmpty(response))
            {
                // Handle case where no response is received
                await ctx.Channel.SendMessageAsync("No response from the RCON command.\n Please Check your Profile name an check the server status.");
            }
            else
            {

                Console.WriteLine("Sending Command");

                await ctx.Channel.SendMessageAsync("```Response: " + response + "```");
            }

        }


        /// <summary>
        /// This method executes a custom command asynchronously
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="customCommand"></param>
        /// <param name="serverName"></param>
        /// <returns></returns>
        [Command("rcon")]
        public async Task customCommand(CommandContext ctx, string customCommand, string serverName)
        {
            // customCommand is sent verbatim as the RCON text. A command containing spaces must be
            // quoted in Discord, or its second word is taken as serverName.
            var member = ctx.Member;

            // Check if the user has any of the allowed roles
            if (member == null || !member.Roles.Any(role => role.Id == serverroleID))
            {
                await ctx.Channel.SendMessageAsync("You do not have permission to use this command");
                return;
            }

            // Send the custom command to the server
            string response = await discordRCON.sendCustomCommandDiscordRCON(customCommand, serverName);

            if (string.IsNullOrEmpty(response))
            {
                // Handle case where no response is received
                await ctx.Channel.SendMessageAsync("No response from the RCON command.\n Please Check your Profile name an check the server status.");
            }
            else
            {

                Console.WriteLine("Sending Command");

                await ctx.Channel.SendMessageAsync("```Response: " + response + "```");
            }

        }


        /// <summary>
        /// This method executes the stop server command asynchronously
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="serverName"></param>
        /// <returns></returns>
        [Command("stopserver")]
        public async Task stopserver(CommandContext ctx, string serverName)
        {
            // Sends DoExit to the chosen profile's server and posts whatever the tool prints in
            // reply.
            var member = ctx.Member;

            // Check if the user has any of the allowed roles
            if (member == null || !member.Roles.Any(role => role.Id == serverroleID))
            {
                await ctx.Channel.SendMessageAsync("You do not have permission to use this command");
                return;
            }

            // Send the Stop Server command to the server
            string response = await discordRCON.sendStopServerCommand(serverName);

            if (string.IsNullOrEmpty(response))
            {
                // Handle case where no response is received
                await ctx.Channel.SendMessageAsync("No response from the RCON command.\n Please Check your Profile name an check the server status.");
            }
            else
            {

                Console.WriteLine("Sending Command");

                await ctx.Channel.SendMessageAsync("```Response: " + response + "```");
            }

        }
    }
}

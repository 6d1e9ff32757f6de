/*
 * Answers the help command with two embeds, each sent as its own message to the invoking channel.
 * The first lists the RCON commands and their argument order; the second lists server commands.
 * For kick, ban and unban, the player ID comes before the profile name, and the single quotes mark
 * each argument.
 */
using System.Threading.Tasks;
using DSharpPlus.CommandsNext;
using DSharpPlus.CommandsNext.Attributes;
using DSharpPlus.Entities;

namespace FentaTro.commands
{
    class helpCommands : BaseCommandModule
    {

        [Command("help")]
        public async Task HelpCommand(CommandContext ctx)
        {
            
            var embed = new DiscordEmbedBuilder()
            .WithTitle("RCON Commands:")
            .WithDescription("asam!rcon 'YourServerProfile' 'YOURCOMMAND'\n" +
            "asam!listplayers 'YourServerProfile' \n" +
            " asam!kick 'userIDtoken' 'YourServerProfile'\n" + 
            "asam!ban 'userIDtoken' 'YourServerProfile'\n" +
            "asam!unban 'userIDtoken' 'YourServerProfile'\n" +
            "asam!saveworld 'YourServerProfile'\n" +
            "asam!dinowipe 'YourServerProfile'\n" +
            "asam!stopserver 'YourServerProfile'");
            var message = new DiscordMessageBuilder()
                .AddEmbed(embed);


            var embed2 = new DiscordEmbedBuilder()
            .WithTitle("Server Commands: ")
            .WithDescription("asam!startserver 'YourServerProfile'\n" +
            " asam!backupserver 'YourServerProfile'\n" +
            " asam!updateserver 'YourServerProfile'");
            var message2 = new DiscordMessageBuilder()
                .AddEmbed(embed2);

            // The RCON list goes first. The second message is sent only after the first send has
            // completed.
            await ctx.Channel.SendMessageAsync(message);
            
            await ctx.Channel.SendMessageAsync(message2);


        }
    }
}

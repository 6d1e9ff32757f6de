/*
 * Two Discord text commands for DSharpPlus CommandsNext: "test" greets the caller and "add"
 * replies with the sum of two integer arguments.
 */
using DSharpPlus.CommandsNext;
using DSharpPlus.CommandsNext.Attributes;
using System;
using System.Threading.Tasks;

namespace FentaTro.commands
{
    public class TestCommands : BaseCommandModule
    {
        [Command("test")]
        public async Task MyFirstCommand(CommandContext ctx)
        {
            // No separator is added, so the username directly follows "Hello".
            await ctx.Channel.SendMessageAsync("Hello" + ctx.User.Username);
        }

        [Command ("add")]
        public async Task Add(CommandContext ctx, int number1, int number2)
        {
            int total = number1 + number2;
            await ctx.Channel.SendMessageAsync($"{ctx.User.Username} The Total Sum: {number1} + {number2}" + $"= {total}");
        }
    }
}

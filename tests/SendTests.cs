using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Activities.CreateTelegramButtons;
using Activities.SendTelegramMessageWithButtons;
using TelegramBotApi;
using Xunit;

public class SendTests : IDisposable
{
    const string Token = "123:test";
    readonly BotApiServer server;

    public SendTests()
    {
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        var port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        server = new BotApiServer(Token, $"http://127.0.0.1:{port}/");
        Environment.SetEnvironmentVariable("TELEGRAM_BOT_API_URL", $"http://127.0.0.1:{port}");
    }

    public void Dispose() => server.Dispose();

    static SendTelegramMessageWithButtons Send(int replyMessageId, params string[] names)
    {
        var buttons = new CreateTelegramButtons { ButtonsName = names.ToList(), CountInLine = 2 };
        buttons.Execute(null);
        var send = new SendTelegramMessageWithButtons
        {
            Token = Token, ChatId = 42, ReplyMessageId = replyMessageId, Message = "Выберите", ReplyKeyboard = buttons.KeyboardButton
        };
        send.Execute(null);
        return send;
    }

    [Fact]
    public void MessageArrivesWithItsKeyboard()
    {
        Assert.Null(Send(0, "a", "b", "c").Error);
        var message = Assert.Single(server.Messages);
        Assert.Equal(42, message.ChatId);
        Assert.Equal("Выберите", message.Text);
        Assert.Equal(new[] { new[] { "a", "b" }, new[] { "c" } }, message.Keyboard);
    }

    [Fact]
    public void ReplyToUnsentMessageGivesError()
    {
        // Chat 42 has no messages yet, so a reply to id 5 is rejected and nothing is stored.
        Assert.StartsWith("Bad Request: message to be replied not found", Send(5, "a").Error);
        Assert.Empty(server.Messages);
    }
}

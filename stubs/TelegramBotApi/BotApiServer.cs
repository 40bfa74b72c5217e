// Stand-in for the Telegram Bot API server, which cannot be reached from here: a small HTTP server
// that knows one bot token, answers the sendMessage and close methods as that server does, and
// keeps the messages it was sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace TelegramBotApi
{
    public class BotApiServer : IDisposable
    {
        public class SentMessage
        {
            public long ChatId;
            public int MessageId;
            public string Text;
            public string[][] Keyboard;
        }

        private readonly string token;
        private readonly HttpListener listener = new HttpListener();

        public List<SentMessage> Messages { get; } = new List<SentMessage>();

        public BotApiServer(string token, string prefix)
        {
            this.token = token;
            listener.Prefixes.Add(prefix);
            listener.Start();
            Task.Run(Serve);
        }

        public static void Main(string[] args)
        {
            var address = args.Length > 1 ? args[1] : "http://127.0.0.1:8081/";
            new BotApiServer(args[0], address);
            Console.WriteLine("Bot API stand-in at " + address + ", Ctrl+C stops it");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Dispose() => listener.Close();

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();
                var parts = context.Request.Url.AbsolutePath.Split('/');
                var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                var (code, description, result) = parts.Length != 3 || parts[1] != "bot" + token ? (401, "Unauthorized", null)
                    : parts[2] == "sendMessage" ? SendMessage(JsonDocument.Parse(body).RootElement)
                    : parts[2] == "close" ? (200, null, true)
                    : (404, "Not Found", (object)null);
                var json = code == 200 ? JsonSerializer.Serialize(new { ok = true, result })
                    : JsonSerializer.Serialize(new { ok = false, error_code = code, description });
                var bytes = Encoding.UTF8.GetBytes(json);
                context.Response.StatusCode = code;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private (int, string, object) SendMessage(JsonElement request)
        {
            var chatId = request.GetProperty("chat_id").GetInt64();
            var text = request.TryGetProperty("text", out var value) ? value.GetString() : "";
            if (string.IsNullOrEmpty(text))
                return (400, "Bad Request: message text is empty", null);
            lock (Messages)
            {
                var chat = Messages.Where(m => m.ChatId == chatId).ToList();
                if (request.TryGetProperty("reply_parameters", out var reply)
                    && reply.GetProperty("message_id").GetInt32() is var replyTo
                    && replyTo > 0 && !chat.Any(m => m.MessageId == replyTo))
                    return (400, "Bad Request: message to be replied not found", null);
                // The stub reads only the keyboard field of reply_markup, while the real server
                // also accepts inline keyboards and other markup.
                var keyboard = request.TryGetProperty("reply_markup", out var markup)
                    ? markup.GetProperty("keyboard").EnumerateArray()
                        .Select(row => row.EnumerateArray().Select(b => b.GetProperty("text").GetString()).ToArray()).ToArray()
                    : new string[0][];
                // Ids here count from one within each chat, and only messages sent to this stub
                // can be replied to. The real server also lets a reply target messages that users
                // wrote.
                var message = new SentMessage { ChatId = chatId, MessageId = chat.Count + 1, Text = text, Keyboard = keyboard };
                Messages.Add(message);
                Console.WriteLine($"chat {chatId}: {text} [{string.Join(" / ", keyboard.Select(r => string.Join(" | ", r)))}]");
                // This reply is smaller than the real Message object: it has no sender, and the
                // chat type is fixed as "private" whatever the chat is.
                return (200, null, new
                {
                    message_id = message.MessageId,
                    date = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                    chat = new { id = chatId, type = "private" },
                    text
                });
            }
        }
    }
}

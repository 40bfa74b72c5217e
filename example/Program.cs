// The host's part for a try from the command line: create an activity, set its inputs, call
// Execute(null) and print its outputs.
using System;
using System.Linq;
using Activities.CreateTelegramButtons;
using Activities.QRCodeReader;
using Activities.QRGenerator;
using Activities.SendTelegramMessageWithButtons;

class Program
{
    static int Main(string[] args)
    {
        string error;
        // The first argument picks the command, and each case also checks the argument count. A
        // wrong count or an unknown command falls to the usage text and exit code 2.
        switch (args.FirstOrDefault())
        {
            // With three arguments the generator keeps its own size; with five, int.Parse reads
            // the width and height and throws on text that is not a number.
            case "qr-generate" when args.Length == 3 || args.Length == 5:
                var generator = new QRGenerator { SavePath = args[1], Text = args[2] };
                if (args.Length == 5)
                {
                    generator._Width = int.Parse(args[3]);
                    generator._Height = int.Parse(args[4]);
                }
                generator.Execute(null);
                error = generator.Error;
                break;
            case "qr-read" when args.Length == 2:
                var reader = new GetPixMasterToken { QRCodePath = args[1] };
                reader.Execute(null);
                // Text is printed even when Error is set.
                Console.WriteLine(reader.Text);
                error = reader.Error;
                break;
            case "buttons" when args.Length >= 3:
                var buttons = new CreateTelegramButtons { CountInLine = int.Parse(args[1]), ButtonsName = args.Skip(2).ToList() };
                buttons.Execute(null);
                // KeyboardButton can be null, for example when the row count is under one, so an
                // empty array stands in and no rows are printed.
                foreach (var row in buttons.KeyboardButton ?? new Telegram.Bot.Types.ReplyMarkups.KeyboardButton[0][])
                    Console.WriteLine(string.Join(" | ", row.Select(b => b.Text)));
                error = buttons.Error;
                break;
            case "send" when args.Length >= 7:
                // The keyboard is built first, and its result goes into ReplyKeyboard even when it
                // is null.
                var keyboard = new CreateTelegramButtons { CountInLine = int.Parse(args[5]), ButtonsName = args.Skip(6).ToList() };
                keyboard.Execute(null);
                var send = new SendTelegramMessageWithButtons
                {
                    Token = args[1],
                    ChatId = long.Parse(args[2]),
                    ReplyMessageId = int.Parse(args[3]),
                    Message = args[4],
                    ReplyKeyboard = keyboard.KeyboardButton
                };
                send.Execute(null);
                // The send runs even after a keyboard error. The keyboard error is reported ahead
                // of any send error.
                error = keyboard.Error ?? send.Error;
                break;
            default:
                Console.Error.WriteLine("usage: qr-generate <savePath> <text> [<width> <height>]\n" +
                    "       qr-read <path>\n       buttons <countInLine> <name>...\n" +
                    "       send <token> <chatId> <replyMessageId> <message> <countInLine> <name>...");
                return 2;
        }
        // Exit code 0 means success, 1 means an activity reported an error, and 2 means a usage
        // error.
        if (error == null)
            return 0;
        Console.Error.WriteLine("Error: " + error);
        return 1;
    }
}

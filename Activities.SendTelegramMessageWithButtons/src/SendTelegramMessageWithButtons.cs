/*
 * Sends a text message with a reply keyboard to a Telegram chat as a workflow activity. Execute
 * turns ReplyKeyboard into markup, then blocks on SendMessage, which builds a client from Token
 * and the URL in TELEGRAM_BOT_API_URL, sends the message and calls Close. Exceptions are appended
 * to Error instead of propagating.
 */
using Telegram.Bot.Types.ReplyMarkups;
using BR.Core;
using BR.Core.Attributes;
using System.Threading.Tasks;
using Telegram.Bot;

namespace Activities.SendTelegramMessageWithButtons
{
    [ScreenName("Отправить сообщение с Reply-кнопками")]
    [Representation("Отправляет в чат сообщение, прикрепляя клавиатуру ответов")]
    [Path("ZallaNor_SPB.Telegram")]
    [Icon("pack://application:,,,/Activities.CreateTelegramButtons;component/Icon.png")]
    public class SendTelegramMessageWithButtons : Activity
    {
        /// <summary>
        /// Each inner array is one row of buttons, with rows shown top to bottom.
        /// </summary>
        [ScreenName("Пользовательская клавиатура ответов")]
        [Description("Клавиатура, которая будет прикреплена к сообщению")]
        [IsRequired(true)]
        public KeyboardButton[][] ReplyKeyboard { get; set; }

        [ScreenName("Telegram-токен")]
        [Description("Telegram-токен")]
        [IsRequired(true)]
        public string Token { get; set; }

        /// <summary>
        /// Not marked required, so an unset value stays 0.
        /// </summary>
        [ScreenName("ChatID")]
        [Description("Чат, в который нужно отправить сообщение")]
        public long ChatId { get; set; }

        /// <summary>
        /// Left unset, this stays 0 and is still passed as replyParameters.
        /// </summary>
        [ScreenName("Ответ на сообщение")]
        [Description("Нужно указать messageId, на который требуется ответить")]
        public int ReplyMessageId { get; set; }

        [ScreenName("Сообщение")]
        [Description("Текст сообщения")]
        [IsRequired(true)]
        public string Message { get; set; }

        [ScreenName("Ошибка")]
        [Description("Текст ошибки")]
        [IsOut(true)]
        public string Error { get; set; }

        public override void Execute(int? optionID)
        {
            try
            {
                // ResizeKeyboard fits the keyboard height to its buttons, and OneTimeKeyboard
                // hides it after one press.
                var keyboardMarkup = new ReplyKeyboardMarkup(ReplyKeyboard)
                {
                    ResizeKeyboard = true,
                    OneTimeKeyboard = true
                };

                // Execute is synchronous, so it blocks on the task. GetResult rethrows the
                // original exception rather than an AggregateException.
                SendMessage(ChatId, Message, keyboardMarkup, ReplyMessageId, Token).GetAwaiter().GetResult();
            }
            catch(System.Exception ex)
            {
                // Because of +=, text from an earlier failure on the same instance is kept ahead
                // of the new entry.
                Error += ex.Message + "\n\n" + ex.StackTrace + "\n\n" + ex.Source;
            }
        }

        private static async Task SendMessage(long ChatId, string Message, ReplyKeyboardMarkup keyboardMarkup,
            int ReplyMessageId, string Token)
        {
            // A new client is created on every call.
            var bot = new TelegramBotClient(new TelegramBotClientOptions(Token,
                System.Environment.GetEnvironmentVariable("TELEGRAM_BOT_API_URL")));
            await bot.SendMessage(ChatId, Message, replyMarkup: keyboardMarkup,
                replyParameters: ReplyMessageId);
            
            // Only reached when the send succeeds.
            await bot.Close();
        }
    }
}

/*
 * Splits a list of button labels into rows of Telegram reply-keyboard buttons. Execute reads
 * ButtonsName and CountInLine and sets KeyboardButton to a jagged array whose rows hold
 * CountInLine buttons, with a shorter final row if needed. On any exception it appends details to
 * Error instead of throwing.
 */
using BR.Core;
using BR.Core.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using Telegram.Bot.Types;
using Telegram.Bot.Types.ReplyMarkups;

namespace Activities.CreateTelegramButtons
{
    [ScreenName("Сформировать ReplyButtons")]
    [Representation("На основании входящей коллекции формирует массив Reply-кнопок")]
    [Path("ZallaNor_SPB.Telegram")]
    [Icon("pack://application:,,,/Activities.CreateTelegramButtons;component/Icon.png")]
    public class CreateTelegramButtons : Activity
    {
        [ScreenName("Наименования кнопок")]
        [Description("Список наименований, на основании которого будут сформированы кнопки.")]
        [IsRequired(true)]
        public List<string> ButtonsName { get; set; }


        [ScreenName("Кнопок в ряду")]
        [Description("Установить количество элементов в одном ряду")]
        [IsRequired(true)]
        public int CountInLine { get; set; } = 2;


        [ScreenName("Пользовательская клавиатура")]
        [Description("Пользовательская клавиатура ответов")]
        [IsOut(true)]
        public KeyboardButton[][] KeyboardButton { get; set; }


        [ScreenName("Ошибка")]
        [Description("Текст ошибки")]
        [IsOut(true)]
        public string Error { get; set; }

        public override void Execute(int? optionID)
        {
            try
            {
                // Values below one would divide by zero or give a negative array size, so they are
                // rejected; the catch then leaves KeyboardButton unset.
                if (CountInLine < 1)
                    throw new Exception("Количество кнопок в ряду не может быть меньше единицы!");
                // Row count is the ceiling of labels over CountInLine: 5 labels at 2 per row gives
                // 2, then 3 after the remainder check. An empty list gives an empty array.
                int count = ButtonsName.Count / CountInLine;
                if (ButtonsName.Count % CountInLine > 0) count++;
                var rows = new KeyboardButton[count][];
                int rowIndex = 0;
                int inLine = 0;
                // Counts labels not yet placed, including the current one, and is used to size the
                // final row.
                int length = ButtonsName.Count;
                var line = new KeyboardButton[CountInLine];
                foreach (var item in ButtonsName)
                {
                    // A full row is stored only when the next label arrives. The new row gets
                    // min(CountInLine, remaining) slots, so 5 labels at 2 per row give a third row
                    // of length 1.
                    if (inLine == CountInLine)
                    {
                        rows[rowIndex] = line;
                        rowIndex++; inLine = 0;
                        int lineLength = CountInLine;
                        if (length < CountInLine)
                            lineLength = length;
                        line = new KeyboardButton[lineLength];
                    }
                    line[inLine] = new KeyboardButton(item);
                    inLine++;
                    // The last row never fills up and reaches the store above, so it is stored
                    // when the label equals the list's final one.
                    if (ButtonsName.Last() == item)
                        rows[rowIndex] = line;
                    length--;
                }
                KeyboardButton = rows;
            }
            catch (Exception ex)
            {
                // Appends rather than replaces, so text from earlier runs stays in Error.
                Error += ex.Message + "\n\n" + ex.StackTrace + "\n\n" + ex.Source;
            }
        }
    }
}

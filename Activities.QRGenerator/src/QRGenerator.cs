/*
 * Encodes the Text property into a QR code of the requested pixel size and saves it as an image
 * file at SavePath, as one activity step. Execute builds a ZXing bit matrix with a UTF-8
 * character-set hint, renders it to a bitmap and writes that to disk. Any exception is caught and
 * reported through the Error output instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net.Http;
using BR.Core;
using BR.Core.Attributes;
using ZXing;
using ZXing.QrCode;
using System.IO;

namespace Activities.QRGenerator
{
    [ScreenName("Сгенерировать QR-код на основании текста")]
    [Representation("Сгенерировать QR-код на основании текста")]
    [Path("ZallaNor_SPB.QR-code")]
    [Icon("pack://application:,,,/Activities.QRGenerator;component/Icon.png")]
    public class QRGenerator : Activity
    {
        private static readonly HttpClient client = new HttpClient();

        [ScreenName("Путь сохранения")]
        [Description("Полный путь, включая расширение")]
        [IsRequired(true)]
        [IsFilePathChooser(true)]
        public string SavePath { get; set; } = "";

        [ScreenName("Текст")]
        [Description("Текст, который требуется записать в qr-код")]
        [IsRequired(true)]
        public string Text { get; set; } = "";
        [ScreenName("Ширина штрих-кода")]
        [Description("Ширина штрих-кода")]
        [IsRequired(true)]
        public int _Width { get; set; } = 400;

        [ScreenName("Высота штрих-кода")]
        [Description("Высота штрих-кода")]
        [IsRequired(true)]
        public int _Height { get; set; } = 400;

        [ScreenName("Ошибка")]
        [Description("Ошибка")]
        [IsOut(true, false)]
        public string Error { get; set; }
        public override void Execute(int? optionID)
        {
            try
            {
                var QRWriter = new QRCodeWriter();
                // The hint makes the encoder write the text as UTF-8, so characters outside
                // Latin-1, such as Cyrillic, keep their form.
                var hints = new Dictionary<EncodeHintType, object> { { EncodeHintType.CHARACTER_SET, "utf-8" } };

                var QRMatrix = QRWriter.encode(Text, BarcodeFormat.QR_CODE, _Width, _Height, hints);
                var barcodeWriter = new BarcodeWriter();
                // The using declaration disposes the bitmap when the try block ends, after Save
                // has run.
                using var image = barcodeWriter.Write(QRMatrix);
                image.Save(SavePath);
            }
            catch (Exception ex)
            {
                // Error is only set on failure, so a caller can treat an empty Error as success.
                Error = "ErrorMessage:" + ex.Message + "\n\nErrorSource" + ex.Source;
            }
        }
    }
}

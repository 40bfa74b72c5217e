using System;
using ZXing;
using ZXing.Common;
using System.IO;
using System.Drawing;
using BR.Core.Attributes;

namespace Activities.QRCodeReader
{
    [ScreenName("Получить текст из qr-кода"),
     Representation("Получить текст из qr-кода"),
     Path("ZallaNor_PRIBENIX.QR-code"),
     Icon("pack://application:,,,/Activities.QRCodeReader;component/Icon.png")]
    public class GetPixMasterToken : BR.Core.Activity
    {
        [ScreenName("Путь к qr-коду")]
        [Description("Путь к qr-коду")]
        [IsRequired(true)]
        [IsFilePathChooser(true)]
        public string QRCodePath { get; set; } = "";
        [ScreenName("Текст"),
         Description("Текст, полученный из qr-кода"),
         IsOut(true, false)]
        public string Text { get; set; } = "";
        [ScreenName("Ошибка"),
         Description("Ошибка"),
         IsOut(true, false)]
        public string Error { get; set; }

        //Запуск кода
        public override void Execute(int? optionID)
        {
            try
            {
                var reader = new BarcodeReader();
                // Image.FromFile throws on a missing or unreadable file, which lands in the catch
                // block. The bitmap is disposed when the try block ends, which releases the file.
                using var bitmap = (Bitmap)Image.FromFile(QRCodePath);
                // Decode returns null when no QR code is found; Text then keeps its previous value
                // (empty by default) and Error stays unset, so callers must check Text for
                // emptiness.
                var result = reader.Decode(bitmap);
                if (result != null)
                {
                    Text = result.Text; //Вывод декодированного текста
                }
            }
            catch (Exception ex)
            {
                // Only failures reach Error; a successful run leaves it null.
                Error = "ErrorMessage:" + ex.Message + "\n\nErrorSource" + ex.Source; //Сообщение об ошибке
            }
        }
    }
}

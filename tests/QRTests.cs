/*
 * Tests the two QR activities together: QRGenerator writes a code to a random temp PNG and
 * GetPixMasterToken reads it back. Read runs the reader on a path and returns it, so each test can
 * check both Error and Text.
 */
using System.Drawing;
using System.IO;
using Activities.QRCodeReader;
using Activities.QRGenerator;
using Xunit;

public class QRTests
{
    static string TempPng() => Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");

    static GetPixMasterToken Read(string path)
    {
        var reader = new GetPixMasterToken { QRCodePath = path };
        reader.Execute(null);
        return reader;
    }

    [Fact]
    public void GeneratedCodeReadsBackTheSameText()
    {
        var path = TempPng();
        // Cyrillic text checks that non-ASCII characters come back unchanged.
        var generator = new QRGenerator { SavePath = path, Text = "Привет, мир" };
        generator.Execute(null);
        Assert.Null(generator.Error);

        var reader = Read(path);
        Assert.Null(reader.Error);
        Assert.Equal("Привет, мир", reader.Text);
    }

    [Fact]
    public void EmptyTextGivesError()
    {
        var path = TempPng();
        var generator = new QRGenerator { SavePath = path, Text = "" };
        generator.Execute(null);
        Assert.NotNull(generator.Error);
        // Empty text must both set Error and leave no file behind.
        Assert.False(File.Exists(path));
    }

    [Fact]
    public void MissingFileGivesError()
    {
        var reader = Read(TempPng());
        Assert.NotNull(reader.Error);
        Assert.Equal("", reader.Text);
    }

    [Fact]
    public void ImageWithoutCodeLeavesTextEmpty()
    {
        // A blank bitmap is a readable image with no code in it, so the reader reports no error
        // and Text stays empty. A missing file, by contrast, sets Error.
        var path = TempPng();
        using (var blank = new Bitmap(100, 100))
            blank.Save(path);
        var reader = Read(path);
        Assert.Null(reader.Error);
        Assert.Equal("", reader.Text);
    }
}

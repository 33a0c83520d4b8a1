/*
 * Checks that CreateImageFromText draws the given lines into a picture and returns its bytes in
 * the requested format. The picture is at least 300 by 120 pixels and grows taller as lines are
 * added.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace LandeNex.Tests
{
    public class CreateImageTests
    {
        [Fact]
        public void ErrorTextBecomesAPictureOfTheConfiguredSize()
        {
            byte[] lvPng = CreateImage.CreateImageFromText(new[] { "Image not found", "Item 42" }, ImageFormat.Png);

            // The bytes are reloaded with System.Drawing, so the format and size checks look at
            // the encoded picture itself.
            using (var lvImage = Image.FromStream(new MemoryStream(lvPng)))
            {
                Assert.Equal(ImageFormat.Png, lvImage.RawFormat);
                Assert.True(lvImage.Width >= 300);
                Assert.True(lvImage.Height >= 120);
            }
        }

        [Fact]
        public void ManyLinesMakeATallerPicture()
        {
            byte[] lvOne = CreateImage.CreateImageFromText(new[] { "Error" }, ImageFormat.Png);
            string[] lvLines = new string[12];
            for (int i = 0; i < lvLines.Length; i++)
            {
                lvLines[i] = "Line " + i;
            }
            byte[] lvMany = CreateImage.CreateImageFromText(lvLines, ImageFormat.Png);

            using (var lvOneImage = Image.FromStream(new MemoryStream(lvOne)))
            using (var lvManyImage = Image.FromStream(new MemoryStream(lvMany)))
            {
                // A single line fits into the base height of exactly 120 pixels.
                Assert.Equal(120, lvOneImage.Height);
                // Twelve lines must exceed the base height and also 12 × 55 = 660 pixels, so each
                // line takes more than 50 pixels of height.
                Assert.True(lvManyImage.Height > 120);
                // the lines after the first take ErrorImagefontSize2: 40 in App.config, against 20 by default
                Assert.True(lvManyImage.Height > lvLines.Length * 55);
            }
        }
    }
}

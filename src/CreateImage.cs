/*
 * Renders an error message as a picture and returns the encoded bytes. The first string is drawn
 * as a heading in a larger font and each later string as a line in a smaller font, all centred on
 * a white bitmap saved in the requested ImageFormat. Sizes and font names start from fixed
 * defaults that appSettings keys can override. Any exception, including an unparsable setting, an
 * empty array or a null array, makes the method return null instead of throwing.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;


namespace LandeNex
{
    public static class CreateImage
    {
        /// <summary>
        /// argErrorMessage needs at least one string for a picture to be produced; index 0 is the
        /// heading, and any further entries are the detail lines.
        /// </summary>
        public static byte[] CreateImageFromText(string[] argErrorMessage,  ImageFormat argImageFormat)
        {
            try
            {
                int iErrorWordingWidth = 450;
                int iErrorWordingHeigth = 175;
                int iErrorWordingFont1Size = 25;
                int iErrorWordingFont2Size = 20;
                string strErrorWordingFont1 = "Arial";
                string strErrorWordingFont2 = "Arial";

                // Each setting is read only when the key is present; a value that Convert.ToInt32
                // cannot parse throws, and the outer catch turns that into a null result.
                if (System.Configuration.ConfigurationManager.AppSettings["ErrorImageWidth"] != null)
                    iErrorWordingWidth = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["ErrorImageWidth"]);

                if (System.Configuration.ConfigurationManager.AppSettings["ErrorImageHeight"] != null)
                    iErrorWordingHeigth =  Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["ErrorImageHeight"]);

                if (System.Configuration.ConfigurationManager.AppSettings["ErrorImagefontSize1"] != null)
                    iErrorWordingFont1Size =  Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["ErrorImagefontSize1"]);

                if (System.Configuration.ConfigurationManager.AppSettings["ErrorImagefontSize2"] != null)
                    iErrorWordingFont2Size = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["ErrorImagefontSize2"]);

                if (System.Configuration.ConfigurationManager.AppSettings["ErrorImagefont1"] != null)
                    strErrorWordingFont1 = System.Configuration.ConfigurationManager.AppSettings.Get("ErrorImagefont1");

                if (System.Configuration.ConfigurationManager.AppSettings["ErrorImagefont2"] != null)
                    strErrorWordingFont2 = System.Configuration.ConfigurationManager.AppSettings.Get("ErrorImagefont2");


                // This first bitmap only supplies a Graphics for MeasureString and is disposed as
                // soon as both sizes are taken.
                Bitmap objBitmap = new Bitmap(iErrorWordingWidth, iErrorWordingHeigth);
                Graphics objGraphics = Graphics.FromImage(objBitmap);

                Font objFont1 = new Font(strErrorWordingFont1, iErrorWordingFont1Size);
                Font objFont2 = new Font(strErrorWordingFont2, iErrorWordingFont2Size);

                SizeF objStringSize1 = objGraphics.MeasureString(argErrorMessage[0], objFont1);
                // Measures a fixed 50-character string in the second font, so the final width is
                // at least 50 characters of detail text, whatever the actual lines contain.
                SizeF objStringSize2 = objGraphics.MeasureString("12345678901234567890123456789012345678901234567890", objFont2);
                objGraphics.Dispose();
                objBitmap.Dispose();

                // if the filename is longer than what will fit, extend the image size to accomodate
                objBitmap = new Bitmap(Math.Max(iErrorWordingWidth, Convert.ToInt32(objStringSize2.Width)),
                    Math.Max(iErrorWordingHeigth, Convert.ToInt32(objStringSize1.Height) + (Convert.ToInt32(objStringSize2.Height) * (argErrorMessage.Length - 1) + 10 * (argErrorMessage.Length - 1)) + Convert.ToInt32(objStringSize2.Height)));

                objGraphics = Graphics.FromImage(objBitmap);
                objGraphics.Clear(Color.White);
        
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Center;

                // The heading's top sits at half the bitmap height, in integer division, minus
                // half the heading height: with height 175 and heading 40 that is 87 - 20 = 67.
                if (argErrorMessage.Length == 1)// only one line, dump it in the middle
                    objGraphics.DrawString(argErrorMessage[0], objFont1, Brushes.Black, new RectangleF(0, objBitmap.Height / 2 - objStringSize1.Height / 2, objBitmap.Width, objBitmap.Height), sf);
                else
                {// if there are multiple lines, but them where they would start if there were the right size. 
                    objGraphics.DrawString(argErrorMessage[0], objFont1, Brushes.Black, new RectangleF(0, 0, objBitmap.Width, objBitmap.Height), sf);
                    // Detail line i starts at the heading height plus i times the detail height,
                    // so with heading 40 and detail 30 the lines start at 70, then 100, and so on.
                    for (int i = 1; i < argErrorMessage.Length; i++)
                        objGraphics.DrawString(argErrorMessage[i], objFont2, Brushes.Black, new RectangleF(0, Convert.ToInt32(objStringSize1.Height) + (Convert.ToInt32(objStringSize2.Height) * i), objBitmap.Width, objBitmap.Height), sf);
                }

                objGraphics.Flush();
                objGraphics.Save();
                // The stream outlives the Graphics and bitmap disposal below; ToArray copies the
                // encoded image out of it.
                System.IO.MemoryStream ms = new MemoryStream();
            
                objBitmap.Save(ms, argImageFormat);
                objGraphics.Dispose();
                objBitmap.Dispose();
                objFont1.Dispose();
                objFont2.Dispose();
                sf.Dispose();
                return ms.ToArray();
            }
            catch (Exception)
            {
                // can't even show the picture. 
                return null;
            }

        }
    }
}

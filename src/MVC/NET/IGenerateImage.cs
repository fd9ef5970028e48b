/*
 * Renders captcha text into a Bitmap, which is IDisposable, so whoever receives it must dispose
 * it.
 */
using System.Drawing;

namespace NORLENIA.MVC.NET
{
    public interface IGenerateImage
    {
        Bitmap Generate(string captchaText);
    }
}

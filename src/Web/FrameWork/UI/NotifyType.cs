/*
 * Notification kind; Success is 0, so an unset NotifyType reads as Success.
 */
namespace NORLENIA.Web.FrameWork.UI
{
    public enum NotifyType
    {
        Success, Error
    }
}

/*
 * Schedules one given Notification.
 */
using Welnevan.Model.Game.Notifications;

namespace Welnevan.Controller.Services.LocalNotification
{
    public interface ILocalNotificationService
    {
        void Schedule(Notification notification);
    }
}

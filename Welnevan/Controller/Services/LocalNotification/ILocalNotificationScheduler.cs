/*
 * Has a single Schedule call that takes no inputs.
 */
using Welnevan.Model.Game.Notifications;

namespace Welnevan.Controller.Services.LocalNotification
{
    public interface ILocalNotificationScheduler
    {
        void Schedule();
    }
}

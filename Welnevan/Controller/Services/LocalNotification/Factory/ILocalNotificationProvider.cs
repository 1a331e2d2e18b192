/*
 * Schedules and cancels local notifications by integer id, and reports which notification was
 * clicked and which ones were received.
 */
using System.Collections.Generic;
using Welnevan.Model.Game.Notifications;

namespace Welnevan.Controller.Services.LocalNotification.Factory
{
    public interface ILocalNotificationProvider
    {
        void Schedule(int id, Notification notification);

        void Cancel(int id);

        void CancelAll();
        
        string GetClicked();
        
        HashSet<string> GetReceived();
    }
}

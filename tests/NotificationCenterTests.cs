/*
 * Checks that the shared default NotificationCenter dispatches by method name, through reflection
 * and into private methods, and passes data through a Notification. It also shows that adding the
 * same observer twice for one name does not make it run twice.
 */
using Xunit;

namespace Tests
{
    // NotificationCenter calls, on each observer, the method named like the notification, private
    // ones too, with a Notification carrying the sender, the name and the data.
    public class NotificationCenterTests
    {
        /// <summary>
        /// Counts how it is called: Got keeps the last Notification received, and Pings counts
        /// calls of the method that takes no argument.
        /// </summary>
        class Observer
        {
            public Notification Got;
            public int Pings;

            private void OnTestNotificationData(Notification ev)
            {
                Got = ev;
            }

            /// <summary>
            /// Takes no parameter, so the center must also invoke methods without a Notification.
            /// </summary>
            private void OnTestNotificationPing()
            {
                Pings++;
            }
        }

        [Fact]
        public void PostCallsTheNamedPrivateMethodWithTheData()
        {
            Observer observer = new Observer();
            object sender = new object();
            NotificationCenter.DefaultCenter().AddObserver(observer, "OnTestNotificationData");
            NotificationCenter.DefaultCenter().AddObserver(observer, "OnTestNotificationPing");
            // The second add for the same name is a duplicate; the Pings == 1 assert shows it does
            // not cause a second call.
            NotificationCenter.DefaultCenter().AddObserver(observer, "OnTestNotificationPing");

            // 42 arrives boxed as the notification's data, and Assert.Equal compares it by value.
            NotificationCenter.DefaultCenter().PostNotification(sender, "OnTestNotificationData", 42);
            NotificationCenter.DefaultCenter().PostNotification(sender, "OnTestNotificationPing");

            Assert.Same(sender, observer.Got.sender);
            Assert.Equal("OnTestNotificationData", observer.Got.name);
            Assert.Equal(42, observer.Got.data);
            // One post reaches the method once even though it was added twice.
            Assert.Equal(1, observer.Pings);
        }
    }
}

/*
 * Abstract base for notifications: a title and body, a type, and an untyped Param for extra data.
 * The protected constructor lets only derived classes create instances.
 */
using SmartSchoolBus.Contract.Enums;

namespace SmartSchoolBus.Contract.Notification
{
    public abstract class Notification
    {
        //Main information
        public string Title { get; set; }
        public string Body { get; set; }

        //Client identifier
        public ENotificationType Type { get; set; }

        //Additional information
        public object Param { get; set; }

        protected Notification()
        {}
    }
}

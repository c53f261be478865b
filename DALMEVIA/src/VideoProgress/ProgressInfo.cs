/*
 * Carries one progress update as four public fields, all set once by the constructor: an id, a
 * percentage, a message and a speed.
 */
namespace VideoProgress
{
    internal class ProgressInfo
    {
        public string id;
        public double percentage;
        public string message;
        public double speed;

        /// <summary>
        /// Arguments in order: id, percentage, message, speed.
        /// </summary>
        public ProgressInfo(string id, double percentage, string message, double speed)
        {
            this.id = id;
            this.percentage = percentage;
            this.message = message;
            this.speed = speed;
        }
    }
}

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
        public ProgressInfo(string d, double e, string f, double h)
        {
            this.id = d;
            this.percentage = e;
            this.message = f;
            this.speed = h;
        }
    }
}

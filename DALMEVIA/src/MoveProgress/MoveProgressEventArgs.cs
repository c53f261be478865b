/*
 * Carries display text for move progress: title, percentage and speed.
 */
namespace MoveProgress
{
    using System;

    internal class MoveProgressEventArgs : EventArgs
    {
        public string Title;
        public string Percentage;
        public string Speed;
    }
}

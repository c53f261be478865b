/*
 * Import progress for display: a title, a percentage and a speed, each held as text.
 */
namespace ImportProgressEvents
{
    using System;

    internal class ImportProgressEventArgs : EventArgs
    {
        public string Title;
        public string Percentage;
        public string Speed;
    }
}

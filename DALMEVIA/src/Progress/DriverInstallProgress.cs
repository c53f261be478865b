/*
 * Bundles a driver-install step with a percentage so both travel together as one progress update.
 */
namespace Progress {
    internal class DriverInstallProgress {
        public DALMEVIA.PCSuit.View.Welcome.DriverInstallStep step;

        public int percentage;

        public DriverInstallProgress(DALMEVIA.PCSuit.View.Welcome.DriverInstallStep step, int percentage) {
            this.step = step;
            this.percentage = percentage;
        }
    }
}

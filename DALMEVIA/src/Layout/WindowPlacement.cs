/*
 * Holds a window's position and size; the constructor turns the phone-shape flag on by default.
 */
namespace Layout {
    internal class WindowPlacement {
        public bool needPhoneShape;
        public int left;
        public int top;
        public int width;
        public int height;
        public string weibostatus;

        public WindowPlacement() {
            needPhoneShape = true;
        }
    }
}

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Search
{
    /// <summary>
    /// 键.
    /// </summary>
    abstract class Key
    {
        /// <summary>
        /// 值是否匹配.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public abstract bool Match(object value);

        /// <summary>
        /// 等于.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public abstract bool Equal(object value);

        /// <summary>
        /// 表示其他值.
        /// </summary>
        public static Key Other
        {
            // Always null, and the setter discards the value. Bits hides this with its own
            // non-null Other, but code calling Key.Other directly gets null.
            get { return null; }
            set { }
        }
    }
}

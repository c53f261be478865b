/*
 * Search key that matches devices by operating system bit width. Match simply delegates to Equal,
 * which only accepts another Bits key. A key holding OSBit.None acts as a wildcard and matches any
 * Bits value. Other returns a shared None key and hides the base Key.Other, which returns null.
 */
using CoreUtils.DeviceMgr.Model;

namespace CoreUtils.DeviceMgr.Search
{
    /// <summary>
    /// 操作系统位数.
    /// </summary>
    public class Bits : Key
    {
        #region Field
        /// <summary>
        /// 位.
        /// </summary>
        private OSBit bit;
        #endregion

        #region Constructor
        /// <summary>
        /// 操作系统位数.
        /// </summary>
        /// <param name="bit">位</param>
        public Bits(OSBit bit)
        {
            this.bit = bit;
        }
        #endregion
        #region Poperty

        /// <summary>
        /// 其它.
        /// </summary>
        /// <value>类型是"CoreUtils.DeviceMgr.Search.Key".</value>
        public static new Key Other
        {
            // The same static instance is returned on every read.
            get { return OTHER; }
        }

        /// <summary>
        /// 默认的操作系统位数.
        /// </summary>
        private static readonly Bits OTHER = new Bits(OSBit.None);

       /// <summary>
        /// 位.
        /// </summary>
        /// <value>类型是"CoreUtils.DeviceMgr.Model.OSBit".</value>
        public OSBit Value
        {
            get { return bit; }
        }

        #endregion

        #region Method

        /// <summary>
        /// 比较.
        /// </summary>
        /// <param name="value">可以不同类型</param>
        /// <returns>和value值是否相等</returns>
        public override bool Match(object value)
        {
            return Equal(value);
        }

        /// <summary>
        /// 比较.
        /// </summary>
        /// <param name="value">可以不同类型</param>
        /// <returns>和value值是否相等</returns>
        public override bool Equal(object value)
        {
            // A null or non-Bits argument fails this test and returns false, even when this key is
            // the wildcard.
            if (value is Bits)
            {
                Bits other = value as Bits;

                // 如果查询条件为Other,自动为相同
                if (bit == OSBit.None)
                {
                    // The wildcard check looks only at this key, so Other.Equal(new Bits(x)) is
                    // true for any x, while new Bits(x).Equal(Other) is true only when x is None.
                    return true;
                }

                return bit == other.bit;
            }
            return false;
        }

        #endregion
    }
}

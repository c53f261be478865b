namespace CoreUtils.DeviceMgr.Utility
{
    public enum BrandType
    {
        /// <summary>
        /// Common is 0 and is the default, meaning the generic driver is used.
        /// </summary>
        Common = 0,//通用的驱动
        Moto,//精确驱动Motorola手机，Motorola驱动
        Samsung,//精确驱动Samsung手机，Samsung的驱动
        Semc,//精确驱动索爱Semc手机，索爱的驱动
        Lephone,//精确驱动联想的手机，联想Lephone手机
        Ophone//精确驱动中国移动手机，移动的ophone手机
    }
}

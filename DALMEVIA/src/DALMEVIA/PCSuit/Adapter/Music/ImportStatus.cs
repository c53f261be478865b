namespace DALMEVIA.PCSuit.Adapter.Music
{
    /// <summary>
    /// FREE is first, so it is 0 and the default.
    /// </summary>
    enum ImportStatus
    {
        /// <summary>
        /// 空闲
        /// </summary>
        FREE,

        /// <summary>
        /// 导入中
        /// </summary>
        BUSY,

        // The other names the importers give the free state.
        IDLE = FREE,
        READY = FREE
    }
}

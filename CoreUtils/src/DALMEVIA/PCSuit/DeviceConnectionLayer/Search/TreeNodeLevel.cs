namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Search
{
    /// <summary>
    /// The levels of the connection-pair search tree (CPTable/ConnectionPairTable): the root,
    /// then one level per key, in the order VID, PID, name, OS version, OS bits.
    /// </summary>
    public enum TreeNodeLevel
    {
        Root = 0,
        Vid,
        Pid,
        Name,
        Version,
        Bits = 5
    }
}

namespace RequestModels
{
    /// <summary>
    /// Request body for renaming an item: the item's Id and the name to give it.
    /// </summary>
    class RenameRequest
    {
        /// <summary>
        ///  ID
        /// </summary>
        public string Id;
        /// <summary>
        ///  名称
        /// </summary>
        public string newName;
    }
}

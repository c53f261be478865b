namespace DALMEVIA.PCSuit.View.EBook
{
    /// <summary>
    /// A rename of a local e-book: the book id and its new name.
    /// </summary>
    class EditEBookData
    {
        public string id;
        public string newName;
    }
}

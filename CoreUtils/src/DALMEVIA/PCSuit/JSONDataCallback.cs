/*
 * Callback like JSONCallback, but with no message id and a string command.
 */
namespace DALMEVIA.PCSuit
{
    public delegate void JSONDataCallback(string cmd, int errcode, string json);
}

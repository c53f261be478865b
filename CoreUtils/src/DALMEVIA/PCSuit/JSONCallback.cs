/*
 * Callback delivering a message id, command code, error code and JSON text.
 */
namespace DALMEVIA.PCSuit
{
    public delegate void JSONCallback(int msgid, int cmd, int errcode, string json);
}

/*
 * Declares a callback that receives a Response from the view namespace.
 */
using DALMEVIA.PCSuit.View;

namespace ResponseDelegates
{
    internal delegate void ResponseHandler(Response response);
}

/*
 * Wraps the array of Command objects from one reply.
 */
namespace DALMEVIA.PCSuit.AddressResolver
{
    public class ReturnParameter
    {
        public Command[] commands;
    }
}

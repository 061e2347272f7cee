/*
 * Declares an empty public class with no members or behavior.
 */
namespace TMS.Deliver
{
    public class DeliverStub
    {
    }
}

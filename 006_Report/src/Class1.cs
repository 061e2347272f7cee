/*
 * Declares an empty public class in the Report namespace, with no members.
 */
namespace Report
{
    public class Class1
    {
    }
}

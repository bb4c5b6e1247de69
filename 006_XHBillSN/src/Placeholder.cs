/*
 * Declares an empty public class in the XH_Bill_SN namespace.
 */
namespace XH_Bill_SN
{
    public class Placeholder
    {
    }
}

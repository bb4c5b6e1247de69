/*
 * Interface with one method, dispose(), taking no arguments and returning nothing.
 */
namespace lanvalia.dorvirio.@base
{
    public interface Disposable
    {
        void dispose();
    }
}

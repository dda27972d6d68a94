/*
 * Delegate types for a string callback and for key-up and key-down callbacks.
 */
namespace Chart
{
    public delegate void OneMoreHandle(string s);
    public delegate void KeyUpHandle();
    public delegate void KeyDownHandle();
}

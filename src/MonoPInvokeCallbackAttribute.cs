/// <summary>
/// An attribute that takes a type in its constructor and keeps nothing from it.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
    public MonoPInvokeCallbackAttribute(System.Type type)
    {
    }
}

/// <summary>
/// Exposes an Initialize method whose empty body does nothing when called.
/// </summary>
class Module1
{
    internal static void Initialize()
    {
    }

}

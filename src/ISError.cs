/// <summary>
/// Error codes shared by the callbacks of the application layer: 0 is success, any other value
/// is a failure whose meaning is given by the call that returns it.
/// </summary>
public static class ISError
{
    public const int ERROR_CODE_OK = 0;
}

/// <summary>
/// Interface log kinds in the global namespace, numbered like Soldafen.Service.InterfaceLogType,
/// with the error kinds negative.
/// </summary>
public enum InterfaceLogType
{
    In = 0,
    Out = 1,
    Err = -1,
    LockErr = -2
}

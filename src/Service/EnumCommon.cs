/*
 * Shared service enum codes for account status and direction, batch modes, data get and post
 * methods, and log kinds.
 */
namespace Soldafen.Service
{
    public enum AcctStatus
    {
        No = 0,
        Yes = 1
    }

    public enum AcctType
    {
        Out = 0,
        In = 1
    }

    public enum AutoBat
    {
        ManualOut = 0,
        AutoOut = 1,
        AutoIn = 2
    }

    public enum GetMethod
    {
        Table = 1,
        Sql = 2,
        SplitSql = 3
    }

    /// <summary>
    /// Same members and numbers as the global InterfaceLogType, so a cast between the two keeps the
    /// meaning.
    /// </summary>
    public enum InterfaceLogType
    {
        In = 0,
        Out = 1,
        Err = -1,
        LockErr = -2
    }

    public enum IoType
    {
        Out = 0,
        In = 1
    }

    public enum LogType
    {
        Oper = 0,
        Acct = 1
    }

    public enum PostMethod
    {
        Insert = 1,
        Update = 2,
        Delete = 3
    }

    public enum UseBat
    {
        First = 0,
        After = 1
    }
}

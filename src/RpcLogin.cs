/// <summary>
/// Login error kinds; Network.Reset takes one as the reason for dropping the connection.
/// </summary>
public class RpcLogin
{
    public enum PTLoginErrorType
    {
        None = 0,
        AutoReLogin = 1,
    }
}

/// <summary>
/// A world server entry as the server list shows it.
/// </summary>
public class ServerConfig
{
    public string ConfigName;
}

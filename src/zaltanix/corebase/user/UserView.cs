namespace zaltanix.corebase.user
{
    /// <summary>
    /// The local player's view, bound with the id "localUserView".
    /// </summary>
    public class UserView
    {
    }
}

namespace ObriRa.Core
{
    /// <summary>
    /// A page the host shows; it tells the host which page it is.
    /// </summary>
    public interface IView
    {
        ViewType GetViewType();
    }

    public enum ViewType
    {
        SettingPage
    }
}

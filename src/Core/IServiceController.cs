/*
 * Gives a module the shared event hub and the board's SDK.
 */
namespace ObriRa.Core
{
    public interface IServiceController
    {
        IGlobalDelegate GlobalDelegateService { get; }
        ISDK SDKService { get; }
    }
}

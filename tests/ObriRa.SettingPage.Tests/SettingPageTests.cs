using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using Host;
using ObriRa.Core;
using ObriRa.Service;
using ObriRa.SettingPage.ViewModels;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObriRa.SettingPage.Tests
{
    public class SettingPageTests
    {
        private readonly CompositionContainer container = Program.CreateContainer();
        private readonly SettingPageViewModel vm = new SettingPageViewModel();

        public SettingPageTests()
        {
            // As SettingPage's constructor does it.
            AttributedModelServices.ComposeParts(container, vm);
            vm.ContainerLoaded();
        }

        private PrintBoard Board => (PrintBoard)container.GetExportedValue<ISDK>();
        private GlobalDelegate Delegates => (GlobalDelegate)container.GetExportedValue<IGlobalDelegate>();

        private void PublishParamLoaded(bool connected)
        {
            vm.GlobalStatus.IsConnect = connected;
            container.GetExportedValue<IEventAggregator>().GetEvent<ParamLoadedEvent>().Publish(true);
        }

        [Fact]
        public void ParamLoaded_LoadsProfileOnlyWhenConnected()
        {
            PublishParamLoaded(false);
            Assert.Equal(0, vm.PrintDataSetVm.G_FlashTimes);
            Assert.Equal(0f, vm.GlobalStatus.G_PrintLocation_X);

            PublishParamLoaded(true);
            Assert.Equal(40, vm.PrintDataSetVm.G_FlashTimes);
            Assert.Equal(10.5f, vm.GlobalStatus.G_PrintLocation_X);
        }
    }
}

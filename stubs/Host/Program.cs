// Stands in for the host program: it composes its services with the plug-in, as the host does,
// and shows the settings page in its main window.
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;
using System.Windows;
using ObriRa.Core;
using ObriRa.Service;

namespace Host
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application app = new Application();
            CompositionContainer container = CreateContainer();
            container.GetExportedValue<IGlobalStatus>().IsConnect = true;
            Window mainWindow = new Window { Title = "Host", Width = 1000, Height = 700, Content = container.GetExportedValue<IView>() };
            app.MainWindow = mainWindow;
            mainWindow.Show();

            // Once the board is connected the host tells its pages to read it, and lists its heads.
            IEventAggregator eventAggregator = container.GetExportedValue<IEventAggregator>();
            eventAggregator.GetEvent<ParamLoadedEvent>().Publish(true);
            eventAggregator.GetEvent<ProjectLoadedEvent>().Publish(true);
            PrintBoard board = (PrintBoard)container.GetExportedValue<ISDK>();
            ((GlobalDelegate)container.GetExportedValue<IGlobalDelegate>()).RaiseNozzleInfoUpdata(board.HeadNames);
            app.Run(mainWindow);
        }

        /// <summary>
        /// The container over the plug-in's assembly and this one; it exports itself.
        /// </summary>
        public static CompositionContainer CreateContainer()
        {
            AggregateCatalog catalog = new AggregateCatalog(Parts(typeof(GlobalStatusService).Assembly), Parts(typeof(Program).Assembly));
            CompositionContainer container = new CompositionContainer(catalog);
            container.ComposeExportedValue(container);
            return container;
        }

        /// <summary>
        /// The parts of an assembly; where WPF is missing (off Windows) its views are left out.
        /// </summary>
        private static TypeCatalog Parts(Assembly assembly)
        {
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(t => t != null).ToArray();
            }
            return new TypeCatalog(types);
        }
    }
}

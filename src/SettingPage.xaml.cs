/*
 * Provides a settings view, exported through MEF, that builds and composes its view model and
 * links a navigation list to a scrolling stack of setting sections. Picking a list entry scrolls
 * the viewer to the matching heading. Scrolling the viewer selects the entry whose divider line
 * has reached the top area. Two global events jump straight to the first or third section.
 * InitNavigation reads named controls, so it must run after InitializeComponent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using ObriRa.Core;
using ObriRa.SettingPage.ViewModels;

namespace ObriRa.SettingPage
{
    [Export(typeof(IView))]
    public partial class SettingPage : UserControl, IView
    {
         [Import(typeof(IGlobalDelegate))]
        public IGlobalDelegate GlobalDelegate { get; set; }
        SettingPageViewModel viewModel;


         [ImportingConstructor]
        public SettingPage([Import(typeof(CompositionContainer))] CompositionContainer container)
        {
            InitializeComponent();

            InitNavigation();

            viewModel = new SettingPageViewModel();
            this.DataContext = viewModel;
            // The view model's imports are filled from the container here, and its GlobalDelegate
            // is only read after this and ContainerLoaded, so the event subscriptions below must
            // stay after composition.
            AttributedModelServices.ComposeParts(container, viewModel);
            viewModel.ContainerLoaded();

            viewModel.GlobalDelegate.MoveToNozzleCleanPageEvent += GlobalDelegate_MoveToNozzleCleanPageEvent;
            viewModel.GlobalDelegate.MoveToSettingPageEvent += GlobalDelegate_MoveToSettingPageEvent;
        }

        void GlobalDelegate_MoveToSettingPageEvent()
        {
            NavigationListFactory.SelectedIndex = 0;
            // A heading's offset relative to the stack panel is its position within the scrolled
            // content, so scrolling to that Y brings the heading to the top of the viewer.
            Point pFactoryPoint = Textcontrols[0].TransformToVisual(stFactorySetting).Transform(new Point(0, 0));
            scViewer_Factory.ScrollToVerticalOffset(pFactoryPoint.Y);
            scViewer_Factory.UpdateLayout();
        }

        void GlobalDelegate_MoveToNozzleCleanPageEvent()
        {
            // Index 2 is the third heading. Setting the index also raises SelectionChanged, which
            // scrolls the same way; the explicit scroll still matters when the index is already 2
            // and no event fires.
            NavigationListFactory.SelectedIndex = 2; 
            Point pFactoryPoint = Textcontrols[2].TransformToVisual(stFactorySetting).Transform(new Point(0, 0));
            scViewer_Factory.ScrollToVerticalOffset(pFactoryPoint.Y);
            scViewer_Factory.UpdateLayout();
        }

        /// <summary>
        /// Heading order must match the navigation list's item order, because list index i scrolls
        /// to Textcontrols[i].
        /// </summary>
        List<TextBlock> Textcontrols = new List<TextBlock>();
        private void InitNavigation()
        {
            Textcontrols.Add(TextPrintparameter);
            Textcontrols.Add(TextPrintType);
            Textcontrols.Add(TextPrintHeadMaintain);
            NavigationListFactory.SelectionChanged += new SelectionChangedEventHandler(NavigationListFactory_SelectionChanged);
            // The handler is attached first, so this initial selection also scrolls to the first
            // heading.
            NavigationListFactory.SelectedIndex = 0;
        }

        void NavigationListFactory_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Expects a selected index from 0 to 2, the number of registered headings.
            int selectedindex = NavigationListFactory.SelectedIndex;
            Point pFactoryPoint = Textcontrols[selectedindex].TransformToVisual(stFactorySetting).Transform(new Point(0, 0));
            scViewer_Factory.ScrollToVerticalOffset(pFactoryPoint.Y);
            scViewer_Factory.UpdateLayout();
        }

        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Skipped until the control is loaded, since the transforms below need the children
            // and viewer laid out in the same visual tree.
            if (IsLoaded)
            {
                int countsubstack = stFactorySetting.Children.Count;
                // Walks the children from last to first and counts down once per divider Line, so
                // the first Line found within 150 px of the viewer top names its section. Example:
                // with three Lines where the third sits at Y=400 and the second at Y=100, the
                // third lowers the index to 1, and the second passes (100-150<=0), so index 1 is
                // selected. If no Line qualifies, the selection is left unchanged.
                int parentindex = Textcontrols.Count() - 1;
                for (int i = countsubstack - 1; i >= 0; i--)
                {
                    if (stFactorySetting.Children[i].GetType() == typeof(Line))
                    {
                        Point p = ((Line)stFactorySetting.Children[i]).TransformToVisual(scViewer_Factory).Transform(new Point(0, 0));
                        if (p.Y - 150 <= 0)
                        {
                            // The handler is detached while the index changes so the selection
                            // does not scroll the viewer back to the heading and fight the user's
                            // own scrolling.
                            NavigationListFactory.SelectionChanged-=new SelectionChangedEventHandler(NavigationListFactory_SelectionChanged);
                            NavigationListFactory.SelectedIndex = parentindex;
                            NavigationListFactory.SelectionChanged += new SelectionChangedEventHandler(NavigationListFactory_SelectionChanged);
                            break;
                        }
                        else
                        {
                            parentindex = parentindex - 1;
                        }
                    }
                }

            }
        }

        public ViewType GetViewType()
        {
            return ObriRa.Core.ViewType.SettingPage;
        }
    }
}
